/*
 * Runs the crafting menu: it loads and initialises the recipe asset, hands spark and recipe data
 * to CraftingMenuView, and reacts to the view's back, craft and inspect callbacks. Show must
 * finish before any craft, because OnCraftEquipment and CheckForCraftingAchievement read the
 * craftingRecipes field that Show fills. Each craft or inspect takes focus from the view, plays an
 * overlay that is instantiated before its await and destroyed after it, and then gives focus back.
 * Spark counts, inventory and the autosave all go through the shared GlobalGameData and SaveSystem
 * singletons.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;
using BeastBreaker.AssetManagement;
using BeastBreaker.Data.Equipment;
using BeastBreaker.Dialogue;
using BeastBreaker.Save;
using BeastBreaker.Shared;
using Galnefen;

namespace BeastBreaker.UI.Crafting
{
    public class CraftingMenuController : MenuView
    {
        public CraftingMenuView view;
        public DiscoverSparkController sparkDiscoverPrefab;
        public UnlockEquipmentController unlockEquipmentPrefab;
        public InspectEquipmentController inspectPrefab;
        public UnlockController unlockController;

        [SerializeField]
        private AssetReferenceScriptableObject craftingRecipesRef;
        /// <summary>
        /// Filled by Show from craftingRecipesRef and null until the first Show completes.
        /// </summary>
        private CraftingRecipes craftingRecipes;

        public event Action onNavigateBack;

        private const string CraftedEverythingUnlock = "CompleteCrafting";

        /// <summary>
        /// Subscriptions are paired with OnDisable, so repeated enable cycles do not stack
        /// duplicate handlers.
        /// </summary>
        private void OnEnable()
        {
            view.onNavigateBack += OnNavigateBack;
            view.onCraft += OnCraftEquipment;
            view.onInspect += OnInspect;
        }

        private void OnDisable()
        {
            view.onNavigateBack -= OnNavigateBack;
            view.onCraft -= OnCraftEquipment;
            view.onInspect -= OnInspect;
        }

        public override async Task Show()
        {
            var sparkData = GlobalGameData.I.avatarData.sparkData;

            // Input is blocked for the whole asset load and Init, and the add and remove requests
            // must stay balanced or input stays disabled.
            GalnefenInput.I.AddDisableRequest();
            craftingRecipes = await BBAssetManager.I.Load<CraftingRecipes>(craftingRecipesRef,
                BBAssetGroup.Common, "crafting recipes");
            await craftingRecipes.Init();
            GalnefenInput.I.RemoveDisableRequest();

            // New sparks are discovered before ShowSparks, so the list already includes them when
            // the discovery fanfare plays over it.
            var discoveredSparks = sparkData.DiscoverNewSparks();

            view.ShowSparks(sparkData);
            view.ShowRecipes(craftingRecipes.recipes.ToList());
            await base.Show();

            if (discoveredSparks.Count > 0)
            {
                var sparkOverlay = Instantiate(sparkDiscoverPrefab);
                await sparkOverlay.PlayDiscoveryFanfare(discoveredSparks);
                Destroy(sparkOverlay.gameObject);
            }

            await CheckForCraftingAchievement();
            view.Focus();
        }

        public override async Task Hide()
        {
            view.LoseFocus();
            await base.Hide();
        }

        private void OnNavigateBack()
        {
            onNavigateBack?.Invoke();
        }

        private async Task CheckForCraftingAchievement()
        {
            // All is true for an empty recipe list, so with no recipes the unlock is resolved as
            // well.
            if (craftingRecipes.recipes.All(r => GlobalGameData.I.avatarData.equipment.OwnsEquipment(r.equipment)))
            {
                await unlockController.ResolveUnlock(CraftedEverythingUnlock);
            }
        }

        private async void OnCraftEquipment(Recipe recipe)
        {
            var equipment = recipe.equipment;

            // modify sparks
            GlobalGameData.I.avatarData.equipment.AddToInventory(equipment);
            // Each entry costs one spark, so a recipe that lists the same spark twice removes two
            // of it.
            foreach (var spark in recipe.sparks)
            {
                GlobalGameData.I.avatarData.sparkData.ModifySparkCount(spark, -1);
            }

            // Focus is dropped before the lists are rebuilt and the fanfare plays, and it only
            // comes back after the save, dialogue and achievement steps finish.
            view.LoseFocus();

            view.ShowSparks(GlobalGameData.I.avatarData.sparkData);
            view.ShowRecipes(craftingRecipes.recipes.ToList());

            var unlockOverlay = Instantiate(unlockEquipmentPrefab);
            await unlockOverlay.PlayFanfare(equipment);
            Destroy(unlockOverlay.gameObject);

            GalnefenInput.I.AddDisableRequest();
            await SaveSystem.I.AutosaveHomeBase();
            GalnefenInput.I.RemoveDisableRequest();

            await GlobalGameData.I.dialogueManager.Trigger(DialogueScriptTrigger.Crafting);
            await CheckForCraftingAchievement();
            view.Focus();
        }

        private async void OnInspect(Equipment equipment)
        {
            bool upgraded = GlobalGameData.I.avatarData.equipment.IsEquipmentUpgraded(equipment);

            view.LoseFocus();

            var inspector = Instantiate(inspectPrefab);
            await inspector.Resolve(equipment, upgraded);
            Destroy(inspector.gameObject);

            view.Focus();
        }
    }
}
