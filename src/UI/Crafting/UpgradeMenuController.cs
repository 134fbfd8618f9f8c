/*
 * Runs the equipment upgrade menu on top of UpgradeMenuView. Show loads and initialises the
 * upgrade recipes with input disabled, fills the view, plays a fanfare for newly discovered
 * sparks, checks the all-upgraded unlock, and only then gives the view focus. Upgrade and inspect
 * requests from the view each remove view focus, run a spawned overlay to completion, destroy it
 * and refocus. A successful upgrade marks the equipment upgraded, spends one spark per recipe
 * entry, redraws, plays a fanfare, autosaves, triggers dialogue and rechecks the unlock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;
using TMPro;
using BeastBreaker.Data;
using BeastBreaker.Data.Equipment;
using BeastBreaker.UI.WeaponSelection;
using BeastBreaker.Dialogue;
using BeastBreaker.AssetManagement;
using BeastBreaker.Save;
using BeastBreaker.Shared;
using Galnefen;

namespace BeastBreaker.UI.Crafting
{
    public class UpgradeMenuController : MenuView
    {
        /// <summary>
        /// Unlock key resolved once every recipe's equipment is upgraded.
        /// </summary>
        private const string UpgradedEverythingUnlock = "CompleteUpgrading";

        public UpgradeMenuView view;
        public DiscoverSparkController sparkDiscoverPrefab;
        public UnlockEquipmentController unlockEquipmentPrefab;
        public InspectEquipmentController inspectPrefab;
        public UpgradeAbilityController upgradePrefab;
        public UnlockController unlockController;
        [SerializeField] AssetReferenceScriptableObject upgradeRecipesRef;
        CraftingRecipes upgradeRecipes;
        
        /// <summary>
        /// Set for the whole upgrade flow; OnNavigateBack ignores back requests while it is true.
        /// </summary>
        bool isShowingUpgradeOverlay;

        public event System.Action onNavigateBack;

        /// <summary>
        /// Handlers are attached only while enabled, and OnDisable removes the same three, so a
        /// disabled controller reacts to no view events.
        /// </summary>
        void OnEnable()
        {
            view.onNavigateBack += OnNavigateBack;
            view.onUpgrade += OnUpgradeEquipment;
            view.onInspect += OnInspect;
        }

        void OnDisable()
        {
            view.onNavigateBack -= OnNavigateBack;
            view.onUpgrade -= OnUpgradeEquipment;
            view.onInspect -= OnInspect;
        }

        public override async Task Show()
        {
            var sparkData = GlobalGameData.I.avatarData.sparkData;

            // Each AddDisableRequest here is paired with a RemoveDisableRequest once the awaited
            // work finishes.
            GalnefenInput.I.AddDisableRequest();
            upgradeRecipes = await BBAssetManager.I.Load<CraftingRecipes>(upgradeRecipesRef, BBAssetGroup.MenuAssets, "upgrade recipes");
            await upgradeRecipes.Init();
            GalnefenInput.I.RemoveDisableRequest();
            // Called before ShowSparks so any change it makes to sparkData is already in place
            // when the view reads it.
            List<SparkData> discoveredSparks = sparkData.DiscoverNewSparks();

            view.ShowSparks(sparkData);
            view.ShowRecipes(upgradeRecipes.recipes.ToList());

            await base.Show();

            // The discovery fanfare waits for base.Show and runs only when at least one spark was
            // returned.
            if (discoveredSparks.Count > 0)
            {
                var sparkOverlay = Instantiate(sparkDiscoverPrefab);
                await sparkOverlay.PlayDiscoveryFanfare(discoveredSparks);
                Destroy(sparkOverlay.gameObject);
            }

            // The unlock check runs on every Show as well as after each upgrade.
            await CheckForUpgradingAchievement();

            view.Focus();
        }

        public override async Task Hide()
        {
            view.LoseFocus();
            await base.Hide();
        }

        void OnNavigateBack()
        {
            if (isShowingUpgradeOverlay)
            {
                return;
            }
            onNavigateBack?.Invoke();
        }

        /// <summary>
        /// All returns true for an empty recipe list, so with no recipes the unlock is resolved.
        /// </summary>
        async Task CheckForUpgradingAchievement()
        {
            if (upgradeRecipes.recipes.All(r => GlobalGameData.I.avatarData.equipment.IsEquipmentUpgraded(r.equipment)))
            {
                await unlockController.ResolveUnlock(UpgradedEverythingUnlock);
            }
        }

        async void OnUpgradeEquipment(Recipe recipe)
        {
            if (recipe.equipment is ArmorSetData)
            {
                Debug.LogWarning("Armor cannot be upgraded!");
                return;
            }

            var weapon = (recipe.equipment as Weapon);
            var ability = weapon.GetUpgradedAbility();
            if (ability == null)
            {
                Debug.LogError($"Weapon '{recipe.equipment.name} does not have an Upgraded Ability set!");
                return;
            }
            // Set before the first await so back presses during the overlay, fanfare, autosave and
            // dialogue are ignored; cleared only after Focus at the end.
            isShowingUpgradeOverlay = true;
    
            view.LoseFocus();

            var upgradeOverlay = Instantiate(upgradePrefab);
            bool success = await upgradeOverlay.TryUpgrade(ability);
            Destroy(upgradeOverlay.gameObject);

            if (success)
            {
                var equipment = recipe.equipment;
                GlobalGameData.I.avatarData.equipment.SetEquipmentUpgraded(equipment);
                // One spark is removed per entry, so a recipe listing the same spark twice spends
                // two of it.
                foreach (var spark in recipe.sparks)
                {
                    GlobalGameData.I.avatarData.sparkData.ModifySparkCount(spark, -1);
                }
                view.LoseFocus();
                // Redrawn after the spend so counts and the recipe list show the new state before
                // the fanfare plays.
                view.ShowSparks(GlobalGameData.I.avatarData.sparkData);
                view.ShowRecipes(upgradeRecipes.recipes.ToList());

                var unlockOverlay = Instantiate(unlockEquipmentPrefab);
                await unlockOverlay.PlayFanfare(equipment);
                Destroy(unlockOverlay.gameObject);

                GalnefenInput.I.AddDisableRequest();
                await SaveSystem.I.AutosaveHomeBase();
                GalnefenInput.I.RemoveDisableRequest();
                
                await GlobalGameData.I.dialogueManager.Trigger(DialogueScriptTrigger.upgradeEquipment);

                await CheckForUpgradingAchievement();
            }

            // Reached on both success and a failed TryUpgrade, so focus always returns after the
            // overlay closes.
            view.Focus();
            isShowingUpgradeOverlay = false;
        }

        /// <summary>
        /// The upgraded flag is read before the inspector opens, and focus returns only after it
        /// resolves and is destroyed.
        /// </summary>
        async void OnInspect(Equipment equipment)
        {
            bool isUpgraded = GlobalGameData.I.avatarData.equipment.IsEquipmentUpgraded(equipment);
            view.LoseFocus();
            var inspector = Instantiate<InspectEquipmentController>(inspectPrefab);
            await inspector.Resolve(equipment, isUpgraded);
            Destroy(inspector.gameObject);
            view.Focus();
        }
    }
}
