/*
 * Draws the crafting screen: a pooled list of discovered sparks, a recipe list filtered by
 * equipment category, a row of tab buttons and two display toggles. Its own button handlers only
 * forward to the public onCraft, onInspect and onNavigateBack delegates and leave the game logic
 * to whoever subscribes. State lives in recipes, currentCategory, showCrafted and showProgress.
 * ShowRecipes and every tab go through Show, which calls RefreshList, so a tab change or new
 * recipe data rebuilds the recipe list from these fields. Focus and LoseFocus let a caller take
 * input focus away while an overlay is open and hand it back afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeastBreaker.AssetManagement;
using BeastBreaker.Data;
using BeastBreaker.Data.AvatarEquipment;
using BeastBreaker.Data.Equipment;
using BeastBreaker.Shared;
using BeastBreaker.UI.WeaponSelection;
using Galnefen;
using Galnefen.Localization;

namespace BeastBreaker.UI.Crafting
{
    public class CraftingMenuView : MonoBehaviour
    {
        public string sparkHeaderDefault = "Sparks";
        public string sparkHeaderProgress = "Motes";
        public string moteToggleLabelOff = "Show Motes";
        public string moteToggleLabelOn = "Show Sparks";
        public string craftedToggleLabelOff = "Show Crafted";
        public string craftedToggleLabelOn = "Hide Crafted";

        /// <summary>
        /// These are plain delegates that the controller attaches to, and each is invoked with a
        /// null check, so a view with no subscriber does nothing.
        /// </summary>
        public Action<Recipe> onCraft;
        public Action<Equipment> onInspect;
        public Action onNavigateBack;

        public PrefabPool sparkPool;

        public EquipmentListView equipmentList;
        public ToggleButton showProgressToggle;
        public ToggleButton showCraftedToggle;

        public ToggleButton backButton;
        public ToggleButtonGroup buttonGroup;

        public ToggleButton allTab;
        public ToggleButton armorTab;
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
        /// Name of the input action that opens the inspector on the selected list entry.
        /// </summary>
        public string inspectAction = "UI/Inspect";

        public List<Recipe> recipes { get; private set; }
        /// <summary>
        /// Starts at the enum's default value and is kept by ShowRecipes, so a refresh after
        /// crafting stays on the tab the player was on.
        /// </summary>
        public EquipmentCategory currentCategory { get; private set; }

        /// <summary>
        /// Both flags start off and are only flipped by their toggle buttons.
        /// </summary>
        private bool showCrafted = false;
        private bool showProgress = false;
        private List<SparkInventoryView> sparkViews;

        private void OnEnable()
        {
            // Tab interactability is recomputed on each enable from which weapon types are
            // unlocked.
            UpdateTabs();

            backButton.onConfirm += OnNavigateBack;

            equipmentList.onClickRecipe += OnCraft;

            showProgressToggle.onConfirm += OnToggleProgress;
            showCraftedToggle.onConfirm += OnToggleCrafted;

            allTab.onConfirm += OnShowAll;
            armorTab.onConfirm += OnShowArmor;
            swordTab.onConfirm += OnShowSword;
            bowTab.onConfirm += OnShowBow;
            hammerTab.onConfirm += OnShowHammer;
            daggerTab.onConfirm += OnShowDagger;
            spellbookTab.onConfirm += OnShowSpellbook;
        }

        private void OnDisable()
        {
            backButton.onConfirm -= OnNavigateBack;

            equipmentList.onClickRecipe -= OnCraft;

            showProgressToggle.onConfirm -= OnToggleProgress;
            showCraftedToggle.onConfirm -= OnToggleCrafted;

            allTab.onConfirm -= OnShowAll;
            armorTab.onConfirm -= OnShowArmor;
            swordTab.onConfirm -= OnShowSword;
            bowTab.onConfirm -= OnShowBow;
            hammerTab.onConfirm -= OnShowHammer;
            daggerTab.onConfirm -= OnShowDagger;
            spellbookTab.onConfirm -= OnShowSpellbook;
        }

        private void Update()
        {
            // Cancel navigates back only when no ToggleButtonGroup has focus, and the inspect
            // action is read only while the recipe list group is focused.
            if (GalnefenInput.I.IsCancelButtonDown() && !ToggleButtonGroup.IsAnythingFocused())
            {
                OnNavigateBack();
            }
            else if (buttonGroup.isFocused && GalnefenInput.I.IsActionTriggered(inspectAction))
            {
                var selected = buttonGroup.selectedToggle.gameObject;

                // The selected entry may carry a WeaponView or an ArmorView, and each component
                // found raises OnInspect with its equipment.
                var weaponView = selected.GetComponent<WeaponView>();
                if (weaponView != null)
                {
                    OnInspect(weaponView.weapon);
                }

                var armorView = selected.GetComponent<ArmorView>();
                if (armorView != null)
                {
                    OnInspect(armorView.armor.data);
                }
            }
        }

        public void ShowSparks(Data.AvatarSparkData sparkData)
        {
            // All pooled entries are despawned and sparkViews is rebuilt, so the list only holds
            // the entries from the current call.
            sparkPool.DespawnAll();
            sparkViews = new List<SparkInventoryView>();
            var sparks = sparkData.GetAllDiscovered();
            foreach (var spark in sparks)
            {
                var entry = sparkPool.Spawn<SparkInventoryView>();
                entry.SetSpark(spark, sparkData.GetSparkCount(spark), sparkData.GetMoteCount(spark));
                sparkViews.Add(entry);

                // New entries take the current display mode, so a refresh keeps showing motes if
                // that toggle was on.
                if (showProgress)
                {
                    entry.ShowProgress();
                }
                else
                {
                    entry.ShowCount();
                }
            }
        }

        public void ShowRecipes(List<Recipe> recipes)
        {
            // currentCategory is kept, so new recipe data is shown under the tab that is already
            // selected.
            this.recipes = recipes;
            Show(currentCategory);
        }

        public async void Show(EquipmentCategory category)
        {
            currentCategory = category;

            RefreshList();

            // Each category change or data refresh scrolls to the top and resets the selection
            // index.
            equipmentList.SnapToTop();
            buttonGroup.ResetIndex();
        }

        public void RefreshList()
        {
            // Stays null while showCrafted is off; otherwise it gathers the armor inventory and
            // the weapon inventories of the five weapon types and passes them on to ShowCrafting.
            List<Equipment> showHidden = null;

            if (showCrafted)
            {
                var equipment = GlobalGameData.I.avatarData.equipment;

                var armorData = equipment.GetArmorInventory();
                var weaponData = new List<Weapon>();
                weaponData.AddRange(equipment.GetWeaponInventory(WeaponType.Sword));
                weaponData.AddRange(equipment.GetWeaponInventory(WeaponType.Bow));
                weaponData.AddRange(equipment.GetWeaponInventory(WeaponType.Hammer));
                weaponData.AddRange(equipment.GetWeaponInventory(WeaponType.Dagger));
                weaponData.AddRange(equipment.GetWeaponInventory(WeaponType.Spellbook));

                showHidden = new List<Equipment>();
                showHidden.AddRange(weaponData);
                showHidden.AddRange(armorData);
            }

            equipmentList.ShowCrafting(recipes, currentCategory, showHidden, buttonGroup);
        }

        public void Focus()
        {
            // Focus goes to the tab row, while the recipe group is only registered as pending
            // focus rather than focused directly.
            tabGroup.Focus();
            ToggleButtonGroup.RegisterPendingFocus(buttonGroup);
        }

        public void LoseFocus()
        {
            // Undoes both steps of Focus and also drops focus from the recipe group itself.
            tabGroup.LoseFocus();
            buttonGroup.LoseFocus();
            ToggleButtonGroup.UnregisterPendingFocus(buttonGroup);
        }

        private void UpdateTabs()
        {
            var data = GlobalGameData.I.avatarData.equipment;
            allTab.interactable = true;
            armorTab.interactable = true;
            // All and Armor are always available, and each weapon tab is usable only once that
            // weapon type is unlocked.
            swordTab.interactable = data.IsWeaponUnlocked(WeaponType.Sword);
            bowTab.interactable = data.IsWeaponUnlocked(WeaponType.Bow);
            hammerTab.interactable = data.IsWeaponUnlocked(WeaponType.Hammer);
            daggerTab.interactable = data.IsWeaponUnlocked(WeaponType.Dagger);
            spellbookTab.interactable = data.IsWeaponUnlocked(WeaponType.Spellbook);
        }

        private void OnShowAll()
        {
            Show(EquipmentCategory.All);
        }

        private void OnShowArmor()
        {
            Show(EquipmentCategory.Armor);
        }

        private void OnShowSword()
        {
            Show(EquipmentCategory.Sword);
        }

        private void OnShowBow()
        {
            Show(EquipmentCategory.Bow);
        }

        private void OnShowHammer()
        {
            Show(EquipmentCategory.Hammer);
        }

        private void OnShowDagger()
        {
            // The dagger tab maps to the Knives category.
            Show(EquipmentCategory.Knives);
        }

        private void OnShowSpellbook()
        {
            Show(EquipmentCategory.Spellbook);
        }

        private void OnToggleProgress()
        {
            showProgress = !showProgress;
            // The header and the toggle label follow the new mode, and the existing spark entries
            // are switched in place without respawning.
            moteToggleLabel.SetString(showProgress ? moteToggleLabelOn : moteToggleLabelOff);
            sparkHeader.SetString(showProgress ? sparkHeaderProgress : sparkHeaderDefault);

            // update all spark views
            foreach (var spark in sparkViews)
            {
                if (showProgress)
                {
                    spark.ShowProgress();
                }
                else
                {
                    spark.ShowCount();
                }
            }
        }

        private void OnToggleCrafted()
        {
            // Toggling crafted items rebuilds the list but, unlike Show, does not scroll or reset
            // the selection.
            showCrafted = !showCrafted;
            craftedToggleLabel.SetString(showCrafted ? craftedToggleLabelOn : craftedToggleLabelOff);
            RefreshList();
        }

        private void OnCraft(Recipe recipe)
        {
            onCraft?.Invoke(recipe);
        }

        private void OnInspect(Equipment equipment)
        {
            onInspect?.Invoke(equipment);
        }

        private void OnNavigateBack()
        {
            onNavigateBack?.Invoke();
        }
    }
}
