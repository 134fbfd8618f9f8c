/*
 * Draws the upgrade menu: a pooled row of spark inventory views, a recipe list filtered by
 * category tab and by the show-upgraded toggle, and toggles for motes and upgraded items. It
 * changes no game data; upgrade, inspect and back requests leave through the onUpgrade, onInspect
 * and onNavigateBack callbacks. The controller fills it with ShowSparks and ShowRecipes and calls
 * Focus and LoseFocus around overlays. ShowRecipes must run before Show or RefreshList, since both
 * read the stored recipes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;
using Galnefen;
using Galnefen.Localization;
using TMPro;
using BeastBreaker.Data;
using BeastBreaker.Data.Equipment;
using BeastBreaker.UI.WeaponSelection;
using BeastBreaker.Save;
using BeastBreaker.Shared;
using BeastBreaker.AssetManagement;

namespace BeastBreaker.UI.Crafting
{
    public class UpgradeMenuView : MonoBehaviour
    {
        /// <summary>
        /// Header and toggle strings passed to TextView.SetString when the toggles flip; serialized
        /// values can replace these defaults.
        /// </summary>
        public string sparkHeaderDefault = "Sparks";
        public string sparkHeaderProgress = "Motes";
        public string moteToggleLabelOff = "Show Motes";
        public string moteToggleLabelOn = "Show Sparks";
        public string upgradedToggleLabelOff = "Show Upgraded";
        public string upgradedToggleLabelOn = "Hide Upgraded";
        /// <summary>
        /// Input action name checked in Update to inspect the selected list entry.
        /// </summary>
        public string inspectAction = "UI/Inspect";

        public System.Action<Recipe> onUpgrade;
        public System.Action<Equipment> onInspect;
        public System.Action onNavigateBack;

        public PrefabPool sparkPool;
        public EquipmentListView equipmentList;
        public ToggleButton showProgressToggle;
        public ToggleButton showUpgradedToggle;
        public ToggleButton backButton;
        public ToggleButtonGroup buttonGroup;
        public ToggleButton allTab;
        public ToggleButton swordTab;
        public ToggleButton bowTab;
        public ToggleButton hammerTab;
        public ToggleButton daggerTab;
        public ToggleButton spellbookTab;
        public ToggleButtonGroup tabGroup;
        public TextView sparkHeader;
        public TextView moteToggleLabel;
        public TextView craftedToggleLabel;
        /// <summary>
        /// Last list given to ShowRecipes; null until then.
        /// </summary>
        public List<Recipe> recipes { get; private set; }
        /// <summary>
        /// Kept so ShowRecipes and RefreshList redraw the same tab; starts at the enum's default
        /// value.
        /// </summary>
        public EquipmentCategory currentCategory { get; private set; }
        
        /// <summary>
        /// Both flags start false, matching the Off labels.
        /// </summary>
        bool showUpgraded;
        bool showProgress;
        /// <summary>
        /// Replaced by each ShowSparks call; OnToggleProgress walks it, so ShowSparks must have run
        /// first.
        /// </summary>
        List<SparkInventoryView> sparkViews;

        void OnEnable()
        {
            // Tab availability is recomputed on every enable from the weapons currently unlocked.
            UpdateTabs();
            backButton.onConfirm += OnNavigateBack;
            equipmentList.onClickUpgrade += OnUpgrade;
            showProgressToggle.onConfirm += OnToggleProgress;
            showUpgradedToggle.onConfirm += OnToggleUpgraded;
            allTab.onConfirm += OnShowAll;
            swordTab.onConfirm += OnShowSword;
            bowTab.onConfirm += OnShowBow;
            hammerTab.onConfirm += OnShowHammer;
            daggerTab.onConfirm += OnShowDagger;
            spellbookTab.onConfirm += OnShowSpellbook;
        }

        void OnDisable()
        {
            backButton.onConfirm -= OnNavigateBack;
            equipmentList.onClickUpgrade -= OnUpgrade;
            showProgressToggle.onConfirm -= OnToggleProgress;
            showUpgradedToggle.onConfirm -= OnToggleUpgraded;
            allTab.onConfirm -= OnShowAll;
            swordTab.onConfirm -= OnShowSword;
            bowTab.onConfirm -= OnShowBow;
            hammerTab.onConfirm -= OnShowHammer;
            daggerTab.onConfirm -= OnShowDagger;
            spellbookTab.onConfirm -= OnShowSpellbook;
        }

        void Update()
        {
            // Cancel navigates back only when no toggle group has focus; the return skips the
            // inspect check in that frame.
            if (GalnefenInput.I.IsCancelButtonDown() && !ToggleButtonGroup.IsAnythingFocused())
            {
                OnNavigateBack();
                return;
            }
            if (buttonGroup.isFocused && GalnefenInput.I.IsActionTriggered(inspectAction))
            {
                // Only an entry carrying a WeaponView is inspected; other selected toggles are
                // ignored.
                var weaponView = buttonGroup.selectedToggle.gameObject.GetComponent<WeaponView>();
                if (weaponView != null) 
                {
                    OnInspect(weaponView.weapon);
                }
            }
        }

        public void ShowSparks(AvatarSparkData sparkData)
        {
            // Previous views are despawned and the list replaced, so the row never keeps entries
            // from an earlier call.
            sparkPool.DespawnAll();
            sparkViews = new List<SparkInventoryView>();
            foreach (var spark in sparkData.GetAllDiscovered())
            {
                var inventoryView = sparkPool.Spawn<SparkInventoryView>();
                inventoryView.SetSpark(spark, sparkData.GetSparkCount(spark), sparkData.GetMoteCount(spark));
                sparkViews.Add(inventoryView);
                // New views follow the current mode, so a redraw keeps whichever of counts or
                // motes is chosen.
                if (showProgress)
                {
                    inventoryView.ShowProgress();
                }
                else
                {
                    inventoryView.ShowCount();
                }
            }
        }

        public async void ShowRecipes(List<Recipe> recipes)
        {
            this.recipes = recipes;
            Show(currentCategory);
        }

        /// <summary>
        /// Changing category scrolls to the top and resets the selection, which RefreshList does
        /// not do.
        /// </summary>
        public void Show(EquipmentCategory category)
        {
            currentCategory = category;
            equipmentList.ShowUpgrading(recipes, category, showUpgraded, buttonGroup);
            equipmentList.SnapToTop();
            buttonGroup.ResetIndex();
        }

        public void RefreshList()
        {
            equipmentList.ShowUpgrading(recipes, currentCategory, showUpgraded, buttonGroup);
        }

        /// <summary>
        /// The tab group gets focus at once, while the list's focus at index 0 is only registered
        /// as pending.
        /// </summary>
        public void Focus()
        {
            tabGroup.Focus();
            ToggleButtonGroup.RegisterPendingFocus(buttonGroup, focusIndex: 0);
        }

        /// <summary>
        /// Dropping the pending registration keeps a focus requested by Focus from landing while an
        /// overlay is open.
        /// </summary>
        public void LoseFocus()
        {
            tabGroup.LoseFocus(clear: true);
            buttonGroup.LoseFocus(clear: true);
            ToggleButtonGroup.UnregisterPendingFocus(buttonGroup);
        }

        void UpdateTabs()
        {
            var equipmentData = GlobalGameData.I.avatarData.equipment;
            allTab.interactable = true;
            swordTab.interactable = equipmentData.IsWeaponUnlocked(WeaponType.Sword);
            bowTab.interactable = equipmentData.IsWeaponUnlocked(WeaponType.Bow);
            // The hammer tab follows LightHammer unlocks and the dagger tab follows Blades.
            hammerTab.interactable = equipmentData.IsWeaponUnlocked(WeaponType.LightHammer);
            daggerTab.interactable = equipmentData.IsWeaponUnlocked(WeaponType.Blades);
            spellbookTab.interactable = equipmentData.IsWeaponUnlocked(WeaponType.Spellbook);
        }

        void OnShowAll()
        {
            Show(EquipmentCategory.All);
        }

        void OnShowSword()
        {
            Show(EquipmentCategory.Sword);
        }

        void OnShowBow()
        {
            Show(EquipmentCategory.Bow);
        }

        void OnShowHammer()
        {
            Show(EquipmentCategory.Hammer);
        }

        /// <summary>
        /// The dagger tab filters by the Knives category.
        /// </summary>
        void OnShowDagger()
        {
            Show(EquipmentCategory.Knives);
        }

        void OnShowSpellbook()
        {
            Show(EquipmentCategory.Spellbook);
        }

        /// <summary>
        /// Switches the existing views between count and progress without rebuilding them, and
        /// swaps the header and label.
        /// </summary>
        void OnToggleProgress()
        {
            showProgress = !showProgress;
            moteToggleLabel.SetString(showProgress ? moteToggleLabelOn : moteToggleLabelOff);
            sparkHeader.SetString(showProgress ? sparkHeaderProgress : sparkHeaderDefault);
            foreach (var inventoryView in sparkViews)
            {
                if (showProgress)
                {
                    inventoryView.ShowProgress();
                }
                else
                {
                    inventoryView.ShowCount();
                }
            }
        }

        /// <summary>
        /// Redraws the current category without snapping or resetting the selection.
        /// </summary>
        void OnToggleUpgraded()
        {
            showUpgraded = !showUpgraded;
            craftedToggleLabel.SetString(showUpgraded ? upgradedToggleLabelOn : upgradedToggleLabelOff);
            RefreshList();
        }

        void OnUpgrade(Recipe recipe)
        {
            onUpgrade?.Invoke(recipe);
        }

        void OnInspect(Equipment equipment)
        {
            onInspect?.Invoke(equipment);
        }

        void OnNavigateBack()
        {
            onNavigateBack?.Invoke();
        }
    }
}
