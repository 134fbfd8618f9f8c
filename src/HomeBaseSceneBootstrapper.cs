/*
 * Sets up the home base scene once the scene transition hands over its data. OnReceivedData runs
 * its steps in a fixed order: it settles the selected expedition, grants the post-game biome,
 * generates expeditions and new quests, and autosaves. It then refreshes companion access points
 * around story phase re-evaluation, plays pending home base entry dialogue, shows the hearth, and
 * resolves pending unlocks before the tabs appear. When the transition reports that a save was
 * just loaded, expedition generation and the autosave are skipped. RefreshAccessPoints rebuilds
 * the set of enabled access points from every CompanionData asset.
 */
using UnityEngine;
using BeastBreaker.HomeBase;
using BeastBreaker.UI;
using BeastBreaker.Data;
using System.Threading.Tasks;
using BeastBreaker.Dialogue;
using System.Collections.Generic;
using System.Linq;
using BeastBreaker.Save;
using BeastBreaker;
using UnityEngine.AddressableAssets;

namespace BeastBreaker
{
    public class HomeBaseSceneBootstrapper : MonoBehaviour, ISceneDataReceiver
    {
        [Header("Home Base")]

        [SerializeField] HomeBaseMenuController homeBaseMenu;
        [Header("Unlocks")]
        [SerializeField] UnlockController unlockController;
        public BiomeData postGameCastleBiome;

        [Header("Expeditions")]

        [SerializeField] LinearTable beastLevelTable;

        public async void OnReceivedData(SceneData data)
        {
            SceneTransitioner.SceneTransitionMetadata sceneData = data.GetData<SceneTransitioner.SceneTransitionMetadata>();

            // A null transition payload counts as a normal arrival, so both steps run; only a
            // fresh save load turns them off.
            bool shouldGenerateExpeditions = sceneData == null || !sceneData.justLoadedSave;
            bool shouldAutosave = sceneData == null || !sceneData.justLoadedSave;

            if(GlobalGameData.I.selectedExpedition != null)
            {
                // Returning from a random expedition, one with no quest, records that one has been
                // completed.
                if(GlobalGameData.I.selectedExpedition.quest == null)
                {
                    GlobalGameData.I.avatarData.hasCompletedRandomExpedition = true;
                }
                
                // The selection is kept only when its quest is among the completed quests, and
                // even then it is cleared further down, after the home base entry dialogue has
                // been triggered.
                if(GlobalGameData.I.selectedExpedition.quest == null || !GlobalGameData.I.questManager.allCompletedQuests.Contains(GlobalGameData.I.selectedExpedition.quest))
                {
                    GlobalGameData.I.selectedExpedition = null;
                }
            }

            // After the game is won the castle biome is added once, and the expedition list is
            // regenerated even right after a save load, so the new biome is included.
            if(GlobalGameData.I.questManager.didWinGame && !GlobalGameData.I.avatarData.IsBiomeUnlocked(postGameCastleBiome.name))
            {
                GlobalGameData.I.avatarData.currentBiomes.Add(postGameCastleBiome);
                shouldGenerateExpeditions = true;
            }

            if (shouldGenerateExpeditions)
            {
                Debug.Log("Generating available expedition list");
                await GlobalGameData.I.avatarData.GenerateAvailableExpeditions(beastLevelTable);
            }
            else
            {
                Debug.Log("Skipping expedition generation since save was just loaded");
            }

            await GlobalGameData.I.questManager.SetupNewQuests();

            if(shouldAutosave)
            {
                await SaveSystem.I.AutosaveHomeBase();
            }
            else
            {
                Debug.Log("Skipping home base autosave since save was just loaded");
            }

            // Access points are recomputed here, again after story phases are re-evaluated, and
            // once more after entry dialogue has played.
            await RefreshAccessPoints();

            GlobalGameData.I.dialogueManager.ReevaluateStoryPhases();

            await RefreshAccessPoints();
            
            if (GlobalGameData.I.dialogueManager.HasPendingDialogues(DialogueScriptTrigger.HomebaseEnter))
            {
                // The scene is marked set up before entry dialogue is triggered; the sceneIsSetUp
                // check further down then skips marking it a second time.
                await BBToolbox.I.sceneTransitioner.MarkSceneAsSetUp(true);

                await GlobalGameData.I.dialogueManager.Trigger(DialogueScriptTrigger.HomebaseEnter);
            }

            GlobalGameData.I.selectedExpedition = null;

            await RefreshAccessPoints();

            await homeBaseMenu.ShowHearth();

            if (!BBToolbox.I.sceneTransitioner.sceneIsSetUp)
            {
                await BBToolbox.I.sceneTransitioner.MarkSceneAsSetUp(true);
            }
            
            List<string> pendingUnlocks = unlockController.GetPendingUnlocks();
            if (pendingUnlocks.Count > 0)
            {
                // Room buttons stay hidden while unlocks are resolved one at a time, in the order
                // GetPendingUnlocks returns them, and are shown again afterwards.
                homeBaseMenu.roomsMenu.rooms.HideButtons();

                if (!BBToolbox.I.sceneTransitioner.sceneIsSetUp)
                {
                    await BBToolbox.I.sceneTransitioner.MarkSceneAsSetUp(true);
                }
                
                foreach (string unlock in pendingUnlocks)
                {
                    await unlockController.ResolveUnlock(unlock);
                }

                await homeBaseMenu.roomsMenu.rooms.ShowButtons();
            }

            homeBaseMenu.ShowTabs();
        }

        async Task RefreshAccessPoints()
        {
            // Every access point is disabled first, so only companions that are currently visible
            // end up enabled.
            GlobalGameData.I.dialogueManager.DisableAllAccessPoints();

            // Loads all assets under the CompanionData key through Addressables.
            var unfilteredDataTask = Addressables.LoadAssetsAsync<CompanionData>("CompanionData", null);
            List<CompanionData> unfilteredData = await unfilteredDataTask.Task as List<CompanionData>;
            foreach (CompanionData companion in unfilteredData)
            {
                if(GlobalGameData.I.avatarData.GetCompanionVisibility(companion))
                {
                    GlobalGameData.I.dialogueManager.EnableAccessPoint(companion.id);
                }
            }
        }
    }
}
