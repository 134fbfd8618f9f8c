/*
 * Controls the armor select menu on top of ArmorSelectMenuView. It listens for the view's equip,
 * unequip, inspect and back events, writes equip changes into the avatar's equipment data, then
 * has the view redraw its slot and list. Show fills and focuses the view only after base.Show
 * completes; inspect removes view focus until the inspector overlay resolves.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using BeastBreaker.Data;
using BeastBreaker.Data.Equipment;
using BeastBreaker.Data.AvatarEquipment;
using Galnefen;
using BeastBreaker.Save;
using BeastBreaker.Shared;
using BeastBreaker.UI.Crafting;

namespace BeastBreaker.UI.WeaponSelection
{
    public class ArmorSelectMenuController : MenuView
    {
        public ArmorSelectMenuView view;
        public InspectEquipmentController inspectPrefab;

        public event System.Action onNavigateBack;

        void OnEnable()
        {
            view.onNavigateBack += OnNavigateBack;
            view.onEquipArmor += OnEquipArmor;
            view.onUnequipArmor += OnUnequipArmor;
            view.onInspect += OnInspect;
        }

        void OnDisable()
        {
            view.onNavigateBack -= OnNavigateBack;
            view.onEquipArmor -= OnEquipArmor;
            view.onUnequipArmor -= OnUnequipArmor;
            view.onInspect -= OnInspect;
        }

        public override async Task Show()
        {
            await base.Show();
            view.Show();
            view.Focus();
        }

        public override async Task Hide()
        {
            // Focus is cleared before the hide animation runs.
            view.LoseFocus();
            await base.Hide();
        }

        void OnNavigateBack()
        {
            onNavigateBack?.Invoke();
        }

        /// <summary>
        /// Equipment data changes first, then both refreshes, so the slot and the list show the new
        /// state.
        /// </summary>
        void OnEquipArmor(ArmorSetData armor)
        {
            GlobalGameData.I.avatarData.equipment.EquipArmor(armor);
            view.RefreshEquipped();
            view.RefreshList();
        }

        void OnUnequipArmor(ArmorSetData armor)
        {
            // Clears whatever set is equipped, then redraws both parts.
            GlobalGameData.I.avatarData.equipment.UnequipArmor();
            view.RefreshEquipped();
            view.RefreshList();
        }

        /// <summary>
        /// The upgraded flag is read first; the inspector is destroyed and focus restored once
        /// Resolve completes.
        /// </summary>
        async void OnInspect(ArmorSetData armor)
        {
            bool isUpgraded = GlobalGameData.I.avatarData.equipment.IsEquipmentUpgraded(armor);
            view.LoseFocus();
            var inspector = Instantiate(inspectPrefab);
            await inspector.Resolve(armor, isUpgraded);
            Destroy(inspector.gameObject);
            view.Focus();
        }
    }
}
