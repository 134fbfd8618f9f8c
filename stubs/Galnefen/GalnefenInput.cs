// Stand-in for the Galnefen UI framework's GalnefenInput (named input actions, cancel, disable requests).
// Stub-only host API (call between frames): PressCancel() and PressAction(string actionName) make the
// cancel button / that action read as down during the next frame only; they are cleared when
// PlayerLoop.frameEnded fires after that frame. A cancel press while input is enabled first makes the focused ToggleButtonGroup drop focus.
using System.Collections.Generic;
using UnityEngine;

namespace Galnefen
{
    /// <summary>
    /// Input service: one-frame actions and cancel, disabled while any disable request is held.
    /// </summary>
    public class GalnefenInput
    {
        private static GalnefenInput instance;
        public static GalnefenInput I => instance ??= new GalnefenInput();

        private readonly HashSet<string> actions = new HashSet<string>();
        private bool cancel;
        private int disableRequests;

        public bool isDisabled => disableRequests > 0;

        public void AddDisableRequest()
        {
            disableRequests++;
        }

        public void RemoveDisableRequest()
        {
            if (disableRequests > 0)
            {
                disableRequests--;
            }
        }

        public bool IsCancelButtonDown(string layer = "Default", int player = 0, bool ignoreDisabled = false)
        {
            return cancel && (ignoreDisabled || !isDisabled);
        }

        public bool IsActionTriggered(string actionName)
        {
            return actions.Contains(actionName);
        }

        public void PressCancel()
        {
            Arm();
            cancel = true;
            if (!isDisabled)
            {
                ToggleButtonGroup.HandleCancel();
            }
        }

        public void PressAction(string actionName)
        {
            Arm();
            actions.Add(actionName);
        }

        private void Arm()
        {
            PlayerLoop.frameEnded -= OnFrameEnded;
            PlayerLoop.frameEnded += OnFrameEnded;
        }

        private void OnFrameEnded()
        {
            PlayerLoop.frameEnded -= OnFrameEnded;
            cancel = false;
            actions.Clear();
        }
    }
}
