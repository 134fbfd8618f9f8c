/*
 * Plays a conversation line by line, waiting on the next button between lines, and marks it as
 * playing on the shared dialogue manager meanwhile. Each line makes a new TaskCompletionSource
 * that OnNext completes, so the returned task ends only after the last line is passed and, when
 * fade is set, the overlay is hidden.
 */
using System.Threading.Tasks;
using Galnefen;
using Galnefen.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace BeastBreaker.Dialogue
{
    /// <summary>
    /// The dialogue overlay: shows a conversation line by line, each until the player presses next.
    /// </summary>
    public class DialogueOverlayController : MonoBehaviour
    {
        [SerializeField] Image backgroundImage;
        [SerializeField] TextView speakerText;
        [SerializeField] TextView lineText;
        [SerializeField] ToggleButton nextButton;

        TaskCompletionSource<bool> nextPressed;

        void OnEnable()
        {
            nextButton.onConfirm += OnNext;
        }

        void OnDisable()
        {
            nextButton.onConfirm -= OnNext;
        }

        void OnNext()
        {
            // TrySetResult ignores extra presses on a line already completed; with no conversation
            // running nextPressed is null and presses do nothing.
            nextPressed?.TrySetResult(true);
        }

        public async Task PlayConversation(DialogueDataObj dialogueData, Sprite background, bool fade)
        {
            DialogueManager manager = GlobalGameData.I.dialogueManager;
            // Takes the id of the script that uses this dialogue asset, or the asset's name when
            // no script matches.
            manager.currentlyPlayingId = manager.GetMetadata(dialogueData.name)?.id ?? dialogueData.name;
            if (background != null)
            {
                backgroundImage.sprite = background;
            }

            foreach (DialogueDataObj.Line line in dialogueData.lines)
            {
                speakerText.SetString(line.speaker);
                lineText.SetString(line.text);
                Debug.Log($"{line.speaker}: {line.text}");
                nextPressed = new TaskCompletionSource<bool>();
                await nextPressed.Task;
            }

            nextPressed = null;
            manager.currentlyPlayingId = null;
            if (fade)
            {
                await BBToolbox.I.sceneTransitioner.ShowLoadingOverlay();
                gameObject.SetActive(false);
                await BBToolbox.I.sceneTransitioner.HideLoadingOverlay();
            }
        }
    }
}
