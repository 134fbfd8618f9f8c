/*
 * Drives the companion select menu. On Show it builds the usable unlocked companions sorted by
 * listOrder and the currently selected ones, then passes both lists to the view. Equip and unequip
 * events from the view edit the selected list and redraw the slots and the preview. Closing
 * reports the selected companions' data through onConfirmCompanions; nothing here writes back to
 * the avatar data.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BeastBreaker.Characters;
using BeastBreaker.Data;
using BeastBreaker.Shared;
using Galnefen;
using Galnefen.Attributes;

namespace BeastBreaker.UI {
	public class CompanionSelectMenuController : MenuView {
		public Action<CompanionData[]> onConfirmCompanions;

		public CompanionSelectMenuView view;

		/// <summary>
		/// Both lists are rebuilt on each Show, and the view stores references to them, so the view
		/// sees later edits made here.
		/// </summary>
		private List<CompanionDataInstance> allCompanions = new List<CompanionDataInstance>();
		private List<CompanionDataInstance> selectedCompanions = new List<CompanionDataInstance>();

		private void OnEnable() {
			this.view.onNavigateBack += this.OnClose;
			this.view.onEquipCompanion += this.OnEquipCompanion;
			this.view.onUnequipCompanion += this.OnUnequipCompanion;
		}

		private void OnDisable() {
			this.view.onNavigateBack -= this.OnClose;
			this.view.onEquipCompanion -= this.OnEquipCompanion;
			this.view.onUnequipCompanion -= this.OnUnequipCompanion;
		}
		
		public override async Task Show() {
			CompanionData showCompanion = null;
			
			this.allCompanions.Clear();
			foreach (var companion in GlobalGameData.I.avatarData.unlockedCompanions) {
				// Only usable companions are listed, even among unlocked ones.
				if (GlobalGameData.I.avatarData.GetCompanionUsability(companion)) {
					this.allCompanions.Add(this.GetInstance(companion));
				}
			}

			this.allCompanions.Sort((a, b) => a.data.listOrder.CompareTo(b.data.listOrder));
			
			this.selectedCompanions.Clear();
			foreach (var companion in GlobalGameData.I.avatarData.selectedCompanions) {
				this.selectedCompanions.Add(this.GetInstance(companion));
				// The first selected companion becomes the preview; with none selected this stays
				// null and the view falls back to index 0.
				if (showCompanion == null) {
					showCompanion = companion;
				}
			}

			// The base Show is awaited before the view is filled.
			await base.Show();

			this.view.ShowSelectedList(this.selectedCompanions, GlobalGameData.I.avatarData.companionSlots);
			this.view.ShowCompanions(this.allCompanions, showCompanion);
		}

		private CompanionDataInstance GetInstance(CompanionData companion) {
			// isUpgraded is read when the instance is made and isn't updated later.
			return new CompanionDataInstance() {
				data = companion,
				isUpgraded = GlobalGameData.I.avatarData.upgradedCompanions.Contains(companion),
			};
		}

		public override async Task Hide() {
			await base.Hide();
		}

		private void OnClose() {
			var selectedData = new List<CompanionData>();
			foreach (var instance in this.selectedCompanions) {
				selectedData.Add(instance.data);
			}
			// Copies the data into a new array, so listeners don't get the internal list.
			this.onConfirmCompanions?.Invoke(selectedData.ToArray());
		}

		private void OnEquipCompanion(CompanionData companionData) {
			// Adds with no count check; the view makes the equip button non-interactable when
			// every slot is filled.
			this.selectedCompanions.Add(this.GetInstance(companionData));
			this.view.ShowSelectedList(this.selectedCompanions, GlobalGameData.I.avatarData.companionSlots);
			view.RefreshCompanion();
		}

		private void OnUnequipCompanion(CompanionData companionData) {
			// Removes every entry with matching data, stepping i back after each removal so the
			// entry that moves into that position is checked too.
			for (var i = 0; i < this.selectedCompanions.Count; i++) {
				if (this.selectedCompanions[i].data == companionData) {
					this.selectedCompanions.RemoveAt(i);
					i--;
				}
			}
			
			this.view.ShowSelectedList(this.selectedCompanions, GlobalGameData.I.avatarData.companionSlots);
			view.RefreshCompanion();
		}
	}
}
