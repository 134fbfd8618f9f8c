/*
 * Drives one home-base room's open and close animation and the buttons inside it. Show and Hide
 * pass a direction to the animator's "Direction" parameter around Open and Close. ShowButtons
 * opens every child RoomButtonView, attaches each to the shared toggle group and registers that
 * group for pending focus. HideButtons closes the same children, drops focus and unregisters the
 * group.
 */
using System.Threading.Tasks;
using UnityAsync;
using UnityEngine;
using UnityEngine.UI;
using Galnefen;
using BeastBreaker.UI;

namespace BeastBreaker.Data
{
    public class HomeBaseRoomView : OpenCloseView
    {
        /// <summary>
        /// Hashed once so each Show and Hide call reuses the integer id instead of looking up the
        /// name.
        /// </summary>
        static readonly int DirectionHash = Animator.StringToHash("Direction");
        public HomeBaseRoom room;
        public ToggleButtonGroup buttonGroup;

        [SerializeField] private int buttonGroupPriority = 0;

        public async Task Show(int fromDirection)
        {
            // Not awaited, so Open is called in this same frame and the direction value reaches
            // the animator one frame later.
            FixAnimDelay(fromDirection);
            await Open();
        }

        private async void FixAnimDelay(int fromDirection)
        {
            await AsyncUtils.WaitOneFrame();
            animator.SetInteger(DirectionHash, fromDirection);
        }

        public async Task Hide(int toDirection)
        {
            // The direction is written before Close is awaited, so the animator already holds it
            // when closing begins.
            animator.SetInteger(DirectionHash, toDirection);
            await Close();
        }

        public async Task ShowButtons()
        {
            // Passing true includes inactive children, so buttons on disabled objects are also
            // opened and joined to the group.
            foreach (RoomButtonView button in GetComponentsInChildren<RoomButtonView>(true))
            {
                button.Open();
                if (button.toggleButton != null)
                {
                    button.toggleButton.group = buttonGroup;
                }
            }
            foreach (RoomParticlesView view in GetComponentsInChildren<RoomParticlesView>(true))
            {
                view.Show();
            }

            await Await.NextUpdate();
            buttonGroup.BuildGridMap(false);
            // An empty room registers nothing, so it cannot take focus.
            if (buttonGroup.anyOptionsAvailable)
            {
                Debug.Log(name + ": register");
                ToggleButtonGroup.RegisterPendingFocus(buttonGroup, buttonGroupPriority);
            }
            else
            {
                Debug.Log(name + ": not registering! There's no buttons.");
            }
        }

        public void HideButtons()
        {
            foreach (RoomButtonView button in GetComponentsInChildren<RoomButtonView>(true))
            {
                button.Close();
            }
            foreach (RoomParticlesView view in GetComponentsInChildren<RoomParticlesView>(true))
            {
                view.Hide();
            }

            Debug.Log(name + ": unregister");
            // Focus is dropped before the group leaves the pending-focus list.
            buttonGroup.LoseFocus(true);
            ToggleButtonGroup.UnregisterPendingFocus(buttonGroup);
        }
    }
}
