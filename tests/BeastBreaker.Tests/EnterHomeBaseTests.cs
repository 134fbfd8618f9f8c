/*
 * One test enters the home base with no save present and checks the result. The current room is
 * the Hearth, with its buttons shown. The random expeditions are the DevilsLight and Earth biomes,
 * plus at least one quest expedition. The save file is written with the renown level, and enter
 * dialogue is still pending.
 */
using System.IO;
using System.Linq;
using BeastBreaker.Save;
using HomeBaseHost;
using Xunit;

namespace BeastBreaker.Tests
{
    public class EnterHomeBaseTests
    {
        [Fact]
        public void EnteringShowsTheHearthWithGeneratedExpeditionsAndWritesTheSave()
        {
            // The old save is deleted so that the file read below must be written by this entry.
            if (File.Exists(SaveSystem.I.savePath))
            {
                File.Delete(SaveSystem.I.savePath);
            }

            HomeBaseScene scene = Scene.Enter();

            Assert.Equal(HomeBaseRoom.Hearth, scene.rooms.currentRoom);
            Assert.True(Scene.Shows("hearthView/readMailButton"));
            Assert.True(Scene.Shows("view/kitchenButton"));
            var expeditions = GlobalGameData.I.avatarData.availableExpeditions;
            // The names are sorted before comparing, so the order in which expeditions are
            // generated does not matter.
            Assert.Equal(new[] { "DevilsLight", "Earth" }, expeditions.Where(e => !e.hasQuest).Select(e => e.biome.name).OrderBy(n => n));
            Assert.Contains(expeditions, e => e.hasQuest);
            Assert.Contains("\"renownLevel\"", File.ReadAllText(SaveSystem.I.savePath));
            // One entry plays one round of enter dialogue; the next step waits for the next entry.
            Assert.True(GlobalGameData.I.dialogueManager.HasPendingDialogues(Dialogue.DialogueScriptTrigger.HomebaseEnter));
        }
    }
}
