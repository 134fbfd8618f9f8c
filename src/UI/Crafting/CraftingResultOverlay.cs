/*
 * Shows a result panel for a piece of equipment: its name, a description for armor sets or an
 * ability list for weapons, and confetti. Show also pulls input focus from the focused groups onto
 * the panel's own buttons, and closing the panel hides it and sends focus to sparksGroup.
 */
using UnityEngine;
using BeastBreaker.AssetManagement;
using BeastBreaker.Data.Equipment;
using BeastBreaker.UI.WeaponSelection;
using Galnefen;
using Galnefen.Attributes;
using Galnefen.Localization;

namespace BeastBreaker.UI.Crafting
{
    public class CraftingResultOverlay : MonoBehaviour
    {
        [Cached(CacheMode.OnAwake), SerializeField]
        private TextView itemName;
        [Cached(CacheMode.OnAwake), SerializeField]
        private TextView itemDescription;
        [SerializeField]
        private PrefabPool abilityPool;
        [SerializeField]
        private ParticleSystem confetti;

        [SerializeField]
        private ToggleButton closeButton;

        [SerializeField]
        private ToggleButtonGroup toggleButtonGroup;
        [SerializeField]
        private ToggleButtonGroup sparksGroup;

        private void OnEnable()
        {
            closeButton.onConfirm += OnCloseClicked;
        }
        private void OnDisable()
        {
            closeButton.onConfirm -= OnCloseClicked;
        }

        public void Show(Equipment equipment)
        {
            gameObject.SetActive(true);
            abilityPool.DespawnAll();

            // The name is chosen using the equipment's current upgraded state from the save data.
            itemName.localizedString = equipment.GetDisplayName(GlobalGameData.I.avatarData.equipment.IsEquipmentUpgraded(equipment));
            // Armor sets show only the description and weapons only the ability pool, while any
            // other equipment type hides both.
            itemDescription.gameObject.SetActive(equipment is ArmorSetData);
            abilityPool.gameObject.SetActive(equipment is Weapon);

            if (equipment is ArmorSetData armor)
            {
                itemDescription.localizedString = armor.description;
            }
            else if (equipment is Weapon weapon)
            {
                foreach (var ability in weapon.GetAllAbilities())
                {
                    var view = abilityPool.Spawn<EquipmentAbilityView>();
                    view.SetAbilityData(ability, GlobalGameData.I.avatarData.equipment.IsAbilityUpgraded(weapon, ability));
                }
            }

            confetti.Play();

            // passes++ < 32 compares the old value, so focus is cleared group by group at most 32
            // times, even if a group keeps its focus.
            int passes = 0;
            while (ToggleButtonGroup.GetFocusedGroup() != null && passes++ < 32)
            {
                ToggleButtonGroup.GetFocusedGroup().LoseFocus();
            }
            ToggleButtonGroup.RegisterPendingFocus(toggleButtonGroup, 999);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            // Drops the pending focus registration that Show made.
            ToggleButtonGroup.UnregisterPendingFocus(toggleButtonGroup);
        }

        private void OnCloseClicked()
        {
            Hide();
            sparksGroup.Focus();
        }
    }
}
