/*
 * Drives the expedition board and pre-departure screen through HomeBaseScene commands, checking
 * the screen dump, pooled panel paths such as "expeditionPanelPoolItem#2", and state in
 * GlobalGameData.I and BBToolbox.I.sceneTransitioner. OpenBoard and OpenDetails build on
 * Scene.Enter and Scene.PressThrough, so each test starts past any dialogue. Texts collects every
 * text whose dump line contains a path fragment, and Field reads members that are not public
 * through reflection. Tests that change avatar data do so before opening or reopening the board,
 * so the changed state is what gets shown.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BeastBreaker.Data;
using BeastBreaker.Data.AvatarEquipment;
using BeastBreaker.UI;
using Galnefen;
using HomeBaseHost;
using UnityEngine;
using Xunit;

namespace BeastBreaker.Tests
{
    /// <summary>
    /// The expedition board, the pre-departure screen, departure, companion selection and the pause
    /// menu.
    /// </summary>
    public class ExpeditionTests
    {
        /// <summary>
        /// Base name of the pooled board panels. The first has no suffix and later ones carry "#n".
        /// </summary>
        const string Panel = "expeditionPanelPoolItem";

        /// <summary>
        /// Finds the field by name whether public or not. GetField returns null for an unknown
        /// name, so a typo fails with a NullReferenceException.
        /// </summary>
        static object Field(object target, string name) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

        /// <summary>
        /// Keeps the text after the first ": " of each matching line, e.g. "…/biomeHeaderPoolItem:
        /// Greenvale" gives "Greenvale".
        /// </summary>
        static string[] Texts(string pathPart) => HomeBaseScene.Screen().Split('\n').Where(line => line.Contains(pathPart) && line.Contains(": ")).Select(line => line.Substring(line.IndexOf(": ") + 2)).ToArray();

        static HomeBaseScene OpenBoard()
        {
            HomeBaseScene scene = Scene.Enter();
            scene.Run("press readMailButton");
            Scene.PressThrough(scene);
            return scene;
        }

        static HomeBaseScene OpenDetails(string panel)
        {
            HomeBaseScene scene = OpenBoard();
            // The panel argument carries any "#n" suffix, which picks which board panel's button
            // is pressed.
            scene.Run($"press {panel}/button");
            Scene.PressThrough(scene);
            return scene;
        }

        /// <summary>
        /// Searches inactive objects too, so hidden pins can be found and their activeSelf checked.
        /// First throws if the biome or pin is missing.
        /// </summary>
        static MapPinView MapPin(HomeBaseScene scene, string biome, string pin) => scene.root.GetComponentsInChildren<ExpeditionMapBiomeView>(true).First(v => v.name == biome).GetComponentsInChildren<MapPinView>(true).First(p => p.name == pin);

        [Fact]
        public void TheBoardListsSortedPanelsUnderBiomeHeadersAndALockedPanelSwallowsTheConfirm()
        {
            HomeBaseScene scene = OpenBoard();

            Assert.Equal(new[] { "Greenvale", "Emberwaste" }, Texts("biomeHeaderPoolItem"));
            // Group 2 of the regex is the title after "expeditionPanelPoolItem: " or
            // "expeditionPanelPoolItem#n: ", collected in screen order.
            string[] titles = HomeBaseScene.Screen().Split('\n').Select(line => Regex.Match(line, Panel + @"(#\d)?: (.*)")).Where(m => m.Success).Select(m => m.Groups[2].Value).ToArray();
            // Slots 0 and 3 may hold any of several titles, so they are checked by membership and
            // left out of the exact comparison below.
            Assert.Contains(titles[0], new[] { "Old Mill", "Fern Hollow", "Stone Bridge" });
            Assert.Contains(titles[3], new[] { "Glass Dunes", "Smoke Vent" });
            Assert.Equal(new[] { "The Lost Lantern", "Deep Tide", "Cinder Hunt", "The Hollow King" }, titles.Where((_, i) => i != 0 && i != 3));
            // The third panel is held back by a renown requirement.
            Assert.Contains("Needs renown level 3", Texts(Panel + "#3/renownContainer"));
            Assert.Contains(GlobalGameData.I.avatarData.unlockOverlaysDisplayed, id => id == "Clues");
            // Locked quest pins hide; the Hollow King's pin (700, 540) is the furthest: 800 / (700 + 50) against 600 / (540 + 50).
            Assert.False(MapPin(scene, "Earth", "LostLantern").gameObject.activeSelf);
            Assert.False(MapPin(scene, "Sea", "DeepTide").gameObject.activeSelf);
            Assert.True(MapPin(scene, "Castle", "HollowKing").gameObject.activeSelf);
            ExpeditionMapView map = scene.root.GetComponentInChildren<ExpeditionMapView>();
            Assert.Equal(600f / 590f, map.map.localScale.x, 4);

            // Pressing that locked panel selects nothing and opens no dialogue.
            scene.Run($"press {Panel}#2/button");
            Assert.Null(GlobalGameData.I.selectedExpedition);
            Assert.False(Scene.Shows("nextButton"));

            scene.Run("press ExpeditionMenuView/backButton");
            Assert.True(Scene.Shows("hearthView/readMailButton"));

            // Reopening respawns the pooled panels; a choice still reaches the board once.
            scene.Run("press readMailButton");
            Scene.PressThrough(scene);
            int chosen = 0;
            ((ExpeditionMenuView)scene.builder.shared[typeof(ExpeditionMenuView)]).onChooseExpedition += _ => chosen++;
            scene.Run($"press {Panel}/button");
            Assert.Equal(1, chosen);
        }

        [Fact]
        public void CluesFoundAndRenownOpenQuestsAndNewGamePlusSwapsTheRenownTable()
        {
            HomeBaseScene scene = Scene.Enter();
            AvatarData avatar = GlobalGameData.I.avatarData;
            // The clue count and renown are set before the board opens, so its pins and panels are
            // built from them.
            avatar.availableExpeditions.First(e => e.hasQuest && e.quest.name == "LostLantern").cluesFound = 2;
            avatar.renownLevel = 3;
            avatar.isNewGamePlus = true;
            scene.Run("press readMailButton");
            Scene.PressThrough(scene);

            Assert.True(MapPin(scene, "Earth", "LostLantern").gameObject.activeSelf);
            Assert.True(MapPin(scene, "Sea", "DeepTide").gameObject.activeSelf);
            Assert.Contains("Something dragged the mill lantern into the burrows.", Texts(Panel + "#2/descriptionText"));
            // At renown level 3 no panel shows a renown requirement.
            Assert.Empty(Texts("renownContainer"));
            LevelUpBarView bar = scene.root.GetComponentInChildren<LevelUpBarView>();
            Assert.Equal("NGPRenownTable", bar.linearTable.name);

            scene.Run($"press {Panel}#2/button");
            Scene.PressThrough(scene);
            Assert.Equal("LostLantern", GlobalGameData.I.selectedExpedition.quest.name);
        }

        [Fact]
        public void HintsShowTheFirstMissingPieceAForcedWeaponIsRestoredOnGoingBackAndSwapButtonsOpenTheirMenus()
        {
            // Panel #5's quest switches the selected weapon to Bow. With no companion chosen, only
            // the companion hint shows.
            HomeBaseScene scene = OpenDetails(Panel + "#5");

            Assert.Equal(WeaponType.Bow, GlobalGameData.I.avatarData.equipment.selectedWeapon);
            Assert.Contains("This hunt needs a companion.", Texts("noCompanionHint"));
            Assert.False(Scene.Shows("departButton"));
            Assert.Contains(GlobalGameData.I.avatarData.unlockOverlaysDisplayed, id => id == "TravelCompanions");

            scene.Run("press goBackButton");
            // Going back restores the weapon selected before the quest forced the bow.
            Assert.Equal(WeaponType.Sword, GlobalGameData.I.avatarData.equipment.selectedWeapon);
            Assert.True(Scene.Shows("ExpeditionMenuView/backButton"));

            scene.Run($"press {Panel}#5/button");
            Scene.PressThrough(scene);
            scene.Run("press weaponDetailsPanelView/swapButton");
            // The weapon menu opens with dialogue pending, so PressThrough clears it before
            // "cancel" closes the menu.
            Assert.True(Scene.Shows("WeaponSelectMenuController/view/backButton"));
            Assert.True(Scene.Shows("nextButton"));
            Scene.PressThrough(scene);
            scene.Run("cancel");
            scene.Run("press armorDetailsPanelView/swapButton");
            Assert.True(Scene.Shows("ArmorSelectMenuController/view/backButton"));
            scene.Run("cancel");
            Assert.True(Scene.Shows("buttonGroup/armorDetailsPanelView/swapButton"));

            // The checks run weapon, armor, companion: only the first that fails hints, and depart hides.
            AvatarEquipmentData equipment = GlobalGameData.I.avatarData.equipment;
            equipment.UnequipArmor();
            // Going back and reopening the panel rebuilds the hints from the changed equipment.
            scene.Run("press goBackButton");
            scene.Run($"press {Panel}#5/button");
            Assert.Equal(new[] { "Choose armor to depart." }, Texts("Hint"));
            Assert.False(Scene.Shows("departButton"));
            // ToList takes a snapshot of the equipped bow pieces before each one is unequipped.
            equipment.GetEquippedWeapons(WeaponType.Bow).ToList().ForEach(equipment.UnequipWeapon);
            scene.Run("press goBackButton");
            scene.Run($"press {Panel}#5/button");
            Assert.Equal(new[] { "Finish a weapon to depart." }, Texts("Hint"));
            Assert.False(Scene.Shows("departButton"));
        }

        [Fact]
        public void DepartingLoadsTrackingWithTheExpedition()
        {
            HomeBaseScene scene = OpenDetails(Panel);
            // The first panel's hunt leads to the Tracking scene with the selected expedition as
            // its data.
            scene.Run("press departButton");
            Scene.PressThrough(scene);

            SceneTransitioner transitioner = BBToolbox.I.sceneTransitioner;
            Assert.Equal(SceneID.Tracking, transitioner.lastLoadedScene);
            Assert.Same(GlobalGameData.I.selectedExpedition, transitioner.lastSceneData.GetData<ExpeditionData>());
            // An ordinary hunt passes no TrackingData.
            Assert.Null(transitioner.lastSceneData.GetData<TrackingData>());
        }

        [Fact]
        public void TheFinalBossAsksFirstAndSkipsTrackingToTheOverworld()
        {
            HomeBaseScene scene = OpenDetails(Panel + "#6");
            scene.Run("press departButton");
            // Panel #6 asks for confirmation before departing with an incomplete party.
            Assert.Contains("Your party is incomplete. Are you sure you want to continue?", Texts("AlertMenu/message"));
            // Answering no loads no scene and opens no dialogue.
            scene.Run("press noButton");
            Assert.False(Scene.Shows("nextButton"));
            Assert.Null(BBToolbox.I.sceneTransitioner.lastLoadedScene);

            scene.Run("press departButton");
            scene.Run("press yesButton");
            Scene.PressThrough(scene);

            SceneTransitioner transitioner = BBToolbox.I.sceneTransitioner;
            Assert.Equal(SceneID.Overworld, transitioner.lastLoadedScene);
            TrackingData tracking = transitioner.lastSceneData.GetData<TrackingData>();
            Assert.Equal("HollowKing", tracking.beastIdentity.name);
            // Confirming skips Tracking and passes TrackingData for the Hollow King with three
            // consumables.
            Assert.Equal(3, tracking.consumables.Length);
        }

        [Fact]
        public void CompanionsAreEquippedUntilTheSlotsAreFullAndBackConfirmsThem()
        {
            HomeBaseScene scene = OpenDetails(Panel);
            scene.Run("press companionsDetailsPanelView/swapButton");
            Scene.PressThrough(scene);
            Assert.Contains("Two friends can come along.", Texts("slotExplanation2"));

            // Left from the start shows Wren. Right then equips the next companion, and the label
            // turns to "Leave behind".
            scene.Run("press leftButton");
            Assert.Equal("Wren", Texts("view/nameField").Single());
            scene.Run("press rightButton");
            scene.Run("press equipButton");
            Assert.Equal("Leave behind", Texts("view/buttonLabel").Single());
            scene.Run("press rightButton");
            scene.Run("press equipButton");
            // With both slots full, the next companion shows "No room on the cart" and the equip
            // button hides.
            scene.Run("press rightButton");
            Assert.Equal("No room on the cart", Texts("view/buttonLabel").Single());
            Assert.False(Scene.Shows("view/equipButton"));
            // Stepping back and pressing equip leaves that companion behind, and the reset field
            // shows one reset. Pressing equip again takes them back.
            scene.Run("press leftButton");
            scene.Run("press equipButton");
            Assert.Equal("1 resets", Texts("rampageResetField").Single());
            scene.Run("press equipButton");

            scene.Run("press CompanionSelectMenuController/view/backButton");
            // Back confirms the two chosen companions, compared in sorted order.
            Assert.Equal(new[] { "Bramble", "Pip" }, GlobalGameData.I.avatarData.selectedCompanions.Select(c => c.name).OrderBy(n => n));
            Assert.Contains("2 Resets", Texts("companionsDetailsPanelView/resetText"));
        }

        [Fact]
        public void ThePauseMenuWaitsForDialogueThenResumesOrQuitsToTheRooms()
        {
            // Start without pressing through leaves opening dialogue on screen. While it shows,
            // the menu action does not open the pause menu.
            HomeBaseScene scene = HomeBaseScene.Start();
            scene.Run("action UI/Menu");
            Assert.False(PauseMenuController.isActive);
            Scene.PressThrough(scene);

            scene.Run("press menuButton");
            Assert.True(PauseMenuController.isActive);
            // At home base the abandon button is hidden. Field reads it because it is not public.
            Assert.False(((Component)Field(Object.FindObjectOfType<BBPauseMenuController>(), "abandonButton")).gameObject.activeSelf);
            scene.Run("action UI/Menu");
            // A second menu action while paused still leaves a single active PauseMenu root.
            Assert.Single(GameObject.GetRoots(), root => root.name == "PauseMenu" && root.activeSelf);
            scene.Run("press resumeButton");
            Assert.False(PauseMenuController.isActive);
            Assert.True(Scene.Shows("view/menuButton"));

            scene.Run("action UI/Menu");
            // Quitting also closes the pause menu and returns to the rooms view.
            scene.Run("press quitButton");
            Assert.False(PauseMenuController.isActive);
            Assert.True(Scene.Shows("view/menuButton"));
        }
    }
}
