/*
 * Checks room navigation, room music, companion and story dialogue, dialogue triggering and unlock
 * overlays in the home-base host. Tests read shared singletons: the dialogue manager in
 * GlobalGameData.I, SoundController.I, SaveSystem.I, and controllers in the builder's shared
 * table. Several remove a script from completedScripts so that it plays again, then press through
 * it with Scene.PressThrough. One test builds its own DialogueManager after PlayerLoop.Reset
 * instead of using a scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BeastBreaker.Data;
using BeastBreaker.Dialogue;
using BeastBreaker.HomeBase;
using BeastBreaker.Save;
using BeastBreaker.UI;
using HomeBaseHost;
using UnityEngine;
using Xunit;

namespace BeastBreaker.Tests
{
    public class RoomsDialogueUnlockTests
    {
        static DialogueManager Dialogue => GlobalGameData.I.dialogueManager;

        /// <summary>
        /// The room view's animator holds the slide direction, -1 when moving to the kitchen and 1
        /// when returning to the hearth.
        /// </summary>
        static int Direction(HomeBaseRoomView view) => view.animator.GetInteger("Direction");

        [Fact]
        public void TabsSlideBetweenRoomsAndTheShownRoomsTabReplaysItsDialogue()
        {
            HomeBaseScene scene = Scene.Enter();
            HomeBaseRoomsMenuView tabs = ((HomeBaseRoomsMenuController)scene.builder.shared[typeof(HomeBaseRoomsMenuController)]).view;
            int slides = 0;
            scene.rooms.onNavigateToRoom += room => slides++;

            scene.Run("press kitchenButton");
            Assert.False(scene.rooms.hearthView.gameObject.activeSelf);
            Assert.Equal(-1, Direction(scene.rooms.kitchenView));
            Assert.Contains("Mind the soup", HomeBaseScene.Screen());
            // The kitchen's entry dialogue hides the craft button until it is pressed through.
            Assert.False(Scene.Shows("kitchenView/craftButton"));
            Scene.PressThrough(scene);
            Assert.True(Scene.Shows("kitchenView/craftButton"));
            // The selected tab's canvas sorts at 100 and the other at 0.
            Assert.Equal(new[] { 0, 100 }, new[] { tabs.hearthButton, tabs.kitchenButton }.Select(t => t.GetComponent<Canvas>().sortingOrder));

            // Once Kitchen_Enter is uncompleted, pressing the current room's tab replays it
            // without another slide, so slides stays 1.
            Dialogue.completedScripts.Remove("Kitchen_Enter");
            scene.Run("press kitchenButton");
            Assert.Contains("Mind the soup", HomeBaseScene.Screen());
            Assert.Equal(1, slides);
            Assert.Equal(100, tabs.kitchenButton.GetComponent<Canvas>().sortingOrder);

            Scene.PressThrough(scene);
            scene.Run("press hearthButton");
            Assert.Equal(1, Direction(scene.rooms.hearthView));
            Assert.Equal(new[] { 100, 0 }, new[] { tabs.hearthButton, tabs.kitchenButton }.Select(t => t.GetComponent<Canvas>().sortingOrder));

            scene.Run("press readMailButton");
            // The mail button starts the board's own dialogue.
            Assert.Contains("Each pin is a beast", HomeBaseScene.Screen());
        }

        [Fact]
        public void EnteringARoomSetsEachRoomsMusicLevelWithItsFloor()
        {
            HomeBaseScene scene = Scene.Enter();

            scene.Run("press kitchenButton");

            MusicParameter[] rooms = { MusicParameter.Intensity, MusicParameter.Marching, MusicParameter.Calm, MusicParameter.Sketch };
            Assert.Contains(MusicTrack.Homebase, SoundController.I.playingTracks);
            // Both arrays follow the order of rooms. After entering the kitchen only Marching is 1
            // in currentRoomParameters.
            Assert.Equal(new[] { 1, 1, 2, 0 }, rooms.Select(p => SoundController.I.parameters[p]));
            Assert.Equal(new[] { 0, 1, 0, 0 }, rooms.Select(p => SoundController.I.currentRoomParameters[p]));
        }

        [Fact]
        public void TalkingToACompanionPlaysItsLinesAutosavesAndItsButtonStaysHidden()
        {
            HomeBaseScene scene = Scene.Enter();
            // With the save file deleted, its existence afterwards proves that the talk autosaved.
            File.Delete(SaveSystem.I.savePath);

            scene.Run("press Bramble/talkButton");
            Assert.Contains("I found mint by the mill", HomeBaseScene.Screen());
            Assert.Equal("Talk_Bramble", Dialogue.currentlyPlayingId);
            // Pressing Pip's button while Bramble's lines play runs on to Pip's script before
            // everything is pressed through.
            scene.Run("press Pip/talkButton");
            Scene.PressThrough(scene);

            Assert.Null(Dialogue.currentlyPlayingId);
            Assert.Contains("Talk_Pip", Dialogue.completedScripts);
            Assert.True(File.Exists(SaveSystem.I.savePath));
            Assert.False(Scene.Shows("Bramble/talkButton") || Scene.Shows("Pip/talkButton"));

            // Even with Talk_Bramble uncompleted, changing rooms does not bring the button back.
            Dialogue.completedScripts.Remove("Talk_Bramble");
            scene.Run("press kitchenButton");
            Scene.PressThrough(scene);
            Assert.False(Scene.Shows("Bramble/talkButton"));
        }

        [Fact]
        public void TheStoryButtonPlaysItsConversation()
        {
            HomeBaseScene scene = Scene.Enter();

            scene.Run("press storyButton");
            Assert.Contains("this hearth was just a campfire", HomeBaseScene.Screen());
            Scene.PressThrough(scene);

            Assert.Contains("Hearth_Story", Dialogue.completedScripts);
        }

        [Fact]
        public void AFadeRunGoesThroughTheLoadingOverlayAndDoesNotAutosave()
        {
            HomeBaseScene scene = Scene.Enter();
            var controller = (HomeBaseDialogueController)scene.builder.shared[typeof(HomeBaseDialogueController)];
            // Console output is captured to check the order of log lines. The finally block
            // restores it even when an assertion fails.
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                Task run = controller.PlayDialogue(Dialogue.GetMetadata("Evening_Fade"));
                // Running the player loop until idle advances the dialogue to its first line, then
                // PressThrough finishes it so the task completes.
                PlayerLoop.RunUntilIdle();
                Scene.PressThrough(scene);
                Assert.True(run.IsCompleted);
            }
            finally
            {
                Console.SetOut(console);
            }

            string[] lines = log.ToString().Split('\n').Select(l => l.Trim()).ToArray();
            // The loading overlay must be logged before the first spoken line.
            Assert.True(Array.IndexOf(lines, "Loading overlay shown") < Array.IndexOf(lines, "Bramble: The lamps are lit. Another day done."));
            Assert.Contains("Loading overlay hidden", lines);
            Assert.DoesNotContain(lines, l => l.StartsWith("Autosaved"));
        }

        [Fact]
        public void TriggerHandsScriptsWhosePhaseHoldsAndTalkPointsOfEnabledCompanionsOnly()
        {
            // The standalone manager gets a fresh player loop, free of earlier scenes' pending
            // work.
            PlayerLoop.Reset();
            DialogueManager manager = new DialogueManager();
            List<string> handed = new List<string>();
            // The handler records the ids handed over and returns a completed task, so Trigger's
            // Wait returns.
            manager.onScriptEventsTriggered += scripts =>
            {
                handed = scripts.Select(s => s.id).ToList();
                return Task.CompletedTask;
            };

            manager.EnableAccessPoint("bramble");
            manager.Trigger(DialogueScriptTrigger.HomebaseEnter).Wait();
            // Enabling Bramble's access point adds Talk_Bramble after the welcome script.
            Assert.Equal(new[] { "HB_Welcome", "Talk_Bramble" }, handed);

            manager.CompleteEvent("HB_Welcome");
            manager.DisableAllAccessPoints();
            // After HB_Welcome completes and access points are off, only HB_Settle is handed and
            // the story phase reaches 1.
            manager.Trigger(DialogueScriptTrigger.HomebaseEnter).Wait();
            Assert.Equal(new[] { "HB_Settle" }, handed);
            Assert.Equal(1, manager.GetStoryPhaseProgress("Story_PartOne"));

            manager.CompleteEvent("HB_Settle");
            Assert.False(manager.HasPendingDialogues(DialogueScriptTrigger.HomebaseEnter));
        }

        [Fact]
        public void EachUnlockOfANewGameIsShownOnceAndRecorded()
        {
            HomeBaseScene scene = HomeBaseScene.Start();
            var unlocks = (UnlockController)scene.builder.shared[typeof(UnlockController)];
            List<string> pending = unlocks.GetPendingUnlocks();
            // Presses next up to 20 times, stopping once the last unlock screen shows its close
            // button.
            for (int i = 0; i < 20 && !Scene.Shows("closeButton"); i++)
            {
                scene.Run("press nextButton");
            }
            Assert.Contains("UnlockBiome/descriptionLabel: DevilsLight", HomeBaseScene.Screen());

            Scene.PressThrough(scene);

            Assert.Contains("Upgrading", pending);
            // Each pending unlock is recorded as displayed, in the same order, and none stays
            // pending.
            Assert.Equal(pending, GlobalGameData.I.avatarData.unlockOverlaysDisplayed);
            Assert.Empty(unlocks.GetPendingUnlocks());
        }

        [Fact]
        public void CompleteAllWeaponsFollowsCompleteCraftingOnceNoWeaponIsNew()
        {
            HomeBaseScene scene = Scene.Enter();
            var unlocks = (UnlockController)scene.builder.shared[typeof(UnlockController)];
            var avatar = GlobalGameData.I.avatarData;

            // CompleteAllWeapons appears only after CompleteCrafting is displayed and newWeapons
            // is empty. Either alone is not enough.
            Assert.DoesNotContain("CompleteAllWeapons", unlocks.GetFlatUnlocks());
            avatar.unlockOverlaysDisplayed.Add("CompleteCrafting");
            Assert.DoesNotContain("CompleteAllWeapons", unlocks.GetFlatUnlocks());
            avatar.equipment.newWeapons.Clear();
            Assert.Equal(new[] { "CompleteAllWeapons" }, unlocks.GetFlatUnlocks());
        }
    }
}
