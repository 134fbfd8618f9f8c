/*
 * Runs the expedition selection menu. On Show it hooks up the list and back button, updates the
 * castle overlay and renown bar, and refreshes the map before filling the list. It then plays the
 * clue and renown unlocks, each only if it has not been shown before. Hide removes the handlers
 * Show adds, so a matched Show and Hide leave no extra subscriptions. Choices and back navigation
 * go out through onChooseExpedition and onNavigateBack, and Update also goes back on cancel when
 * nothing in the "Default" group is focused.
 */
using BeastBreaker.Data;
using BeastBreaker.Data.Equipment;
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Galnefen;

namespace BeastBreaker.UI
{
	public class ExpeditionMenuView : MenuView
	{
		/// <summary>
		/// Keys the unlock controller uses to check and record whether each unlock has been shown.
		/// </summary>
		private const string ClueUnlockString = "Clues";
		private const string RenownUnlockString = "Renown";

		public Action<ExpeditionData> onChooseExpedition;
		public Action onNavigateBack;

		[SerializeField]
		private ExpeditionListView expeditionList;

		[SerializeField]
		private ExpeditionMapView expeditionMap;

		[SerializeField]
		private ToggleButton backButton;

		[SerializeField]
		private LevelUpBarView renownBar;

		[SerializeField]
		private LinearTable ngpRenownBarTable;

		[SerializeField]
		private GameObject castleOverlay;

		[SerializeField]
		private UnlockController unlockController;

		public override async Task Show()
		{
			await base.Show();
			expeditionList.onChooseExpedition += OnChooseExpedition;
			backButton.onConfirm += OnNavigateBack;

			// The overlay shows if the castle biome is unlocked, if any available expedition in
			// the DevilsLight display biome has enough renown, or if the game has been won.
			castleOverlay.SetActive(GlobalGameData.I.avatarData.IsBiomeUnlocked("Castle") || 
								GlobalGameData.I.avatarData.availableExpeditions.Any(
									e => e.displayBiome.biome == Biome.DevilsLight && e.HasEnoughRenown(GlobalGameData.I.avatarData)) || 
								 GlobalGameData.I.questManager.didWinGame);

			if (GlobalGameData.I.avatarData.isNewGamePlus)
			{
				renownBar.linearTable = ngpRenownBarTable;
			}
			renownBar.SetValue(GlobalGameData.I.avatarData.renownExp, -1);

			// The map must be refreshed before SetExpeditions, because the panels look up their
			// pins in the map's pinDictionary.
			expeditionMap.Refresh();
			var expeditions = GlobalGameData.I.avatarData.availableExpeditions.Where(x => x.CanBeSeenInExpeditionList()).ToList();
			expeditionList.SetExpeditions(expeditions);

			expeditionList.Refresh();

			// The unlocks are awaited in turn, so the renown unlock starts only after the clue
			// unlock has resolved.
			if (expeditions.Any(e => e.UsesClues()) && unlockController.HasShownUnlock(ClueUnlockString) == false)
			{
				await unlockController.ResolveUnlock(ClueUnlockString);
			}

			if (GlobalGameData.I.avatarData.hasCompletedRandomExpedition && unlockController.HasShownUnlock(RenownUnlockString) == false)
			{
				await unlockController.ResolveUnlock(RenownUnlockString);
			}
		}

		public override async Task Hide()
		{
			await base.Hide();
			expeditionList.onChooseExpedition -= OnChooseExpedition;
			backButton.onConfirm -= OnNavigateBack;
		}

		private void Update()
		{
			// Cancel leads back only while no button in the "Default" group holds focus.
			if (ToggleButtonGroup.IsAnythingFocused("Default") == false &&
				GalnefenInput.I.IsCancelButtonDown("Default", 0, false))
			{
				OnNavigateBack();
			}
		}

		private void OnChooseExpedition(ExpeditionData expedition)
		{
			onChooseExpedition?.Invoke(expedition);
		}

		private void OnNavigateBack()
		{
			onNavigateBack?.Invoke();
		}
	}
}
