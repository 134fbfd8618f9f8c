/*
 * Fills a scrolling list with pooled views for equipment, crafting recipes or upgrade recipes, and
 * reports clicks on them through the public callbacks. Each Show variant first despawns every
 * pool, then filters entries against the avatar's global equipment and spark data and spawns one
 * view per kept entry into a pool chosen by size or spark count. Each view joins the caller's
 * ToggleButtonGroup. The optional nothingWarning is shown when no view was spawned. After filling,
 * Cleanup waits one update and then marks all layout groups dirty, so the list is laid out with
 * every view in place.
 */
using BeastBreaker.Data;
using BeastBreaker.Data.Equipment;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Galnefen;
using UnityEngine.UI;
using UnityAsync;
using BeastBreaker.Shared;
using BeastBreaker.UI.Crafting;
using BeastBreaker.UI.WeaponSelection;
using Galnefen.Attributes;

namespace BeastBreaker.UI
{
    public class EquipmentListView : MonoBehaviour
    {
        /// <summary>
        /// Raised with the weapon or armor behind a clicked equipment view; left null, clicks are
        /// ignored.
        /// </summary>
        public Action<Equipment> onClickEquipment;
        /// <summary>
        /// Raised with the recipe of a clicked crafting view.
        /// </summary>
        public Action<Recipe> onClickRecipe;
        /// <summary>
        /// Raised with the recipe of a clicked upgrade view.
        /// </summary>
        public Action<Recipe> onClickUpgrade;

        [Cached] public ScrollRect scrollRect;

        /// <summary>
        /// Pools for weapons and armor: weapons pick one by EquipmentSize, and every armor set uses
        /// armorPool.
        /// </summary>
        public PrefabPool largeWeaponPool;
        public PrefabPool mediumWeaponPool;
        public PrefabPool smallWeaponPool;
        public PrefabPool armorPool;
        /// <summary>
        /// Optional object that is shown only when a Show call spawned nothing.
        /// </summary>
        public GameObject nothingWarning;

        [Header("Crafting")]
        public PrefabPool largeRecipePool;
        public PrefabPool mediumRecipePool;
        public PrefabPool smallRecipePool;

        [Header("Upgrading")]
        public PrefabPool largeUpgradePool;
        public PrefabPool mediumUpgradePool;
        public PrefabPool smallUpgradePool;
        
        // ========================================================================
        public void Show(List<Weapon> allWeapons, ToggleButtonGroup toggleButtonGroup)
        {
            // List<Weapon> cannot be passed as List<Equipment> because generic lists are not
            // covariant, so the items are copied into a new list.
            List<Equipment> allEquipment = new List<Equipment>();
            foreach (var weapon in allWeapons)
            {
                allEquipment.Add(weapon);
            }

            Show(allEquipment, toggleButtonGroup);
        }
        
        public void Show(List<ArmorSetData> allArmors, ToggleButtonGroup toggleButtonGroup)
        {
            List<Equipment> allEquipment = new List<Equipment>();
            foreach (var armor in allArmors)
            {
                allEquipment.Add(armor);
            }

            Show(allEquipment, toggleButtonGroup);
        }
        
        /// <summary>
        /// Shows every given item with its equipped marker enabled and no filtering. An empty list
        /// leaves the list empty and turns on nothingWarning.
        /// </summary>
        public void Show(List<Equipment> allEquipment, ToggleButtonGroup toggleButtonGroup)
        {
            DespawnAll();
            
            bool addedEquipment = false;
            foreach (var equipment in allEquipment)
            {
                SpawnEquipment(equipment, true, toggleButtonGroup);
                addedEquipment = true;
            }

            if (nothingWarning != null)
            {
                nothingWarning.SetActive(!addedEquipment);
            }

            // Turning the group off and back on re-runs its disable and enable handling, with the
            // newly spawned buttons already assigned to it.
            toggleButtonGroup.enabled = false;
            toggleButtonGroup.enabled = true;
            
            // Not awaited, so the layout refresh happens after this method returns.
            Cleanup();
        }

        /// <summary>
        /// Lists the recipes that can be crafted now, followed by owned items from
        /// showOwnedEquipment in the same category. Owned items are shown without the equipped
        /// marker. Passing null for showOwnedEquipment shows recipes only.
        /// </summary>
        public void ShowCrafting(List<Recipe> recipes, EquipmentCategory category, List<Equipment> showOwnedEquipment,
            ToggleButtonGroup toggleButtonGroup)
        {
            DespawnAll();

            // Sorts the caller's list in place, by spark count first.
            recipes.Sort(CompareRecipes);

            // The group stays disabled while views are spawned and is enabled again once all of
            // them have joined it.
            toggleButtonGroup.enabled = false;

            // In New Game Plus, before phase 6 of Story_PartOne, only single-spark recipes
            // qualify. For example, a 2-spark recipe is hidden until that phase is reached.
            int maxSparksForCrafting = GlobalGameData.I.avatarData.maxSparksForCrafting;
            if (GlobalGameData.I.avatarData.isNewGamePlus)
            {
                if (GlobalGameData.I.dialogueManager.GetStoryPhaseProgress("Story_PartOne") < 6)
                {
                    maxSparksForCrafting = 1;
                }                
            }

            bool addedEquipment = false;
            // A recipe is kept only if its weapon type is unlocked (armor skips this check), its
            // item is not already owned, its spark count is within the limit, it matches the
            // category and all its sparks have been discovered.
            foreach (var recipe in recipes)
            {
                var equipment = recipe.equipment;

                if (equipment is Weapon weapon && !GlobalGameData.I.avatarData.equipment.IsWeaponUnlocked(weapon.weaponType))
                    continue;
                
                if (GlobalGameData.I.avatarData.equipment.OwnsEquipment(equipment))
                    continue;
                
                if (recipe.sparks.Count > maxSparksForCrafting)
                    continue;

                if (!IsEquipmentInCategory(equipment, category))
                    continue;

                if (!AreAllSparksDiscovered(recipe, GlobalGameData.I.avatarData.sparkData))
                    continue;

                SpawnCraftingRecipe(recipe, toggleButtonGroup);
                addedEquipment = true;
            }

            if (showOwnedEquipment != null)
            {
                foreach (var equipment in showOwnedEquipment)
                {
                    if (!IsEquipmentInCategory(equipment, category))
                        continue;
                    
                    SpawnEquipment(equipment, false, toggleButtonGroup);
                    addedEquipment = true;
                }
            }

            if (nothingWarning != null)
            {
                nothingWarning.SetActive(!addedEquipment);
            }
            
            toggleButtonGroup.enabled = true;

            Cleanup();
        }

        /// <summary>
        /// Lists owned items that are not upgraded yet as upgrade recipes. With showUpgraded set,
        /// already upgraded items are also listed as plain equipment views. Unowned items never
        /// appear.
        /// </summary>
        public void ShowUpgrading(List<Recipe> recipes, EquipmentCategory category, bool showUpgraded, ToggleButtonGroup toggleButtonGroup)
        {
            DespawnAll();

            recipes.Sort((r1, r2) => CompareRecipes(r1, r2));

            toggleButtonGroup.enabled = false;

            bool addedEquipment = false;
            foreach (var recipe in recipes)
            {
                var equipment = recipe.equipment;

                if (!GlobalGameData.I.avatarData.equipment.OwnsEquipment(equipment))
                    continue;

                if (!GlobalGameData.I.avatarData.equipment.IsEquipmentUpgraded(equipment))
                {
                    if (!IsEquipmentInCategory(equipment, category))
                        continue;
                    
                    // Armor sets are left out of upgrading while they are not upgraded. An
                    // upgraded armor set can still appear through the showUpgraded branch.
                    if (equipment is ArmorSetData)
                        continue;

                    SpawnUpgradingRecipe(recipe, toggleButtonGroup);
                    addedEquipment = true;
                }
                else if (showUpgraded)
                {
                    if (!IsEquipmentInCategory(equipment, category))
                        continue;
                    
                    SpawnEquipment(equipment, false, toggleButtonGroup);
                    addedEquipment = true;
                }
            }

            if (nothingWarning != null)
            {
                nothingWarning.SetActive(!addedEquipment);
            }

            toggleButtonGroup.enabled = true;

            Cleanup();
        }

        /// <summary>
        /// Scrolls the list to its top. Waiting one frame first lets the newly spawned content be
        /// laid out, so the position is not applied to the old content height. In a vertical
        /// ScrollRect, 1.0 is the top.
        /// </summary>
        public async void SnapToTop()
        {
            await AsyncUtils.WaitOneFrame(null);
            
            scrollRect.verticalNormalizedPosition = 1.0f;
            // The scrollbar is optional, but when it exists its value is set as well, so it
            // matches the content.
            if (scrollRect.verticalScrollbar != null)
            {
                scrollRect.verticalScrollbar.value = 1.0f;
            }
        }

        // ========================================================================
        async void Cleanup()
        {
            await Await.NextUpdate();
            
            VoLayoutGroup.SetDirtyGlobal();
        }
        
        // ========================================================================
        void SpawnEquipment(Equipment equipment, bool showEquipped, ToggleButtonGroup toggleButtonGroup)
        {
            bool isUpgraded = GlobalGameData.I.avatarData.equipment.IsEquipmentUpgraded(equipment);
            bool isEquipped = GlobalGameData.I.avatarData.equipment.IsEquipped(equipment);

            if (equipment is Weapon)
            {
                WeaponView weaponView = null;
                switch (equipment.size)
                {
                    case EquipmentSize.Small: weaponView = smallWeaponPool.Spawn<WeaponView>(); break;
                    case EquipmentSize.Medium: weaponView = mediumWeaponPool.Spawn<WeaponView>(); break;
                    case EquipmentSize.Large: weaponView = largeWeaponPool.Spawn<WeaponView>(); break;
                }

                var weapon = equipment as Weapon;
                bool isNew = GlobalGameData.I.avatarData.equipment.IsWeaponNew(weapon);
                weaponView.Show(weapon, isUpgraded, isNew, isEquipped && showEquipped);
                weaponView.toggleButton.group = toggleButtonGroup;
                weaponView.onClick = OnClickWeapon;
            }
            else if (equipment is ArmorSetData)
            {
                // Armor views take an instance wrapper that carries the upgraded flag together
                // with the set data.
                var fullArmor = new ArmorSetDataInstance();
                fullArmor.data = equipment as ArmorSetData;
                fullArmor.isUpgraded = isUpgraded;
                    
                var armorView = armorPool.Spawn<ArmorView>();
                armorView.Show(fullArmor, isEquipped && showEquipped);
                armorView.toggleButton.group = toggleButtonGroup;
                armorView.onClick = OnClickArmor;
            }
        }

        /// <summary>
        /// Shows a crafting recipe in a tile sized by spark count. A recipe the avatar cannot
        /// afford is still shown, but its button is not usable.
        /// </summary>
        void SpawnCraftingRecipe(Recipe recipe, ToggleButtonGroup toggleButtonGroup)
        {
            RecipeView recipeView = null;
            // Recipes with more sparks use smaller tiles: 1 spark is large, 3 are small; other
            // counts are logged and the recipe is left out.
            switch(recipe.sparks.Count)
            {
            case 1: recipeView = largeRecipePool.Spawn<RecipeView>(); break;
            case 2: recipeView = mediumRecipePool.Spawn<RecipeView>(); break;
            case 3: recipeView = smallRecipePool.Spawn<RecipeView>(); break;
            default: Debug.LogError("Can't show recipe with spark count less than 1 or greater than 3! "+ recipe.equipment.GetDisplayName(false), this); return;
            }

            recipeView.ShowRecipe(recipe, GlobalGameData.I.avatarData.sparkData);
            recipeView.button.group = toggleButtonGroup;
            recipeView.button.isUsable = recipe.CanAfford(GlobalGameData.I.avatarData.sparkData);
            recipeView.onClick = OnClickRecipe;
        }

        /// <summary>
        /// Shows an upgrade recipe in a tile sized by the equipment's size. As with crafting,
        /// affordability only sets whether the button is usable.
        /// </summary>
        void SpawnUpgradingRecipe(Recipe recipe, ToggleButtonGroup toggleButtonGroup)
        {
            UpgradeView recipeView = null;
            switch (recipe.equipment.size)
            {
            case EquipmentSize.Small: recipeView = smallUpgradePool.Spawn<UpgradeView>(); break;
            case EquipmentSize.Medium: recipeView = mediumUpgradePool.Spawn<UpgradeView>(); break;
            case EquipmentSize.Large: recipeView = largeUpgradePool.Spawn<UpgradeView>(); break;
            default: Debug.LogError("Can't show recipe with spark count less than 1 or greater than 3! " + recipe.equipment.GetDisplayName(false), this); break;
            }

            recipeView.ShowUpgrade(recipe, GlobalGameData.I.avatarData.sparkData);
            recipeView.button.group = toggleButtonGroup;
            recipeView.button.isUsable = recipe.CanAfford(GlobalGameData.I.avatarData.sparkData);
            recipeView.onClick = OnClickUpgrade;
        }
        
        /// <summary>
        /// Sort order for recipes: fewer sparks first, and for equal counts the first spark that
        /// differs decides, by its sortOrder. For example, sortOrders [2,5] and [2,3] compare 5
        /// with 3, so [2,3] comes first. List.Sort is not stable, so recipes that compare equal can
        /// end up in any order.
        /// </summary>
        int CompareRecipes(Recipe recipe1, Recipe recipe2)
        {
            if (recipe1.sparks.Count != recipe2.sparks.Count)
            {
                return recipe1.sparks.Count.CompareTo(recipe2.sparks.Count);
            }
                
            // when two recipes have the same number of sparks, compare their sparks'
            // sort order one by one instead.
            for (int t = 0; t < recipe1.sparks.Count; t++)
            {
                int result = recipe1.sparks[t].sortOrder.CompareTo(recipe2.sparks[t].sortOrder);
                if (result != 0)
                {
                    return result;
                }
            }

            return 0;
        }

        /// <summary>
        /// Armor and All are checked by type. Each weapon category compares the weapon type, and
        /// for non-weapons the null from the cast never equals a WeaponType, so the result is
        /// false. Unlisted categories match nothing.
        /// </summary>
        bool IsEquipmentInCategory(Equipment equipment, EquipmentCategory category)
        {
            switch (category)
            {
                case EquipmentCategory.All:
                    return true;
                
                case EquipmentCategory.Armor:
                    return equipment is ArmorSetData;
                
                case EquipmentCategory.Sword:
                    return (equipment as Weapon)?.weaponType == WeaponType.Sword;
                
                case EquipmentCategory.Bow:
                    return (equipment as Weapon)?.weaponType == WeaponType.Bow;
                
                case EquipmentCategory.Hammer:
                    return (equipment as Weapon)?.weaponType == WeaponType.Hammer;
                
                case EquipmentCategory.Knives:
                    return (equipment as Weapon)?.weaponType == WeaponType.Knife;
                
                case EquipmentCategory.Spellbook:
                    return (equipment as Weapon)?.weaponType == WeaponType.Spell;
                
                default:
                    return false;
            }
        }

        bool AreAllSparksDiscovered(Recipe recipe, AvatarSparkData sparkData)
        {
            // A recipe with no sparks counts as fully discovered, because All is true on an empty
            // sequence.
            return recipe.sparks.All(sparkData.HasDiscovered);
        }
        
        // ========================================================================
        void DespawnAll()
        {
            largeWeaponPool?.DespawnAll();
            mediumWeaponPool?.DespawnAll();
            smallWeaponPool?.DespawnAll();
            armorPool?.DespawnAll();
            
            largeRecipePool?.DespawnAll();
            mediumRecipePool?.DespawnAll();
            smallRecipePool?.DespawnAll();
            
            largeUpgradePool?.DespawnAll();
            mediumUpgradePool?.DespawnAll();
            smallUpgradePool?.DespawnAll();
        }
        
        // ========================================================================
        void OnClickWeapon(Weapon weapon)
        {
            onClickEquipment?.Invoke(weapon);
        }

        void OnClickArmor(ArmorSetData armor)
        {
            onClickEquipment?.Invoke(armor);
        }
        
        void OnClickRecipe(Recipe recipe)
        {
            onClickRecipe?.Invoke(recipe);
        }
        
        void OnClickUpgrade(Recipe recipe)
        {
            onClickUpgrade?.Invoke(recipe);
        }
    }
}
