/*
 * Runs the companion select screen: a slot per available slot, a tick per companion, and a
 * detailed preview of one companion with an equip button. ShowSelectedList must run before
 * ShowCompanions, because the preview reads the selected list and the slot count. Buttons raise
 * onEquipCompanion, onUnequipCompanion or onNavigateBack; the controller edits the list, then
 * calls ShowSelectedList and RefreshCompanion. Preview loads run asynchronously and check
 * currentIndex after each await, so only the latest index's sprite is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeastBreaker.AssetManagement;
using BeastBreaker.Characters;
using BeastBreaker.Data;
using BeastBreaker.Shared;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Galnefen;
using Galnefen.Attributes;
using Galnefen.Localization;

namespace BeastBreaker.UI {
	public class CompanionSelectMenuView : MonoBehaviour {
		public Action<CompanionData> onEquipCompanion;
		public Action<CompanionData> onUnequipCompanion;
		public Action onNavigateBack;
		
		public PrefabPool slotPool;
		public PrefabPool tickPool;
		public TextView rampageResetField;
		public TextView nameField;
		public TextView pronounField;
		public TextView supplyField;
		public DetailedTooltipView detailView;

		public Transform spriteParent;

		public TextView buttonLabel;
		public string equipString;
		public string unequipString;
		public string noRoomString;

		public ToggleButton equipButton;
		public ToggleButton leftButton;
		public ToggleButton rightButton;
		public ToggleButton backButton;
		public ToggleButtonGroup buttonGroup;
		
		/// <summary>
		/// Only the entry at numSlots - 1 is made active: 3 slots shows entry 2, and 0 slots shows
		/// none.
		/// </summary>
		public List<GameObject> slotCountExplanations;
		public Color selectedTick;
		public Color defaultTick;

		private int numSlots;
		private List<CompanionDataInstance> selectedCompanions;
		private List<CompanionDataInstance> allCompanions;
		private List<Image> ticks;
		
		private CharacterSpriteCollection currentSprite;
		/// <summary>
		/// Index of the latest preview request, checked after each await in ShowCompanion; -1
		/// before any request.
		/// </summary>
		private int currentIndex = -1;
		/// <summary>
		/// Index the buttons act on; ShowCompanion sets it together with currentIndex.
		/// </summary>
		private int onIndex;

		private void OnEnable() {
			this.equipButton.onConfirm += this.OnToggleCompanion;
			this.leftButton.onConfirm += this.OnNavigateLeft;
			this.rightButton.onConfirm += this.OnNavigateRight;
			this.backButton.onConfirm += this.OnNavigateBack;
			
			// Asks the group to focus its first button.
			ToggleButtonGroup.RegisterPendingFocus(this.buttonGroup, 0);
		}

		private void OnDisable() {
			this.equipButton.onConfirm -= this.OnToggleCompanion;
			this.leftButton.onConfirm -= this.OnNavigateLeft;
			this.rightButton.onConfirm -= this.OnNavigateRight;
			this.backButton.onConfirm -= this.OnNavigateBack;
			
			ToggleButtonGroup.UnregisterPendingFocus(this.buttonGroup);
		}

		private void Update() {
			if (GalnefenInput.I.IsCancelButtonDown()) {
				// Cancel goes back only when no toggle button has focus.
				if (!ToggleButtonGroup.IsAnythingFocused()) {
					this.OnNavigateBack();
				}
			}
			
		}

		public void ShowSelectedList(List<CompanionDataInstance> selectedCompanions, int numSlots) {
			this.selectedCompanions = selectedCompanions;
			this.numSlots = numSlots;

			var numFilled = 0;
			
			this.slotPool.DespawnAll();
			// Spawns exactly numSlots slots; a slot past the end of the list gets null and draws
			// empty, and selected companions beyond numSlots aren't drawn.
			for (var i = 0; i < numSlots; i++) {
				var companion = i < selectedCompanions.Count ? selectedCompanions[i] : null;
				numFilled += companion == null ? 0 : 1;
				
				var slot = this.slotPool.Spawn<CompanionSlotView>();
				slot.ShowCompanion(companion);
				slot.onClick = companionData => this.OnClickSlot(companionData);
			}

			for (var i = 0; i < this.slotCountExplanations.Count; i++) {
				this.slotCountExplanations[i].SetActive(i == (numSlots - 1));
			}

			// Takes the count of filled slots, then moves this field to the end of its parent's
			// children after the slots are spawned.
			this.rampageResetField.SetArguments(numFilled);
			this.rampageResetField.transform.SetAsLastSibling();
		}

		public void ShowCompanions(List<CompanionDataInstance> allCompanions, CompanionData showCompanion) {
			this.allCompanions = allCompanions;

			var index = 0;
			
			// One tick per companion, in the same order as allCompanions, so tick i matches
			// companion i.
			this.ticks = new List<Image>();
			this.tickPool.DespawnAll();
			for (var i = 0; i < allCompanions.Count; i++) {
				this.ticks.Add(this.tickPool.Spawn<Image>());
				// If showCompanion is null or not found, the index stays 0; if several match, the
				// last one wins.
				if (allCompanions[i].data == showCompanion) {
					index = i;
				}
			}
			
			this.ShowCompanion(index);
		}

		public void RefreshCompanion() {
			this.ShowCompanion(this.onIndex);
		}

		/// <summary>
		/// Clears the old preview and fills the text right away, then loads the prefab and preloads
		/// both expressions before showing the sprite and setting the button.
		/// </summary>
		private async void ShowCompanion(int index) {
			this.currentIndex = index;
			
			if (this.currentSprite != null) {
				Destroy(this.currentSprite.gameObject);
			}

			this.currentSprite = null;
			this.onIndex = index;

			for (var i = 0; i < this.allCompanions.Count; i++) {
				this.ticks[i].color = i == this.onIndex ? this.selectedTick : this.defaultTick;
			}

			var companion = this.allCompanions[index];
			// Read before the loads, so the expression and label reflect the selection at call
			// time.
			var isSelected = this.IsCompanionEquipped(companion.data);
			
			this.nameField.SetString(companion.data.displayName);
			this.pronounField.SetArguments(companion.data.displayPronouns);
			this.supplyField.SetArguments(companion.data.displaySupplies);
			this.detailView.Show(companion.GetTooltipDetail(false, true));

			var spriteCollectionPrefab =
				await BBAssetManager.I.Load<GameObject>(companion.data.spritesPrefab, BBAssetGroup.Living,
					"sprite prefab for companion \"" + companion.data.name + "\"");

			var spriteObject = Instantiate(spriteCollectionPrefab, this.spriteParent, false);

			var sprite = spriteObject.GetComponent<CharacterSpriteCollection>();
			sprite.assetGroup = BBAssetGroup.Living;

			// After each await, a request superseded by another index destroys its own instance and
			// stops; requests for the same index both finish.
			if (this.currentIndex != index) {
				Destroy(sprite.gameObject);
				return;
			}

			await sprite.Preload(companion.data.equippedExpression);

			if (this.currentIndex != index) {
				Destroy(sprite.gameObject);
				return;
			}

			await sprite.Preload(companion.data.unequippedExpression);
			
			if (this.currentIndex != index) {
				Destroy(sprite.gameObject);
				return;
			}
			sprite.SetExpression(isSelected ? companion.data.equippedExpression : companion.data.unequippedExpression);

			if (isSelected) {
				this.buttonLabel.SetString(this.unequipString);
				this.equipButton.interactable = true;
			} else if (this.selectedCompanions.Count < this.numSlots) {
				this.buttonLabel.SetString(this.equipString);
				this.equipButton.interactable = true;
			} else {
				this.buttonLabel.SetString(this.noRoomString);
				this.equipButton.interactable = false;
			}

			// An earlier request for the same index may have finished first; its sprite goes, so
			// previews never stack.
			if (this.currentSprite != null) {
				Destroy(this.currentSprite.gameObject);
			}
			this.currentSprite = sprite;
		}

		private void OnToggleCompanion() {
			// Acts on onIndex, the companion currently shown.
			var data = this.allCompanions[this.onIndex];

			if (IsCompanionEquipped(data.data)) {
				this.onUnequipCompanion?.Invoke(data.data);
				return;
			}

			this.onEquipCompanion?.Invoke(data.data);
		}

		private void OnNavigateLeft() {
			// The neighbouring index is passed through VoHelp.Wrap with bounds 0 and the companion
			// count.
			this.ShowCompanion(VoHelp.Wrap(this.onIndex - 1, 0, this.allCompanions.Count));
		}
		
		private void OnNavigateRight() {
			this.ShowCompanion(VoHelp.Wrap(this.onIndex + 1, 0, this.allCompanions.Count));
		}

		private void OnNavigateBack() {
			this.onNavigateBack?.Invoke();
		}

		private void OnClickSlot(CompanionData companionData) {
			// Shows the first matching companion; if the slot's companion isn't in the list,
			// nothing happens.
			for (var i = 0; i < this.allCompanions.Count; i++) {
				if (this.allCompanions[i].data == companionData) {
					this.ShowCompanion(i);
					if (PlatformState.isUsingGamepad) {
						// With a gamepad, focus moves to the equip button so the shown companion
						// can be toggled right away.
						this.buttonGroup.Focus(this.equipButton);
					}
					return;
				}
			}
		}

		private bool IsCompanionEquipped(CompanionData companionData) {
			return this.selectedCompanions.Any(c => c.data == companionData);
		}
	}
}
