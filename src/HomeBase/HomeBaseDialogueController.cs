/*
 * Routes dialogue scripts raised by the global dialogue manager in one of two ways: straight into
 * a dialogue overlay, or onto the home base characters, who play them when talked to. Start
 * subscribes to the manager's trigger event and to each character's talk event, and OnDestroy
 * removes both. Every conversation goes through PlayDialogue, which treats resolvingScripts as
 * shared state. While that list is non-null an overlay is open, and further scripts are appended
 * to it instead of opening a second overlay. Once the list drains, the overlay is destroyed and,
 * unless a fade was involved, the home base is autosaved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galnefen;
using Galnefen.Attributes;
using UnityEngine;
using System.Threading.Tasks;
using UnityAsync;
using BeastBreaker.UI;
using BeastBreaker.HomeBase;
using BeastBreaker.AssetManagement;
using BeastBreaker.Save;
using UnityEngine.AddressableAssets;
using BeastBreaker.Dialogue;

namespace BeastBreaker.HomeBase
{
    public class HomeBaseDialogueController : MonoBehaviour
    {
        [Cached, SerializeField] HomebaseCharacter[] characters;
        [SerializeField] AssetReferenceGameObject dialogueOverlay;

        /// <summary>
        /// Non-null only while PlayDialogue has an overlay open; holds the queue that overlay works
        /// through and doubles as the guard against opening another one.
        /// </summary>
        List<DialogueScriptMetadata> resolvingScripts;

        async void Start()
        {
            GlobalGameData.I.dialogueManager.onScriptEventsTriggered += OnScriptsTriggered;

            foreach(var character in characters)
            {
                character.onTalk += OnCharacterTalk;
            }
        }        

        void OnDestroy()
        {
            // The global data may already be torn down when the scene unloads, so the manager is
            // only touched when it still exists.
            if(GlobalGameData.isValid && GlobalGameData.I.dialogueManager != null)
            {
                GlobalGameData.I.dialogueManager.onScriptEventsTriggered -= OnScriptsTriggered;
            }

            foreach (HomebaseCharacter character in characters)
            {
                character.onTalk -= OnCharacterTalk;
            }
        }

        async Task OnScriptsTriggered(DialogueScriptMetadata[] scripts)
        {
            List<DialogueScriptMetadata> dialoguesToPlay = new List<DialogueScriptMetadata>();
            
            // Every talk script is cleared first, so a character holds one afterwards only if this
            // batch assigns it a new one.
            foreach(HomebaseCharacter character in characters)
            {
                character.SetTalkScript(null);
            }

            foreach(DialogueScriptMetadata script in scripts)
            {
                if(ShouldPlayDialogueImmediately(script))
                {
                    dialoguesToPlay.Add(script);
                }
                else
                {
                    // Deferred scripts go to each character whose companion id matches the
                    // script's character.
                    foreach(HomebaseCharacter character in characters)
                    {
                        if(character.companion.id == script.character)
                        {
                            character.SetTalkScript(script);
                        }
                    }
                }
            }

            // All immediate scripts from the batch are played together in one overlay.
            if(dialoguesToPlay.Count > 0)
            {
                await PlayDialogue(dialoguesToPlay.ToArray());
            }
        }

        bool ShouldPlayDialogueImmediately(DialogueScriptMetadata script)
        {
            // Only an access point script with one of these four triggers waits for the player to
            // talk; anything else plays at once. For example, an AccessPoint script with the
            // Cooldown trigger returns false, while the same type with the Fade trigger, or any
            // non-AccessPoint script, returns true.
            bool isAccessPointScript = script.type == DialogueScriptType.AccessPoint;
            bool isOtherViableScript = script.trigger == DialogueScriptTrigger.UnlockParameter
                                       || script.trigger == DialogueScriptTrigger.BarkGallary
                                       || script.trigger == DialogueScriptTrigger.NoHaula
                                       || script.trigger == DialogueScriptTrigger.Cooldown;
            return !isAccessPointScript || !isOtherViableScript;
        }

        async void OnCharacterTalk(DialogueScriptMetadata script)
        {
            await PlayDialogue(script);
        }
        
        public async Task PlayDialogue(params DialogueScriptMetadata[] scripts)
        {
            if(resolvingScripts != null)
            {
                Debug.Log($"Dialogue view is already open! Adding these scripts to the pile: {string.Join(", ", scripts.Select(x => x.id))}");
                // Except drops scripts already queued as well as duplicates within the new batch;
                // the running loop below picks up the appended entries.
                resolvingScripts.AddRange(scripts.Except(resolvingScripts));
                return;
            }

            resolvingScripts = new List<DialogueScriptMetadata>();
            resolvingScripts.AddRange(scripts);

            // A fade batch stops the music and covers the screen with the loading overlay before
            // the dialogue overlay is loaded.
            bool hasFadeTrigger = scripts.Any(s => s.trigger == DialogueScriptTrigger.Fade);
            if(hasFadeTrigger)
            {
                SoundController.I.StopAllTracks();
                await BBToolbox.I.sceneTransitioner.ShowLoadingOverlay();
                await Await.Seconds(1); //for some reason, this delay makes things work MUCH better
            }

            GameObject loadedDialogueOverlayPrefab = await BBAssetManager.I.Load<GameObject>(dialogueOverlay, BBAssetGroup.Dialogue, "dialogue overlay");
            DialogueOverlayController loadedDialogueOverlay = GameObject.Instantiate(loadedDialogueOverlayPrefab).GetComponent<DialogueOverlayController>();
            
            // Count is read on every pass, so scripts appended while an earlier conversation plays
            // are shown in this same overlay; isFinalLoop is judged against the count at that
            // moment.
            for(int i = 0; i < resolvingScripts.Count; i++)
            {
                bool isFirstLoop = i == 0;
                bool isFinalLoop = i == resolvingScripts.Count - 1;

                if(hasFadeTrigger && isFirstLoop)
                {
                    // The loading overlay is hidden without waiting, so the first conversation
                    // starts while it goes away.
                    AsyncUtils.FireAndForget(() => BBToolbox.I.sceneTransitioner.HideLoadingOverlay());
                }
                DialogueScriptMetadata script = resolvingScripts[i];
                await loadedDialogueOverlay.PlayConversation(script.dialogueData, script.background, hasFadeTrigger && isFinalLoop);
                // Each script is reported complete right after its conversation ends, before the
                // next one starts.
                GlobalGameData.I.dialogueManager.CompleteEvent(script.id);
            }

            GameObject.Destroy(loadedDialogueOverlay.gameObject);
            BBAssetManager.I.Unload(BBAssetGroup.Dialogue);

            // Cleared before any await below, so a new PlayDialogue call made during the autosave
            // opens a fresh overlay instead of appending to a finished queue.
            resolvingScripts = null;
            //PRAGMA: autosave AFTER removing script
            if(hasFadeTrigger)
            {
                return;
            }

            // Input is blocked for the duration of the autosave and released once it completes.
            GalnefenInput.I.AddDisableRequest();
            await SaveSystem.I.AutosaveHomeBase();
            GalnefenInput.I.RemoveDisableRequest();
        }
    }
}
