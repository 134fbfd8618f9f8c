/*
 * Row for one armor set. Show stores the instance, activates the row, and sets its name and
 * equipped marker. Confirming the button passes the set's data to onClick. The confirm handler is
 * attached only while the object is enabled.
 */
using System;
using UnityEngine;
using BeastBreaker.Data.Equipment;
using BeastBreaker.Shared;
using Galnefen;
using Galnefen.Attributes;
using Galnefen.Localization;

namespace BeastBreaker.UI.WeaponSelection
{
    /// <summary>
    /// One armor set row (or the equipped armor slot): its name and equipped marker; confirming it
    /// raises onClick with the set.
    /// </summary>
    public class ArmorView : MonoBehaviour
    {
        /// <summary>
        /// A single assignable delegate set by the owner; OnClick does nothing while it is null.
        /// </summary>
        public Action<ArmorSetData> onClick;

        [Cached, SerializeField] ToggleButton button;
        [SerializeField] TextView nameLabel;
        [SerializeField] GameObject equippedMarker;

        public ToggleButton toggleButton => button;
        public ArmorSetDataInstance armor { get; private set; }

        void OnEnable()
        {
            // Added in OnEnable and removed in OnDisable, so a disabled row never raises onClick
            // and re-enabling does not add a second handler.
            button.onConfirm += OnClick;
        }

        void OnDisable()
        {
            button.onConfirm -= OnClick;
        }

        public void Show(ArmorSetDataInstance armor, bool isEquipped)
        {
            this.armor = armor;
            // Activating the row here runs OnEnable, which hooks the button before the player can
            // confirm it.
            gameObject.SetActive(true);
            nameLabel.localizedString = armor.data.GetDisplayName(armor.isUpgraded);
            equippedMarker.SetActive(isEquipped);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        void OnClick()
        {
            // Passes only the set's data; the upgrade flag held in armor is not passed on.
            onClick?.Invoke(armor.data);
        }
    }
}
