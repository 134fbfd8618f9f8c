/*
 * One row of the weapon inventory list: it shows a weapon's name, whether it is equipped and its
 * abilities, and turns input into weapon events. Confirming the button raises onClicked. Selecting
 * the button or hovering the pointer over the row raises onShowTooltips, and deselecting or
 * leaving raises onHideTooltips; InventoryListView handles both of these.
 */
using System;
using System.Linq;
using BeastBreaker.Data;
using BeastBreaker.Data.Equipment;
using UnityEngine;
using UnityEngine.EventSystems;
using Galnefen;
using Galnefen.Attributes;
using Galnefen.Localization;

namespace BeastBreaker.UI.WeaponSelection
{
    public class InventoryEquipmentView : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public event Action<Weapon> onClicked, onShowTooltips, onHideTooltips;

        [SerializeField] [Cached] TextView nameLabel;
        [SerializeField] GameObject equippedIndicator;
        [SerializeField] ToggleButton button;
        [SerializeField] EquipmentAbilityView[] abilityViews;

        public Weapon weapon { get; private set; }

        /// <summary>
        /// Handlers are attached on enable and removed on disable, so a row that is disabled and
        /// enabled again does not stack a second set.
        /// </summary>
        void OnEnable()
        {
            button.onConfirm += OnClicked;
            button.onSelect += OnSelected;
            button.onDeselect += OnDeselected;
        }

        void OnDisable()
        {
            button.onConfirm -= OnClicked;
            button.onSelect -= OnSelected;
            button.onDeselect -= OnDeselected;
        }

        public void Refresh(Weapon weapon, bool isEquipped)
        {
            this.weapon = weapon;
            nameLabel.localizedString = weapon.GetDisplayName(GlobalGameData.I.avatarData.equipment.IsEquipmentUpgraded(weapon));
            equippedIndicator.SetActive(isEquipped);

            // Ability views are filled in order, and any view past the weapon's ability count gets
            // null. Example: three views and two abilities leave the third view showing null.
            var abilities = weapon.GetAllAbilities().ToArray();
            for (var i = 0; i < abilityViews.Length; i++)
            {
                var ability = i < abilities.Length ? abilities[i] : null;
                abilityViews[i].SetAbilityData(ability, GlobalGameData.I.avatarData.equipment.IsAbilityUpgraded(weapon, ability));
            }
        }

        void OnClicked()
        {
            onClicked?.Invoke(weapon);
        }

        void OnSelected()
        {
            onShowTooltips?.Invoke(weapon);
        }

        void OnDeselected()
        {
            onHideTooltips?.Invoke(weapon);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            OnSelected();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            OnDeselected();
        }
    }
}
