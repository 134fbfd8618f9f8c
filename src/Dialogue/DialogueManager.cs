using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.Dialogue
{
    /// <summary>
    /// Picks the dialogue scripts a trigger starts and remembers which have completed.
    /// </summary>
    public class DialogueManager
    {
        public readonly HashSet<string> completedScripts = new HashSet<string>();
        public readonly HashSet<string> enabledAccessPoints = new HashSet<string>();
        public string currentlyPlayingId { get; set; }
        public event Func<DialogueScriptMetadata[], Task> onScriptEventsTriggered;

        List<DialogueScriptMetadata> loadedScripts;

        /// <summary>
        /// Every script of the content data (label "DialogueScriptMetadata"), loaded on first use.
        /// </summary>
        public List<DialogueScriptMetadata> scripts => loadedScripts ??= Addressables
            .LoadAssetsAsync<DialogueScriptMetadata>("DialogueScriptMetadata", null).Result.ToList();

        /// <summary>
        /// The triggers of talk-point scripts: these wait on their companion's talk button.
        /// </summary>
        static readonly DialogueScriptTrigger[] talkPointTriggers =
        {
            DialogueScriptTrigger.UnlockParameter, DialogueScriptTrigger.BarkGallary,
            DialogueScriptTrigger.NoHaula, DialogueScriptTrigger.Cooldown
        };

        /// <summary>
        /// Hands the trigger's pending scripts, with the pending talk-point scripts, to every
        /// handler in turn.
        /// </summary>
        public async Task Trigger(DialogueScriptTrigger trigger)
        {
            DialogueScriptMetadata[] found = GetPendingScripts(s => s.trigger == trigger
                || (s.type == DialogueScriptType.AccessPoint && talkPointTriggers.Contains(s.trigger)));
            if (found.Length == 0)
            {
                return;
            }

            Debug.Log($"Dialogue trigger {trigger}: {string.Join(", ", found.Select(s => s.id))}");
            foreach (Func<DialogueScriptMetadata[], Task> handler in onScriptEventsTriggered?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                await handler(found);
            }
        }

        public bool HasPendingDialogues(DialogueScriptTrigger trigger)
        {
            return GetPendingScripts(s => s.trigger == trigger).Length > 0;
        }

        DialogueScriptMetadata[] GetPendingScripts(Func<DialogueScriptMetadata, bool> match)
        {
            return scripts.Where(s => match(s)
                                      && !completedScripts.Contains(s.id)
                                      && (string.IsNullOrEmpty(s.storyPhase) || GetStoryPhaseProgress(s.storyPhase) >= s.storyPhaseStep)
                                      && (s.type != DialogueScriptType.AccessPoint || enabledAccessPoints.Contains(s.character)))
                .ToArray();
        }

        public void CompleteEvent(string id)
        {
            completedScripts.Add(id);
        }

        /// <summary>
        /// The script whose conversation is the named dialogue asset (or whose id is that name).
        /// </summary>
        public DialogueScriptMetadata GetMetadata(string name)
        {
            return scripts.FirstOrDefault(s => s.dialogueData != null && s.dialogueData.name == name)
                   ?? scripts.FirstOrDefault(s => s.id == name);
        }

        public void EnableAccessPoint(string companionId)
        {
            enabledAccessPoints.Add(companionId);
        }

        public void DisableAllAccessPoints()
        {
            enabledAccessPoints.Clear();
        }

        /// <summary>
        /// A story phase's progress is the number of its scripts completed so far.
        /// </summary>
        public int GetStoryPhaseProgress(string phase)
        {
            return scripts.Count(s => s.storyPhase == phase && completedScripts.Contains(s.id));
        }

        public void ReevaluateStoryPhases()
        {
            foreach (string phase in scripts.Select(s => s.storyPhase).Where(p => !string.IsNullOrEmpty(p)).Distinct())
            {
                Debug.Log($"Story phase {phase}: {GetStoryPhaseProgress(phase)}");
            }
        }
    }
}
