/*
 * Shows one row of the armor-set inventory list. Refresh stores the set, labels it with the
 * display name for its upgrade state and shows or hides the equipped marker. The row then reports
 * confirm presses and pointer enter and exit through events that carry that set, and
 * InventoryListView subscribes to these to drive its tooltip and selection.
 */
using System;
using BeastBreaker.Data.Equipment;
using UnityEngine;
using UnityEngine.EventSystems;
using Galnefen;
using Galnefen.Attributes;
using Galnefen.Localization;

namespace BeastBreaker.UI.ArmorSelection
{
    public class InventoryArmorSetView : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField, Cached]
        private TextView nameLabel;

        [SerializeField]
        private GameObject equippedIndicator;
        
        [SerializeField]
        private ToggleButton button;

        private ArmorSetData armorSetData;

        public event Action<ArmorSetData> onClicked;
        public event Action<ArmorSetData> onShowTooltips;
        public event Action<ArmorSetData> onHideTooltips;

        /// <summary>
        /// The confirm handler is added on enable and removed on disable. A disabled row therefore
        /// gets no presses, and the handler is not added twice when the row is enabled again.
        /// </summary>
        private void OnEnable()
        {
            button.onConfirm += OnClicked;
        }

        private void OnDisable()
        {
            button.onConfirm -= OnClicked;
        }

        public void Refresh(ArmorSetData armorSet, bool isEquipped)
        {
            armorSetData = armorSet;

            nameLabel.localizedString = armorSet.GetDisplayName(GlobalGameData.I.avatarData.equipment.IsEquipmentUpgraded(armorSet));
            equippedIndicator.SetActive(isEquipped);
        }
        
        /// <summary>
        /// Until Refresh has run, armorSetData is null and every event passes null.
        /// </summary>
        private void OnClicked()
        {
            onClicked?.Invoke(armorSetData);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            onShowTooltips?.Invoke(armorSetData);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            onHideTooltips?.Invoke(armorSetData);
        }
    }
}
