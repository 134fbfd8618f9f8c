/*
 * Builds the inventory list for one weapon type from pooled rows and shows ability tooltips for
 * the row under focus. Refresh tears down the previous rows, spawns one InventoryEquipmentView per
 * inventory weapon and forwards their clicks through onEquipmentClicked. The rows' show and hide
 * events spawn and clear PlayerAbilityDetailView tooltips from a second pool.
 */
using System;
using System.Collections.Generic;
using BeastBreaker.Data;
using BeastBreaker.Player.Ability;
using UnityEngine;
using Galnefen;

namespace BeastBreaker.UI.WeaponSelection
{
    using Data.Equipment;
    using Data.AvatarEquipment;

    public class InventoryListView : MonoBehaviour
    {
        public event Action<Weapon> onEquipmentClicked;

        [SerializeField] PrefabPool equipmentViewPool, tooltipViewPool;
        [SerializeField] ToggleButtonGroup toggleGroup;

        readonly List<InventoryEquipmentView> views = new List<InventoryEquipmentView>();

        public void Refresh(AvatarEquipmentData equipmentData, WeaponType weaponType)
        {
            // Old rows are unsubscribed before the pool despawns them. Otherwise a row instance
            // spawned again below would carry two sets of handlers and fire each event twice.
            foreach (var view in views)
            {
                view.onClicked -= OnViewClicked;
                view.onShowTooltips -= OnShowTooltips;
                view.onHideTooltips -= OnHideTooltips;
            }
            views.Clear();

            equipmentViewPool.DespawnAll();
            foreach (var weapon in equipmentData.GetWeaponInventory(weaponType))
            {
                var view = equipmentViewPool.Spawn<InventoryEquipmentView>();
                view.onClicked += OnViewClicked;
                view.onShowTooltips += OnShowTooltips;
                view.onHideTooltips += OnHideTooltips;

                view.Refresh(weapon, equipmentData.IsWeaponEquipped(weapon));
                views.Add(view);
            }

            // Focus moves to the list only when it has rows, and every other group loses focus
            // first.
            if (views.Count > 0)
            {
                ToggleButtonGroup.LoseFocusAll();
                toggleGroup.Focus(null);
            }
        }

        void OnShowTooltips(Weapon weapon)
        {
            // Spawns one tooltip per ability, summoning each popup before its data is set.
            foreach (var ability in weapon.GetAllAbilities())
            {
                var tooltip = tooltipViewPool.Spawn<PlayerAbilityDetailView>();
                tooltip.hoverPopup.Summon();
                tooltip.SetData(ability, GlobalGameData.I.avatarData.equipment.IsAbilityUpgraded(weapon, ability), true, true);
            }
        }

        void OnHideTooltips(Weapon weapon)
        {
            // Every spawned tooltip is dismissed and cleared, not only the ones for this weapon,
            // and then the whole pool is despawned.
            foreach (var view in tooltipViewPool.GetAll<PlayerAbilityDetailView>())
            {
                view.hoverPopup.Dismiss();
                view.ClearAbility();
            }
            tooltipViewPool.DespawnAll();
        }

        void OnViewClicked(Weapon weapon)
        {
            onEquipmentClicked?.Invoke(weapon);
        }
    }
}
