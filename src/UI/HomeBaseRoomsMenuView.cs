/*
 * Open/close view for the home base tab bar. Its four room buttons and the menu button report
 * through the public callbacks, with each room button bound to a fixed HomeBaseRoom value. Button
 * handlers are set on enable and cleared on disable, after the base view's own handling. The
 * button group gets focus when opening finishes and loses it when closing starts, and the
 * controller is notified in the same order.
 */
using BeastBreaker.Data;
using System;
using Galnefen;

namespace BeastBreaker.UI
{
    public class HomeBaseRoomsMenuView : OpenCloseView
    {
        public Action<HomeBaseRoom> onClickRoomTab;
        public Action onClickMenu;
        public Action onOpen;
        public Action onClose;

        public ToggleButton menuButton;
        public ToggleButton hearthButton;
        public ToggleButton kitchenButton;
        public ToggleButton workshopButton;
        public ToggleButton cellarButton;
        public ToggleButtonGroup buttonGroup;

        // ========================================================================
        protected override void OnEnable()
        {
            base.OnEnable();

            // Plain assignment replaces any onConfirm handler already on these buttons, and
            // OnDisable clears them again.
            hearthButton.onConfirm = () => OnClickTab(HomeBaseRoom.Hearth);
            kitchenButton.onConfirm = () => OnClickTab(HomeBaseRoom.Kitchen);
            workshopButton.onConfirm = () => OnClickTab(HomeBaseRoom.Workshop);
            cellarButton.onConfirm = () => OnClickTab(HomeBaseRoom.Cellar);

            // The callback is read at click time, so it can be assigned after this runs.
            menuButton.onConfirm = () => onClickMenu?.Invoke();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            hearthButton.onConfirm = null;
            kitchenButton.onConfirm = null;
            workshopButton.onConfirm = null;
            cellarButton.onConfirm = null;

            menuButton.onConfirm = null;
        }
        
        // ========================================================================
        void OnClickTab(HomeBaseRoom tab)
        {
            onClickRoomTab?.Invoke(tab);
        }

        // ========================================================================
        public override void OnOpenFinish()
        {
            // Focus goes to the group before onOpen fires, so listeners see a focused tab bar.
            buttonGroup.Focus(null);
            onOpen?.Invoke();
        }

        public override void OnCloseStart()
        {
            buttonGroup.LoseFocus();
            onClose?.Invoke();
        }
    }
}
