/*
 * Open/close view around an optional toggle button. Confirming the button raises onConfirm, which
 * is read at click time, so it can be assigned or changed after the view is enabled. The button
 * handler is set on enable and cleared on disable.
 */
using System;
using Galnefen;
using Galnefen.Attributes;

namespace BeastBreaker.UI
{
    public class RoomButtonView : OpenCloseView
    {
        public Action onConfirm;

        [Cached] public Galnefen.ToggleButton toggleButton;

        // ========================================================================
        protected override void OnEnable()
        {
            base.OnEnable();

            // The button may be missing, in which case the view only opens and closes.
            if (toggleButton != null)
            {
                toggleButton.onConfirm = () => onConfirm?.Invoke();
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (toggleButton != null)
            {
                toggleButton.onConfirm = null;
            }
        }
    }
}
