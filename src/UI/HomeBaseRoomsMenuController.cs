/*
 * Connects the home base room menu view to the room controller. Room tab clicks start navigation
 * to that room, and the menu button or the "UI/Menu" input action raises onOpenPauseMenu. Room
 * buttons are shown once the view finishes opening and hidden when it starts closing. The view's
 * callbacks are set in OnEnable and removed in OnDisable, so no handlers stay attached while this
 * component is disabled.
 */
using System;
using System.Threading.Tasks;
using Galnefen;
using BeastBreaker.Data;

namespace BeastBreaker.UI
{
    public class HomeBaseRoomsMenuController : MenuView
    {
        public Action onOpenPauseMenu;
        
        public HomeBaseRoomsMenuView view;
        public HomeBaseRoomsController rooms;
        
        // ========================================================================
        void OnEnable()
        {
            // The tab callback cannot await, so navigation is started as a task that is not
            // awaited.
            view.onClickRoomTab = room => AsyncUtils.FireAndForget(() => rooms.NavigateToLocation(room));
            view.onClickMenu = ShowPauseMenu;

            // These use += and -= so other subscribers to the view's open and close events are
            // kept.
            view.onOpen += OnOpen;
            view.onClose += OnClose;
        }

        void OnDisable()
        {
            view.onClickRoomTab = null;
            view.onClickMenu = null;

            view.onOpen -= OnOpen;
            view.onClose -= OnClose;
        }
        
        // ========================================================================
        void Update()
        {
            // Checked every frame while the component is enabled. The menu opens only when the
            // action fires and input is not disabled.
            if (GalnefenInput.I.IsActionTriggered("UI/Menu") && !GalnefenInput.I.isDisabled)
            {
                ShowPauseMenu();
            }
        }

        // ========================================================================
        public override async Task Show()
        {
            await view.Open();
        }

        public override async Task Hide()
        {
            await view.Close();
        }

        // ========================================================================
        void ShowPauseMenu()
        {
            onOpenPauseMenu?.Invoke();
        }
        
        /// <summary>
        /// Runs from the view's open-finish callback, so buttons appear only after the open has
        /// completed.
        /// </summary>
        async void OnOpen()
        {
            await rooms.ShowButtons();
        }
        
        /// <summary>
        /// Runs when closing starts, so the buttons disappear before the close animation.
        /// </summary>
        async void OnClose()
        {
            rooms.HideButtons();
        }
    }
}
