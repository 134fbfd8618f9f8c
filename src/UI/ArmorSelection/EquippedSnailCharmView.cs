/*
 * Shows one equipped snail-charm slot. Refresh stores the charm and labels the slot with the
 * charm's display name, or with emptySlotString when it is null. Hovering the slot shows the
 * charm's name and description in the tooltip, and leaving it hides the tooltip.
 */
using BeastBreaker.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using Galnefen;
using Galnefen.Attributes;
using Galnefen.Localization;

namespace BeastBreaker.UI.ArmorSelection
{
    public class EquippedSnailCharmView : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField, Cached]
        private TextView nameText;

        [SerializeField]
        private string emptySlotString;

        [SerializeField]
        private ArmorItemTooltipView tooltipView;
        
        /// <summary>
        /// Null marks an empty slot, and OnSelected checks it so that hovering an empty slot opens
        /// no tooltip.
        /// </summary>
        private SnailCharmData snailCharmData;
        
        public void Refresh(SnailCharmData snailCharm)
        {
            snailCharmData = snailCharm;
            
            nameText.localizedString = snailCharm != null 
                ? snailCharm.displayName 
                : emptySlotString;
            
            // Hiding on every Refresh keeps a tooltip for the slot's previous charm from staying
            // up after the slot gets new contents.
            tooltipView.Hide();
        }
        
        public void OnPointerEnter(PointerEventData eventData)
        {
            OnSelected();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            OnDeselected();
        }
        
        private void OnSelected()
        {
            if (snailCharmData != null)
            {
                tooltipView.Show(snailCharmData.displayName, snailCharmData.description);
            }
        }

        private void OnDeselected()
        {
            tooltipView.Hide();
        }
    }
}
