// Stand-in for the Galnefen UI framework's PauseMenuController (the pause menu).
// Pressing resumeButton or quitButton, or cancel, ends the pause.
using System.Threading.Tasks;
using UnityEngine;

namespace Galnefen
{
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

        private TaskCompletionSource<bool> pauseEnd;

        /// <summary>
        /// Shows the menu and completes when the player resumes or quits.
        /// </summary>
        public async Task ResolvePause(bool pauseGame)
        {
            pauseEnd = new TaskCompletionSource<bool>();
            current = this;
            gameObject.SetActive(true);
            await pauseEnd.Task;
            current = null;
            if (this != null)
            {
                gameObject.SetActive(false);
            }
        }

        private void EndPause()
        {
            pauseEnd?.TrySetResult(true);
        }

        private void OnEnable()
        {
            if (resumeButton != null)
            {
                resumeButton.onConfirm += EndPause;
            }
            if (quitButton != null)
            {
                quitButton.onConfirm += EndPause;
            }
        }

        private void OnDisable()
        {
            if (resumeButton != null)
            {
                resumeButton.onConfirm -= EndPause;
            }
            if (quitButton != null)
            {
                quitButton.onConfirm -= EndPause;
            }
        }

        private void Update()
        {
            if (current == this && GalnefenInput.I.IsCancelButtonDown())
            {
                EndPause();
            }
        }
    }
}
