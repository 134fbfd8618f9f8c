/*
 * These xUnit tests cover the crafting, upgrading and recycling menus by driving the home base
 * with text commands such as "press", "hover", "action" and "cancel" through HomeBaseScene.Run.
 * They then check three things: the global avatar data, the save file on disk and the text dump
 * from HomeBaseScene.Screen(). Each test reaches its menu through Open, which enters the scene,
 * presses a room button, passes the room dialogue and presses the menu button. Menu views are
 * reached through the controllers that scene.builder.shared stores by type.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BeastBreaker.Data;
using BeastBreaker.Data.Equipment;
using BeastBreaker.Save;
using BeastBreaker.UI;
using BeastBreaker.UI.Crafting;
using HomeBaseHost;
using Xunit;

namespace BeastBreaker.Tests
{
    public class CraftingUpgradingRecyclingTests
    {
        /// <summary>
        /// Read through the global instance on every use, so it shows the state as it stands after
        /// whatever the test has pressed so far.
        /// </summary>
        static AvatarData Avatar => GlobalGameData.I.avatarData;

        /// <summary>
        /// First throws if no SparkData asset has this name, which fails the test instead of giving
        /// a null spark.
        /// </summary>
        static SparkData Spark(string name) => HomeBaseScene.Assets<SparkData>().First(s => s.name == name);

        /// <summary>
        /// Enters the home base, goes to the room and opens its menu, closing the dialogue on the
        /// way.
        /// </summary>
        static HomeBaseScene Open(string room, string menuButton)
        {
            HomeBaseScene scene = Scene.Enter();
            scene.Run("press " + room);
            Scene.PressThrough(scene);
            scene.Run("press " + menuButton);
            return scene;
        }

        /// <summary>
        /// Names come in child order, so Assert.Equal on this list also checks how the rows are
        /// sorted.
        /// </summary>
        static List<string> Recipes(EquipmentListView list) => list.GetComponentsInChildren<RecipeView>().Select(row => row.equipment.name).ToList();

        /// <summary>
        /// The shared entry is cast directly; a missing key or an object of another type throws
        /// here.
        /// </summary>
        static CraftingMenuView CraftingView(HomeBaseScene scene) => ((CraftingMenuController)scene.builder.shared[typeof(CraftingMenuController)]).view;

        [Fact]
        public void CraftingAnAffordableRecipeSpendsItsSparksAddsTheItemAndSavesAfterTheFanfare()
        {
            HomeBaseScene scene = Open("kitchenButton", "craftButton");
            scene.Run("press DiscoverSparkController/closeButton");
            // The save is deleted after the discovery dialogue closes, so any file found later was
            // written by the crafting step alone.
            File.Delete(SaveSystem.I.savePath);

            scene.Run("press largeRecipePoolItem/button");

            // The sparks are spent at once, while the fanfare is still open.
            Assert.Equal(3, Avatar.sparkData.GetSparkCount(Spark("Ember")));
            Assert.Contains("UnlockEquipmentController/itemName: Wrapped Hilt", HomeBaseScene.Screen());
            // No save exists yet, even though the sparks were already spent.
            Assert.False(File.Exists(SaveSystem.I.savePath));
            // The crafted item is already owned, so its recipe has left the list before the
            // fanfare closes.
            Assert.DoesNotContain("WrappedHilt", Recipes(CraftingView(scene).equipmentList));

            scene.Run("press UnlockEquipmentController/closeButton");

            // The save is written only once UnlockEquipmentController is closed, and the quoted
            // asset name appears in its text.
            Assert.Contains("\"WrappedHilt\"", File.ReadAllText(SaveSystem.I.savePath));
            Assert.True(Scene.Shows("nextButton"));
        }

        [Fact]
        public void CraftingListHidesLockedOwnedCostlyAndUndiscoveredRecipesAndSortsBySparks()
        {
            HomeBaseScene scene = Open("kitchenButton", "craftButton");
            CraftingMenuView view = CraftingView(scene);

            // Gale is discovered on opening (it had motes), and only once.
            Assert.Contains("DiscoverSparkController/sparkNames: Gale", HomeBaseScene.Screen());
            // Assert.Equal compares whole sequences, so this checks both which recipes are shown
            // and their order.
            Assert.Equal(new[] { "WrappedHilt", "BrambleMail", "OakBuckler", "BrassBoss", "WillowLongbow" }, Recipes(view.equipmentList));
            // The last two recipes are listed but not usable; this start state cannot afford them.
            Assert.Equal(new[] { true, true, true, false, false }, view.equipmentList.GetComponentsInChildren<RecipeView>().Select(r => r.button.isUsable));

            scene.Run("press bowTab");
            Assert.Equal(new[] { "WillowLongbow" }, Recipes(view.equipmentList));
            // Pressing the unaffordable longbow row must not craft it.
            scene.Run("press mediumRecipePoolItem/button");
            Assert.False(Avatar.equipment.OwnsEquipment(view.recipes.First(r => r.equipment.name == "WillowLongbow").equipment));

            scene.Run("press allTab");
            Avatar.sparkData.ModifySparkCount(Spark("Gloam"), 1);
            Avatar.equipment.UnlockWeapon(WeaponType.Hammer);
            scene.Run("press backButton");
            // The list is read again only after leaving the menu and reopening it.
            scene.Run("press craftButton");
            Assert.Contains("DiscoverSparkController/sparkNames: Gloam", HomeBaseScene.Screen());
            scene.Run("press DiscoverSparkController/closeButton");
            // One Gloam spark and the unlocked hammer add IronHead, TidewovenCoat and StoneMaul,
            // and the new spark is discovered on this opening.
            Assert.Equal(new[] { "WrappedHilt", "IronHead", "BrambleMail", "OakBuckler", "BrassBoss", "TidewovenCoat", "WillowLongbow", "StoneMaul" }, Recipes(view.equipmentList));

            // New game plus before Story_PartOne phase 6 allows one spark per recipe.
            Avatar.isNewGamePlus = true;
            scene.Run("press allTab");
            // After New Game Plus is set and the tab is pressed again, only three recipes remain.
            Assert.Equal(new[] { "WrappedHilt", "IronHead", "BrambleMail" }, Recipes(view.equipmentList));
        }

        [Fact]
        public void OwningEveryRecipesEquipmentResolvesTheCraftingUnlockOnOpening()
        {
            HomeBaseScene scene = Open("kitchenButton", "craftButton");
            scene.Run("press DiscoverSparkController/closeButton");
            // Before everything is owned, no nextButton is shown.
            Assert.False(Scene.Shows("nextButton"));
            // Every recipe in the asset named CraftingRecipes is given to the avatar directly,
            // without spending any sparks.
            foreach (Recipe recipe in HomeBaseScene.Assets<CraftingRecipes>().First(r => r.name == "CraftingRecipes").recipes)
            {
                Avatar.equipment.AddToInventory(recipe.equipment);
            }

            scene.Run("press backButton");
            scene.Run("press craftButton");

            // The line appears only after the menu is reopened.
            Assert.Contains("lineText: You've crafted everything there is!", HomeBaseScene.Screen());
        }

        [Fact]
        public void CraftingTogglesSwitchSparkMotesAndListOwnedItems()
        {
            HomeBaseScene scene = Open("kitchenButton", "craftButton");
            scene.Run("press DiscoverSparkController/closeButton");

            scene.Run("press showProgressToggle");
            string screen = HomeBaseScene.Screen();
            // With the toggle on, rows show a progress field such as 4/5 instead of countField.
            Assert.Contains("progressContainer/progressField: 4/5", screen);
            Assert.DoesNotContain("countField", screen);

            scene.Run("press armorTab");
            scene.Run("press showCraftedToggle");
            Assert.Contains("/nameLabel: Copper Plate", HomeBaseScene.Screen());
            // On the armor tab the owned list includes Copper Plate but not the owned Copper
            // Sword, which is a weapon.
            Assert.DoesNotContain("Copper Sword", HomeBaseScene.Screen());

            scene.Run("hover armorPoolItem");
            // The Inspect action opens the item that is being hovered.
            scene.Run("action UI/Inspect");
            Assert.Contains("InspectEquipmentController/nameLabel: Hearth Quilt", HomeBaseScene.Screen());
        }

        [Fact]
        public void UpgradingSpendsSparksOnlyOnConfirmAndRefusesBackWhileAsking()
        {
            HomeBaseScene scene = Open("workshopButton", "upgradeButton");
            scene.Run("press DiscoverSparkController/closeButton");
            UpgradeMenuView view = ((UpgradeMenuController)scene.builder.shared[typeof(UpgradeMenuController)]).view;
            Equipment kit = view.recipes.First(r => r.equipment.name == "OakheartKit").equipment;

            // Owned, not upgraded weapons only: the owned armor sets have recipes but never show.
            Assert.Equal(new[] { "OakheartKit", "GooseFletching", "FlintArrowhead", "AshBow", "CopperSword", "HempString" }, view.equipmentList.GetComponentsInChildren<UpgradeView>().Select(row => row.equipment.name));

            scene.Run("press largeUpgradePoolItem/button");
            scene.Run("press backButton");
            // While the confirmation is open, backButton does not leave the menu; cancelButton is
            // still shown.
            Assert.True(Scene.Shows("cancelButton"));
            scene.Run("press cancelButton");
            Assert.False(Avatar.equipment.IsEquipmentUpgraded(kit));
            // Cancelling leaves Ember at 4 and the kit not upgraded, so nothing is spent before
            // confirming.
            Assert.Equal(4, Avatar.sparkData.GetSparkCount(Spark("Ember")));

            scene.Run("press largeUpgradePoolItem/button");
            scene.Run("press confirmButton");
            Assert.True(Avatar.equipment.IsEquipmentUpgraded(kit));
            // Confirming takes Ember from 4 to 3, so this upgrade costs one Ember here.
            Assert.Equal(3, Avatar.sparkData.GetSparkCount(Spark("Ember")));
            Assert.Contains("UnlockEquipmentController/itemName: Oakheart Sword & Shield +", HomeBaseScene.Screen());
            scene.Run("press UnlockEquipmentController/closeButton");
            Scene.PressThrough(scene);

            // The upgraded kit leaves the default list and shows again only when
            // showUpgradedToggle is on.
            Assert.DoesNotContain("OakheartKit", view.equipmentList.GetComponentsInChildren<UpgradeView>().Select(row => row.equipment.name));
            scene.Run("press showUpgradedToggle");
            Assert.Contains("largeWeaponPoolItem/nameLabel: Oakheart Sword & Shield +", HomeBaseScene.Screen());
        }

        [Fact]
        public void RecyclingTradesSparksForDustAndCreatesOnlyWithEnoughDust()
        {
            HomeBaseScene scene = Open("cellarButton", "recycleButton");
            // Neither action button shows until a spark is chosen.
            Assert.False(Scene.Shows("createButton/button"));
            Assert.False(Scene.Shows("destroyButton/button"));

            scene.Run("press sparkPoolItem/button");
            // The private field buttonsGroup is read by reflection; if it is renamed, GetField
            // gives null and GetValue throws.
            Assert.True(((Galnefen.ToggleButtonGroup)typeof(BeastBreaker.UI.Recycling.RecyclingMenuController).GetField("buttonsGroup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(scene.builder.shared[typeof(BeastBreaker.UI.Recycling.RecyclingMenuController)])).isFocused);

            scene.Run("press destroyButton/button");
            // Destroying leaves Ember at 3 and dust at 7.
            Assert.Equal((3, 7), (Avatar.sparkData.GetSparkCount(Spark("Ember")), Avatar.dust));
            Scene.PressThrough(scene);

            scene.Run("press createButton/button");
            // Creating moves Ember from 3 to 4 and dust from 7 to 3, so one Ember costs 4 dust
            // here.
            Assert.Equal((4, 3), (Avatar.sparkData.GetSparkCount(Spark("Ember")), Avatar.dust));
            Scene.PressThrough(scene);
            // With 3 dust left, which is fewer than the 4 needed, createButton is hidden.
            Assert.False(Scene.Shows("createButton/button"));

            scene.Run("cancel");
            // Cancel returns to the cellar view.
            Assert.True(Scene.Shows("cellarView/recycleButton"));
        }
    }
}
