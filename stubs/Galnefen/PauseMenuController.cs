// Stand-in for the Galnefen UI framework's PauseMenuController (the pause menu and its resume/quit choice).
// Pressing resumeButton or quitButton, or cancel (resume), ends the pause with that choice.
using System.Threading.Tasks;
using UnityEngine;

namespace Galnefen
{
    public enum UnpauseType
    {
        Resume,
        Quit
    }

    /// <summary>
    /// How a pause ended.
    /// </summary>
    public struct UnpauseResult
    {
        public UnpauseType type;
    }

    /// <summary>
    /// Shows the pause menu until the player resumes or quits.
    /// </summary>
    public class PauseMenuController : MonoBehaviour
    {
        private static PauseMenuController current;

        public static bool isActive => current != null;

        public bool warnOnQuit;
        public ToggleButton resumeButton;
        public ToggleButton quitButton;

        private TaskCompletionSource<UnpauseResult> choice;

        /// <summary>
        /// Shows the menu and completes with the player's choice.
        /// </summary>
        public async Task<UnpauseResult> ResolvePause(bool pauseGame)
        {
            choice = new TaskCompletionSource<UnpauseResult>();
            current = this;
            gameObject.SetActive(true);
            UnpauseResult result = await choice.Task;
            current = null;
            if (this != null)
            {
                gameObject.SetActive(false);
            }
            return result;
        }

        private void Choose(UnpauseType type)
        {
            choice?.TrySetResult(new UnpauseResult { type = type });
        }

        private void OnEnable()
        {
            if (resumeButton != null)
            {
                resumeButton.onConfirm += OnResume;
            }
            if (quitButton != null)
            {
                quitButton.onConfirm += OnQuit;
            }
        }

        private void OnDisable()
        {
            if (resumeButton != null)
            {
                resumeButton.onConfirm -= OnResume;
            }
            if (quitButton != null)
            {
                quitButton.onConfirm -= OnQuit;
            }
        }

        private void Update()
        {
            if (current == this && GalnefenInput.I.IsCancelButtonDown())
            {
                Choose(UnpauseType.Resume);
            }
        }

        private void OnResume() => Choose(UnpauseType.Resume);
        private void OnQuit() => Choose(UnpauseType.Quit);
    }
}
