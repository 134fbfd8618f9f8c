/*
 * Base class for one equipped-weapon slot on the weapon selection screen. Subclasses supply the
 * ability and weapon a slot shows through GetData, and whether it can be highlighted, and Refresh
 * turns that pair into a name label and an ability view. A ToggleButton on the same GameObject
 * drives hover-style ability previews on select and deselect. Both a confirm from that button and
 * a pointer click raise onClicked with this slot, and EquippedView relays that event upward.
 */
using System;
using BeastBreaker.Data;
using BeastBreaker.Data.AvatarEquipment;
using BeastBreaker.Data.Equipment;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Galnefen;
using Galnefen.Attributes;
using Galnefen.Localization;

namespace BeastBreaker.UI.WeaponSelection
{
    public abstract class EquippedSlotView : MonoBehaviour, IPointerClickHandler
    {
        public event Action<EquippedSlotView> onClicked;

        [Cached] [SerializeField] protected TextView equipmentNameLabel;
        [SerializeField] protected EquipmentAbilityView abilityView;
        [SerializeField] protected string emptySlotString;
        [SerializeField] protected int index;
        [SerializeField] Image highlight;

        public Weapon weapon { get; private set; }
        public int slotIndex => index;

        ToggleButton toggleButton;

        protected abstract WeaponType weaponType { get; }
        protected abstract bool isHighlightable { get; }
        protected abstract (AbilityData, Weapon) GetData(AvatarEquipmentData equipmentData);

        /// <summary>
        /// Needs a ToggleButton on the same GameObject, because the subscriptions below dereference
        /// whatever GetComponent returns.
        /// </summary>
        void Awake()
        {
            // The highlight image is optional and starts hidden until OnHighlightedChanged turns
            // it on.
            if (highlight != null)
                highlight.enabled = false;

            toggleButton = GetComponent<ToggleButton>();
            toggleButton.onSelect += OnSelected;
            toggleButton.onDeselect += OnDeselected;
            toggleButton.onConfirm += OnConfirmed;
        }

        void OnDestroy()
        {
            toggleButton.onSelect -= OnSelected;
            toggleButton.onDeselect -= OnDeselected;
            toggleButton.onConfirm -= OnConfirmed;
        }

        public void Refresh(AvatarEquipmentData equipmentData)
        {
            var (ability, equipment) = GetData(equipmentData);

            // A null ability marks the slot as empty, so the label shows emptySlotString and the
            // ability view is cleared.
            if (ability == null)
            {
                equipmentNameLabel.localizedString = emptySlotString;
                abilityView.SetAbilityData(null);
                return;
            }

            weapon = equipment;
            // The ability's upgrade flag is read from the global equipment data, while the name's
            // upgrade flag on the next line comes from the equipmentData argument.
            abilityView.SetAbilityData(ability, GlobalGameData.I.avatarData.equipment.IsAbilityUpgraded(equipment, ability));
            equipmentNameLabel.localizedString = equipment.GetDisplayName(equipmentData.IsEquipmentUpgraded(weapon));
        }

        public void OnHighlightedChanged(bool highlighted)
        {
            // The highlight shows only when it is requested and the subclass's isHighlightable is
            // also true.
            if (highlight != null)
                highlight.enabled = highlighted && isHighlightable;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnConfirmed();
        }

        /// <summary>
        /// Keyboard or gamepad selection imitates hovering by forwarding pointer enter and exit to
        /// the ability view with no event data.
        /// </summary>
        void OnSelected()
        {
            abilityView.OnPointerEnter(null);
        }

        void OnDeselected()
        {
            abilityView.OnPointerExit(null);
        }

        void OnConfirmed()
        {
            onClicked?.Invoke(this);
        }
    }
}
