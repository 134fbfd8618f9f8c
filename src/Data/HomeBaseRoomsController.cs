/*
 * Moves the home base between four room views, then plays the room's entry dialogue and shows its
 * buttons. The only state is currentView, and currentRoom is derived from it. NavigateToLocation
 * hides the old view's buttons, starts its Hide, swaps currentView, raises onNavigateToRoom and
 * awaits the new view's Show. When the target is already the current room it skips all of that and
 * only runs the dialogue and buttons step. ShowButtons uses that path with the current room.
 */
using System.Threading.Tasks;
using BeastBreaker.Dialogue;
using UnityEngine;
using Galnefen;

namespace BeastBreaker.Data
{
    public class HomeBaseRoomsController : MonoBehaviour
    {
        public HomeBaseRoomView currentView { get; private set; }

        public HomeBaseRoomView hearthView;
        public HomeBaseRoomView kitchenView;
        public HomeBaseRoomView workshopView;
        public HomeBaseRoomView cellarView;

        /// <summary>
        /// With no view yet, the room reads as None, so the first navigation to any room counts as
        /// a change.
        /// </summary>
        public HomeBaseRoom currentRoom => currentView != null ? currentView.room : HomeBaseRoom.None;

        public event System.Action<HomeBaseRoom> onNavigateToRoom;

        public async Task NavigateToLocation(HomeBaseRoom toRoom, bool triggerDialogue = true)
        {
            if (currentRoom != toRoom)
            {
                // The difference is never zero here because the rooms differ, so the result is 1
                // or -1. For example, numeric values 3 and 1 give 3 - 1 = 2 and a direction of 1,
                // and going from 1 to 3 gives -1. The same value is passed to the old view's Hide
                // and the new view's Show.
                int moveDir = (int)Mathf.Sign((int)currentRoom - (int)toRoom);
                if (currentView != null)
                {
                    // Buttons are closed and the group unregistered from focus before the old room
                    // starts hiding.
                    currentView.HideButtons();
                    AsyncUtils.FireAndForget(() => currentView.Hide(moveDir));
                }
                switch (toRoom)
                {
                    case HomeBaseRoom.Hearth:
                        currentView = hearthView;
                        break;
                    case HomeBaseRoom.Kitchen:
                        currentView = kitchenView;
                        break;
                    case HomeBaseRoom.Workshop:
                        currentView = workshopView;
                        break;
                    case HomeBaseRoom.Cellar:
                        currentView = cellarView;
                        break;
                    default:
                        currentView = null;
                        break;
                }
                // Listeners run after currentView has been swapped, so currentRoom already reports
                // the new room, but before the new view has finished showing.
                onNavigateToRoom?.Invoke(toRoom);
                await currentView.Show(moveDir);
            }

            // This step and the buttons below run even when the room did not change.
            if (triggerDialogue)
            {
                await TriggerEnterRoomDialogue();
            }
            // Buttons appear only after the entry dialogue has finished.
            await currentView.ShowButtons();
        }

        public async Task TriggerEnterRoomDialogue()
        {
            // Each of the four rooms fires its own entry trigger. None or any other value plays
            // nothing.
            switch (currentRoom)
            {
                case HomeBaseRoom.Hearth:
                    await GlobalGameData.I.dialogueManager?.Trigger(DialogueScriptTrigger.Hearth_EnterRoom);
                    break;
                case HomeBaseRoom.Kitchen:
                    await GlobalGameData.I.dialogueManager?.Trigger(DialogueScriptTrigger.Kitchen_EnterRoom);
                    break;
                case HomeBaseRoom.Workshop:
                    await GlobalGameData.I.dialogueManager?.Trigger(DialogueScriptTrigger.Workshop_EnterRoom);
                    break;
                case HomeBaseRoom.Cellar:
                    await GlobalGameData.I.dialogueManager?.Trigger(
                        DialogueScriptTrigger.Cellar_EnterRoom_IntroductionToSparks);
                    break;
            }
        }

        public async Task ShowButtons()
        {
            // Passing the current room skips the transition block, so this only replays the entry
            // dialogue and then shows the buttons.
            await NavigateToLocation(currentRoom, true);
        }

        public void HideButtons()
        {
            if (currentView != null)
            {
                currentView.HideButtons();
            }
        }
    }
}
