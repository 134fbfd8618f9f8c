/*
 * Runs the recycling screen, where the player turns dust into sparks and sparks back into dust.
 * Clicking a spark in the inventory selects it and moves focus to the create and destroy buttons.
 * Each button changes the spark count and the dust total in the global avatar data, redraws every
 * view through RefreshViews, and fires a dialogue trigger.
 */
using System;
using BeastBreaker.Data;
using BeastBreaker.Dialogue;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Threading.Tasks;
using Galnefen;

namespace BeastBreaker.UI.Recycling
{
    public class RecyclingMenuController : MenuView
    {
        public event Action onNavigateBack;

        [SerializeField] private InventoryView inventoryView;
        [SerializeField] private DustView dustView;
        [SerializeField] private SelectedSparkView selectedSparkView;
        [SerializeField] private Button backButton;
        [SerializeField] private RecycleButtonView createButton;
        [SerializeField] private RecycleButtonView destroyButton;
        [SerializeField] private ToggleButtonGroup sparksGroup;
        [SerializeField] private ToggleButtonGroup buttonsGroup;

        /// <summary>
        /// Stays null until a spark is clicked, and is kept across Show calls because nothing here
        /// resets it.
        /// </summary>
        private SparkData selectedSpark;

        private void Awake()
        {
            // The back button listener is added once in Awake, while the other handlers are added
            // on every Show and removed in Hide.
            backButton.onClick.AddListener(OnBackClicked);
        }

        public override async Task Show()
        {
            await base.Show();

            inventoryView.onSparkClicked += OnInventorySparkClicked;
            createButton.onClicked += OnCreateClicked;
            destroyButton.onClicked += OnDestroyClicked;

            RefreshViews();
            StartCoroutine(DelayedFocus());
        }

        public override async Task Hide()
        {
            await base.Hide();

            inventoryView.onSparkClicked -= OnInventorySparkClicked;
            createButton.onClicked -= OnCreateClicked;
            destroyButton.onClicked -= OnDestroyClicked;
        }

        private void Update()
        {
            // Cancel navigates back whenever this component is enabled, whatever has focus.
            if (GalnefenInput.I.IsCancelButtonDown())
                OnBackClicked();
        }

        private IEnumerator DelayedFocus()
        {
            // Focus waits one frame after the views refresh. The spark list is preferred, and the
            // buttons are the fallback when the list has no options.
            yield return null;
            if (sparksGroup.anyOptionsAvailable)
                sparksGroup.Focus();
            else if (buttonsGroup.anyOptionsAvailable)
                buttonsGroup.Focus();
        }

        private void RefreshViews()
        {
            inventoryView.Refresh();
            int sparkCount = GlobalGameData.I.avatarData.sparkData.GetSparkCount(selectedSpark);
            int dustCount = GlobalGameData.I.avatarData.dust;
            dustView.Refresh(dustCount);
            selectedSparkView.Refresh(selectedSpark, sparkCount);
            createButton.Refresh(selectedSpark, sparkCount, dustCount);
            destroyButton.Refresh(selectedSpark, sparkCount, dustCount);
        }

        private void OnInventorySparkClicked(SparkData sparkData)
        {
            selectedSpark = sparkData;
            RefreshViews();
            sparksGroup.LoseFocus(true);
            buttonsGroup.Focus();
        }

        private void OnCreateClicked()
        {
            GlobalGameData.I.avatarData.sparkData.ModifySparkCount(selectedSpark, 1);
            // Creating costs the spark's dustToCreate. For example, with 50 dust and a cost of 20,
            // one spark is added and dust drops to 30.
            GlobalGameData.I.avatarData.dust -= selectedSpark.dustToCreate;
            RefreshViews();
            AsyncUtils.FireAndForget(() => GlobalGameData.I.dialogueManager.Trigger(DialogueScriptTrigger.RecycleCreateSpark));
        }

        private void OnDestroyClicked()
        {
            GlobalGameData.I.avatarData.sparkData.ModifySparkCount(selectedSpark, -1);
            // Destroying refunds dustOnDestroy, a value separate from the creation cost.
            GlobalGameData.I.avatarData.dust += selectedSpark.dustOnDestroy;
            RefreshViews();
            AsyncUtils.FireAndForget(() => GlobalGameData.I.dialogueManager.Trigger(DialogueScriptTrigger.RecycleDestroySpark));
        }

        private void OnBackClicked()
        {
            onNavigateBack?.Invoke();
        }
    }
}
