/*
 * Base for the expedition detail panels. It owns the swap button, forwards its confirm to onSwap,
 * and sets the button label from a three-way display state. Subclass Refresh overrides call the
 * base first, which hides the button when locked and schedules the toggle list rebuild. They then
 * fill their content and call UpdateButtonText.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Galnefen;
using Galnefen.Localization;
using System.Collections.Generic;

namespace BeastBreaker.UI.ExpeditionDetails
{
    public abstract class DetailsPanelView : MonoBehaviour
    {
        public event Action onSwap;
        protected enum DisplayText
        {
            NothingEquipped = 0,
            SomethingEquipped = 1,
            Forced = 2
        }

        [SerializeField] private string equipAnythingText = "Select";
        [SerializeField] private string swapEquipmentText = "Swap";
        [SerializeField] private string lockedEquipmentText = "Locked";

        [SerializeField] private ToggleButton swapButton;
        [SerializeField] private TextView swapButtonLabel;

        protected ToggleButtonGroup toggleButtonGroup => swapButton.group;

        /// <summary>
        /// Because the handler is attached only while enabled, a disabled panel does not raise
        /// onSwap.
        /// </summary>
        private void OnEnable()
        {
            swapButton.onConfirm += OnSwapClicked;
        }

        private void OnDisable()
        {
            swapButton.onConfirm -= OnSwapClicked;
        }

        public virtual void Refresh(bool isLocked)
        {
            // This return skips only the base work. An override that called base still runs its
            // own code afterward.
            if (!isActiveAndEnabled)
                return;

            swapButton.gameObject.SetActive(!isLocked);
            StartCoroutine(RebuildList());
        }

        protected void UpdateButtonText(DisplayText displayText)
        {
            switch (displayText)
            {
                case DisplayText.NothingEquipped:
                    swapButtonLabel.SetString(equipAnythingText);
                    break;
                case DisplayText.SomethingEquipped:
                    swapButtonLabel.SetString(swapEquipmentText);
                    break;
                case DisplayText.Forced:
                    swapButtonLabel.SetString(lockedEquipmentText);
                    break;
            }
        }

        private IEnumerator RebuildList()
        {
            // The coroutine starts before the subclass spawns its views. Waiting one frame lets
            // that spawning finish first, so the sorted list includes the new views.
            yield return null;
            toggleButtonGroup.BuildSortedToggleList();
        }

        private void OnSwapClicked()
        {
            onSwap?.Invoke();
        }
    }
}
