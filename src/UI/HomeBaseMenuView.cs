/*
 * Converts confirms on four room buttons into four public Action fields. HomeBaseMenuController
 * subscribes to those fields to open the expedition, crafting, recycling and upgrade menus.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Galnefen.Localization;

namespace BeastBreaker.UI
{
    public class HomeBaseMenuView : MenuView
    {
        public Action onNavigateToExpeditions;
        public Action onNavigateToCrafting;
        public Action onNavigateToRecycling;
        public Action onNavigateToUpgrading;

        public RoomButtonView readMailButton;
        public RoomButtonView craftButton;
        public RoomButtonView recycleButton;
        public RoomButtonView upgradeButton;

        /// <summary>
        /// Subscribed only while enabled, so button confirms do nothing while this view is
        /// inactive.
        /// </summary>
        private void OnEnable()
        {
            // The mail button is the one that opens the expedition list.
            readMailButton.onConfirm += OnNavigateToExpeditions;
            craftButton.onConfirm += OnNavigateToCrafting;
            recycleButton.onConfirm += OnNavigateToRecycling;
            upgradeButton.onConfirm += OnNavigateToUpgrading;
        }

        private void OnDisable()
        {
            readMailButton.onConfirm -= OnNavigateToExpeditions;
            craftButton.onConfirm -= OnNavigateToCrafting;
            recycleButton.onConfirm -= OnNavigateToRecycling;
            upgradeButton.onConfirm -= OnNavigateToUpgrading;
        }

        private void OnNavigateToExpeditions()
        {
            // With no listener attached, the confirm is silently dropped.
            onNavigateToExpeditions?.Invoke();
        }

        private void OnNavigateToCrafting()
        {
            onNavigateToCrafting?.Invoke();
        }

        private void OnNavigateToRecycling()
        {
            onNavigateToRecycling?.Invoke();
        }

        private void OnNavigateToUpgrading()
        {
            onNavigateToUpgrading?.Invoke();
        }
    }
}
