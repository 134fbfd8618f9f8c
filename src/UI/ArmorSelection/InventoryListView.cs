/*
 * Lists the avatar's armor sets or snail charms, one tab at a time, as pooled rows. Owners learn
 * of clicks through onArmorSetClicked and onSnailCharmClicked. Refresh rebuilds the rows for
 * currentTab from the stored AvatarEquipmentData and wires each row's click and hover events back
 * to this view. Tab toggles change currentTab and call Refresh again through SetCurrentTab. A
 * single tooltip view serves both tabs.
 */
using System;
using System.Collections.Generic;
using BeastBreaker.Data;
using BeastBreaker.Data.AvatarEquipment;
using BeastBreaker.Data.Equipment;
using UnityEngine;
using UnityEngine.UI;
using Galnefen;

namespace BeastBreaker.UI.ArmorSelection
{
    public class InventoryListView : MonoBehaviour
    {
        [SerializeField]
        private Toggle armorSetTabToggle;

        [SerializeField]
        private Toggle snailCharmTabToggle;
        
        [SerializeField]
        private ToggleButtonGroup equipmentGroup;
        
        [SerializeField]
        private PrefabPool armorSetViewPool;

        [SerializeField]
        private PrefabPool snailCharmViewPool;

        [SerializeField]
        private ArmorItemTooltipView tooltipView;

        private enum ArmorInventoryTab
        {
            ArmorSets,
            SnailCharms
        }
        
        /// <summary>
        /// These are the rows spawned by the last Refresh, kept so their handlers can be removed
        /// before the pools are emptied.
        /// </summary>
        private readonly List<InventoryArmorSetView> armorSetViews = new List<InventoryArmorSetView>();
        private readonly List<InventorySnailCharmView> snailCharmViews = new List<InventorySnailCharmView>();
        
        /// <summary>
        /// The default value is ArmorSets, so the first Refresh shows armor sets.
        /// </summary>
        private ArmorInventoryTab currentTab;
        private AvatarEquipmentData equipmentData;

        public event Action<ArmorSetData> onArmorSetClicked;
        public event Action<SnailCharmData> onSnailCharmClicked;
        
        private void Awake()
        {
            armorSetTabToggle.onValueChanged.AddListener(OnArmorSetTabToggled);
            snailCharmTabToggle.onValueChanged.AddListener(OnSnailCharmTabToggled);
            
            // The tooltip starts hidden, and the rows' hover events show and hide it afterwards.
            tooltipView.Hide();
        }

        public void Refresh(AvatarEquipmentData equipmentData)
        {
            this.equipmentData = equipmentData;

            // Handlers are removed before the rows go back to the pools. Each row that a later
            // Spawn hands out is then subscribed only once, even if the pool hands back the same
            // instance.
            foreach (var view in armorSetViews)
            {
                view.onClicked -= OnArmorSetViewClicked;
                view.onShowTooltips -= OnShowArmorTooltip;
                view.onHideTooltips -= OnHideArmorTooltip;
            }
            armorSetViews.Clear();

            foreach (var view in snailCharmViews)
            {
                view.onClicked -= OnSnailCharmViewClicked;
                view.onShowTooltips -= OnShowSnailTooltip;
                view.onHideTooltips -= OnHideSnailTooltip;
            }
            snailCharmViews.Clear();
            
            armorSetViewPool.DespawnAll();
            snailCharmViewPool.DespawnAll();
            
            if (currentTab == ArmorInventoryTab.ArmorSets)
            {
                foreach (var armorSet in equipmentData.GetArmorInventory())
                {
                    var view = armorSetViewPool.Spawn<InventoryArmorSetView>();
                    view.onClicked += OnArmorSetViewClicked;
                    view.onShowTooltips += OnShowArmorTooltip;
                    view.onHideTooltips += OnHideArmorTooltip;
                    
                    // The row's equipped marker is on only for the set that is currently equipped.
                    view.Refresh(armorSet, equipmentData.equippedArmorSet == armorSet);
                    armorSetViews.Add(view);
                }
            }
            else if (currentTab == ArmorInventoryTab.SnailCharms)
            {
                foreach (var snailCharm in equipmentData.GetSnailInventory())
                {
                    var view = snailCharmViewPool.Spawn<InventorySnailCharmView>();
                    view.onClicked += OnSnailCharmViewClicked;
                    view.onShowTooltips += OnShowSnailTooltip;
                    view.onHideTooltips += OnHideSnailTooltip;

                    // A charm is marked equipped when equippedSnails contains it. If the inventory
                    // listed the same charm twice, both rows would be marked.
                    view.Refresh(snailCharm, equipmentData.equippedSnails.Contains(snailCharm));
                    snailCharmViews.Add(view);
                }   
            }
            
            // Reset the focus for new toggle buttons
            ToggleButtonGroup.LoseFocusAll();
            // The sorted list is built from the current tab's pool, which holds the spawned rows.
            equipmentGroup.BuildSortedToggleList((currentTab == ArmorInventoryTab.ArmorSets ? armorSetViewPool : snailCharmViewPool).transform as RectTransform);
            
            // Focus the first toggle button
            if (armorSetViews.Count > 0 || snailCharmViews.Count > 0)
            {
                // Both lists are cleared on every Refresh, and only the current tab's list is
                // filled. The non-empty list is therefore the current tab's, so index 0 exists.
                equipmentGroup.Focus(currentTab == ArmorInventoryTab.ArmorSets
                    ? armorSetViews[0].GetComponent<ToggleButton>()
                    : snailCharmViews[0].GetComponent<ToggleButton>());
            }
        }

        private void SetCurrentTab(ArmorInventoryTab tab)
        {
            // Before the first Refresh no data is stored, so a tab toggle is dropped and
            // currentTab keeps its old value.
            if (equipmentData == null)
                return;
            
            currentTab = tab;
            Refresh(equipmentData);
        }
        
        private void OnSnailCharmTabToggled(bool isOn)
        {
            // Toggles also fire when turned off. Only the toggle being turned on acts, so
            // switching tabs rebuilds the list once rather than twice.
            if (!isOn)
                return;
            
            SetCurrentTab(ArmorInventoryTab.SnailCharms);
        }

        private void OnArmorSetTabToggled(bool isOn)
        {
            if (!isOn)
                return;

            SetCurrentTab(ArmorInventoryTab.ArmorSets);
        }

        /// <summary>
        /// The name is built the same way as the row label, so the tooltip shows the upgraded name
        /// when the set is upgraded.
        /// </summary>
        private void OnShowArmorTooltip(ArmorSetData armorSet)
        {
            tooltipView.Show(armorSet.GetDisplayName(GlobalGameData.I.avatarData.equipment.IsEquipmentUpgraded(armorSet)), armorSet.description);
        }
        
        private void OnHideArmorTooltip(ArmorSetData armorSet)
        {
            tooltipView.Hide();
        }
        private void OnShowSnailTooltip(SnailCharmData snailCharm)
        {
            tooltipView.Show(snailCharm.displayName, snailCharm.description);
        }
        
        private void OnHideSnailTooltip(SnailCharmData snailCharm)
        {
            tooltipView.Hide();
        }

        /// <summary>
        /// Clicks are only forwarded, because this list does not equip anything itself.
        /// </summary>
        private void OnArmorSetViewClicked(ArmorSetData armorSet)
        {
            onArmorSetClicked?.Invoke(armorSet);
        }

        private void OnSnailCharmViewClicked(SnailCharmData snailCharm)
        {
            onSnailCharmClicked?.Invoke(snailCharm);
        }
    }
}
