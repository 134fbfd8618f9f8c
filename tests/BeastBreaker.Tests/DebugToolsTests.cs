/*
 * These tests press through the debug tool view and check the state each tool changes. The tool
 * view is opened with the Debug action, and Run presses a chain of buttons. Each tool is chosen by
 * its name, a value is picked from Choice_ buttons, adjusted with plusButton and minusButton and
 * applied with confirmButton. The results are read from the global avatar data, from
 * SoundController.I parameters, from scene objects and from the screen text.
 */
using System.Linq;
using BeastBreaker.Data;
using BeastBreaker.Dialogue;
using HomeBaseHost;
using UnityEngine;
using Xunit;

namespace BeastBreaker.Tests
{
    public class DebugToolsTests
    {
        static HomeBaseScene EnterWithTools()
        {
            HomeBaseScene scene = Scene.Enter();
            scene.Run("action Debug");
            return scene;
        }

        /// <summary>
        /// A press that finds no button fails and names it. The player loop runs until idle after
        /// each press, so the next button is looked up only once the previous press has been
        /// handled.
        /// </summary>
        static void Run(HomeBaseScene scene, params string[] buttons)
        {
            foreach (string button in buttons)
            {
                Assert.True(scene.Press(button), button);
                PlayerLoop.RunUntilIdle();
            }
        }

        static SparkData Spark(string name) => HomeBaseScene.Assets<SparkData>().First(s => s.name == name);

        static int Count(SparkData spark) => GlobalGameData.I.avatarData.sparkData.GetSparkCount(spark);

        [Fact]
        public void DebugKeyMakesTheToolViewOnceAndGainSparksAddsTheChosenAmount()
        {
            HomeBaseScene scene = Scene.Enter();
            Assert.False(Scene.Shows("GainSparks"));
            int before = Count(Spark("Ember"));

            scene.Run("action Debug");
            // The amount starts at 1, as the next test shows, so plus, plus, minus, plus gives
            // 1+1+1-1+1 = 3.
            Run(scene, "GainSparks", "Choice_Ember", "plusButton", "plusButton", "minusButton", "plusButton", "confirmButton");

            Assert.Equal(before + 3, Count(Spark("Ember")));
            // Debug toggles the view: the second press hides it and the third shows it again.
            scene.Run("action Debug");
            Assert.False(Scene.Shows("GainSparks"));
            scene.Run("action Debug");
            Assert.True(Scene.Shows("UnlockAllEquipment"));
            // Toggling reuses one DebugToolViewController instead of creating another each time.
            Assert.Single(Object.FindObjectsOfType<DebugTools.DebugToolViewController>());
        }

        [Fact]
        public void GainAllAddsTheUnchangedValueToEverySpark()
        {
            HomeBaseScene scene = EnterWithTools();
            var all = HomeBaseScene.Assets<SparkData>();
            var before = all.ToDictionary(s => s, Count);

            Run(scene, "GainSparks", "Choice_All", "confirmButton");

            // An amount confirmed without changes adds 1 to every spark asset.
            Assert.All(all, s => Assert.Equal(before[s] + 1, Count(s)));
            Assert.False(Scene.Shows("confirmButton"));
        }

        [Fact]
        public void SettingToolsStoreTheirValuesAndMusicChangesOnlyForTheRoomShown()
        {
            HomeBaseScene scene = EnterWithTools();
            AvatarData avatar = GlobalGameData.I.avatarData;
            int calm = SoundController.I.parameters[MusicParameter.Calm];

            // Choosing 3 applies at once; no confirmButton is pressed.
            Run(scene, "SetMaxCraftingSparks", "Choice_3");
            // The music level starts at 1, so two presses set Hearth to 3 and three presses set
            // Workshop to 4.
            Run(scene, "SetMusicLevel", "Choice_Hearth", "plusButton", "plusButton", "confirmButton");
            Run(scene, "SetMusicLevel", "Choice_Workshop", "plusButton", "plusButton", "plusButton", "confirmButton");
            Run(scene, "SetRenownLevel", "plusButton", "plusButton", "plusButton", "confirmButton");

            Assert.Equal(3, avatar.maxSparksForCrafting);
            Assert.Equal(3, avatar.roomMusicLevels[HomeBaseRoom.Hearth]);
            // Intensity follows Hearth's 3, the room shown, and not Workshop's 4, while Calm keeps
            // its earlier value.
            Assert.Equal(3, SoundController.I.parameters[MusicParameter.Intensity]);
            Assert.Equal(4, avatar.roomMusicLevels[HomeBaseRoom.Workshop]);
            Assert.Equal(calm, SoundController.I.parameters[MusicParameter.Calm]);
            Assert.Equal(4, avatar.renownLevel);
            LinearTable table = HomeBaseScene.Assets<LinearTable>().First(t => t.name == "RenownTable");
            // Renown experience is set to exactly the amount needed for level 4, which is more
            // than level 3 needs.
            Assert.Equal(LevelUpValues.CalculateXPForLevel(4, table), avatar.renownExp);
            Assert.True(avatar.renownExp > LevelUpValues.CalculateXPForLevel(3, table));
        }

        [Fact]
        public void RegenerateUnlockAndDialogueToolsChangeTheirState()
        {
            HomeBaseScene scene = EnterWithTools();
            AvatarData avatar = GlobalGameData.I.avatarData;
            var quests = avatar.availableExpeditions.Where(e => e.hasQuest).ToList();
            var random = avatar.availableExpeditions.Where(e => !e.hasQuest).ToList();
            int weapons = avatar.equipment.weapons.Count;
            int companions = avatar.unlockedCompanions.Count;
            GameObject tester = scene.builder.shared[typeof(DialogueOverlayTester)].gameObject;

            // Renown is raised to 4 first, so the expeditions are regenerated at that level.
            Run(scene, "SetRenownLevel", "plusButton", "plusButton", "plusButton", "confirmButton", "RegenerateExpeditions");
            // UnlockAllEquipment is pressed twice; TestDialogue's first press shows the tester and
            // its second press, below, hides it.
            Run(scene, "UnlockAllEquipment", "UnlockAllEquipment", "TestDialogue");
            bool shown = tester.activeSelf;
            Run(scene, "TestDialogue");

            Assert.Equal(quests, avatar.availableExpeditions.Where(e => e.hasQuest));
            var regenerated = avatar.availableExpeditions.Where(e => !e.hasQuest).ToList();
            Assert.Equal(random.Count, regenerated.Count);
            // No regenerated random expedition is an earlier instance; the quest ones are kept, in
            // their order.
            Assert.DoesNotContain(regenerated, random.Contains);
            LinearTable beastTable = HomeBaseScene.Assets<LinearTable>().First(t => t.name == "BeastLevelTable");
            // Every new beast takes its level from BeastLevelTable at renown 4.
            Assert.All(regenerated, e => Assert.Equal(beastTable.Evaluate(4), e.beast.level));
            Assert.True(avatar.equipment.weapons.Count > weapons);
            // Every companion asset that is not disabled is now unlocked.
            Assert.Equal(HomeBaseScene.Assets<CompanionData>().Count(c => !c.disabled), avatar.unlockedCompanions.Count);
            Assert.True(avatar.unlockedCompanions.Count > companions);
            Assert.Contains(WeaponType.Claymore, avatar.equipment.unlockedWeapons);
            Assert.True(shown);
            Assert.False(tester.activeSelf);
        }

        /// <summary>
        /// Single throws unless exactly one line names the weapon details panel; the text after the
        /// first ": " is the weapon name.
        /// </summary>
        static string WeaponShown() => HomeBaseScene.Screen().Split('\n').Single(line => line.Contains("/weaponDetailsPanelView: ")).Split(": ")[1];

        [Fact]
        public void TestQuestAndPlayExpeditionOpenThePreDepartureScreenOfTheChosenExpedition()
        {
            HomeBaseScene scene = EnterWithTools();
            QuestData quest = HomeBaseScene.Assets<QuestData>().First(q => q.name == "CinderHunt");
            // The quest is removed from the available list, and Assert.Same below checks that the
            // tool selected this very asset.
            GlobalGameData.I.avatarData.availableExpeditions.RemoveAll(e => e.quest == quest);

            Run(scene, "TestQuest", "Choice_" + quest.name);
            Scene.PressThrough(scene);

            Assert.Same(quest, GlobalGameData.I.selectedExpedition.quest);
            // The quest forces a bow and needs a companion: the details screen shows both.
            Assert.Equal("Bow & Arrow", WeaponShown());
            Assert.Contains("This hunt needs a companion.", HomeBaseScene.Screen());
            Assert.True(Scene.Shows("ExpeditionDetailsMenuController/goBackButton"));

            // The scene is entered again so the second tool starts from the hearth with the tool
            // view open.
            scene = EnterWithTools();
            Run(scene, "PlayExpedition", "Choice_Sea", "Choice_ReefCrab");
            Scene.PressThrough(scene);

            ExpeditionData expedition = GlobalGameData.I.selectedExpedition;
            Assert.Equal("Sea", expedition.biome.name);
            Assert.Equal("ReefCrab", expedition.beast.identity.name);
            // The beast's level equals the avatar's renown level.
            Assert.Equal(GlobalGameData.I.avatarData.renownLevel, expedition.beast.level);
            Assert.Equal("Sword & Shield", WeaponShown());
            Assert.True(Scene.Shows("ExpeditionDetailsMenuController/departButton"));
        }
    }
}
