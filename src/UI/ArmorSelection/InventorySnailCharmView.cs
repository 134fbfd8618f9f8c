/*
 * Shows one row of the snail-charm inventory list. Refresh stores the charm, labels the row with
 * its display name and shows or hides the equipped marker. Confirm presses and pointer enter and
 * exit are then raised as events carrying that charm, which InventoryListView handles.
 */
using System;
using BeastBreaker.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using Galnefen;
using Galnefen.Attributes;
using Galnefen.Localization;

namespace BeastBreaker.UI.ArmorSelection
{
    public class InventorySnailCharmView : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField, Cached]
        private TextView nameLabel;
        
        [SerializeField]
        private GameObject equippedIndicator;
        
        [SerializeField]
        private ToggleButton button;
        
        private SnailCharmData snailCharmData;

        public event Action<SnailCharmData> onClicked;
        public event Action<SnailCharmData> onShowTooltips;
        public event Action<SnailCharmData> onHideTooltips;

        /// <summary>
        /// The handler is tied to enable and disable so that it is never added twice.
        /// </summary>
        private void OnEnable()
        {
            button.onConfirm += OnClicked;
        }

        private void OnDisable()
        {
            button.onConfirm -= OnClicked;
        }

        /// <summary>
        /// The charm must not be null, because its displayName is read directly and there is no
        /// empty-slot case.
        /// </summary>
        public void Refresh(SnailCharmData snailCharm, bool isEquipped)
        {
            snailCharmData = snailCharm;

            nameLabel.localizedString = snailCharm.displayName;
            equippedIndicator.SetActive(isEquipped);
        }
        
        private void OnClicked()
        {
            onClicked?.Invoke(snailCharmData);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            onShowTooltips?.Invoke(snailCharmData);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            onHideTooltips?.Invoke(snailCharmData);
        }
    }
}
