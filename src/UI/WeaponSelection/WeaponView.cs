/*
 * Row for one weapon. Show records the weapon and sets the name and the new, upgraded and equipped
 * markers. Confirming the button passes the weapon to onClick. Show does not activate the object,
 * so whether the row is visible stays with the caller.
 */
using System;
using UnityEngine;
using BeastBreaker.Data.Equipment;
using Galnefen;
using Galnefen.Attributes;
using Galnefen.Localization;

namespace BeastBreaker.UI.WeaponSelection
{
    /// <summary>
    /// One weapon row: its name with the new, upgraded and equipped markers; confirming it raises
    /// onClick.
    /// </summary>
    public class WeaponView : MonoBehaviour
    {
        public Action<Weapon> onClick;

        [Cached, SerializeField] ToggleButton button;
        [SerializeField] TextView nameLabel;
        [SerializeField] GameObject newMarker;
        [SerializeField] GameObject upgradedMarker;
        [SerializeField] GameObject equippedMarker;

        public ToggleButton toggleButton => button;
        public Weapon weapon { get; private set; }

        void OnEnable()
        {
            // Hooked only while enabled, so a disabled row ignores confirms and re-enabling adds
            // one handler, not two.
            button.onConfirm += OnClick;
        }

        void OnDisable()
        {
            button.onConfirm -= OnClick;
        }

        public void Show(Weapon weapon, bool isUpgraded, bool isNew, bool isEquipped = false)
        {
            this.weapon = weapon;
            // The same isUpgraded flag picks the displayed name and lights the upgraded marker.
            nameLabel.localizedString = weapon.GetDisplayName(isUpgraded);
            newMarker.SetActive(isNew);
            upgradedMarker.SetActive(isUpgraded);
            equippedMarker.SetActive(isEquipped);
        }

        void OnClick()
        {
            // Raises onClick with the weapon from the last Show.
            onClick?.Invoke(weapon);
        }
    }
}
