// Stand-in for Unity's Input System UnityEngine.InputSystem.InputAction. Stub-only: Press() makes it read as pressed for the next frame.
using System;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// An input action; pressed only while enabled.
    /// </summary>
    [Serializable]
    public class InputAction
    {
        [NonSerialized] private int pressedFrame; // frameCount + 1 of the press; 0 = never

        public bool enabled { get; private set; }

        public void Enable() => enabled = true;

        public bool WasPressedThisFrame() => enabled && pressedFrame == Time.frameCount + 1;

        /// <summary>
        /// Stub-only: pressed during the next frame (from between frames).
        /// </summary>
        public void Press() => pressedFrame = Time.frameCount + 1;
    }
}
