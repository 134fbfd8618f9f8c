/*
 * Treats every EquippedSlotView under this object as one unit. Refresh and highlight changes go
 * out to each slot, and a click from any slot is relayed through a single onClicked event.
 */
using System;
using BeastBreaker.Data;
using BeastBreaker.Data.AvatarEquipment;
using UnityEngine;
using Galnefen;

namespace BeastBreaker.UI.WeaponSelection
{
    public class EquippedView : MonoBehaviour
    {
        public event Action<EquippedSlotView> onClicked;
        public ToggleButtonGroup toggleButtonGroup;

        EquippedSlotView[] slotViews;

        void Awake()
        {
            // Overwrites the public field with the ToggleButtonGroup on this GameObject.
            toggleButtonGroup = GetComponent<ToggleButtonGroup>();
            // Slots are collected once here, so only children that exist at Awake are refreshed
            // and relayed.
            slotViews = GetComponentsInChildren<EquippedSlotView>();
            foreach (var view in slotViews)
                view.onClicked += OnSlotClicked;
        }

        void OnDestroy()
        {
            foreach (var view in slotViews)
                view.onClicked -= OnSlotClicked;
        }

        public void Refresh(AvatarEquipmentData equipmentData)
        {
            foreach (var slotView in slotViews)
                slotView.Refresh(equipmentData);
        }

        public void OnHighlightedChanged(bool highlighted)
        {
            foreach (var slotView in slotViews)
                slotView.OnHighlightedChanged(highlighted);
        }

        void OnSlotClicked(EquippedSlotView slotView)
        {
            onClicked?.Invoke(slotView);
        }

        public void SetVisible(bool visible)
        {
            gameObject.SetActive(visible);
        }
    }
}
