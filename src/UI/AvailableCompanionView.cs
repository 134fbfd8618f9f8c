/*
 * A list entry for one companion. It shows the companion's name or a locked placeholder, marks
 * whether it is selected, and reports the companion through onCompanionChosen when its button is
 * confirmed.
 */
using System;
using BeastBreaker.Data;
using UnityEngine;
using Galnefen;
using Galnefen.Attributes;
using Galnefen.Localization;

namespace BeastBreaker.UI {
	public class AvailableCompanionView : MonoBehaviour {
		public Action<CompanionData> onCompanionChosen;

		public CompanionData companionData { get; private set; }

		[Cached(CacheMode.Manual), SerializeField]
		private TextView nameLabel = default;

		[SerializeField] private string lockedString = default;

		[SerializeField] private GameObject selectedLabel = default;

		[SerializeField] private ToggleButton button = default;

		private void OnEnable() {
			this.button.onConfirm += this.OnButtonClicked;
		}

		private void OnDisable() {
			this.button.onConfirm -= this.OnButtonClicked;
		}

		public void SetCompanionData(CompanionData companion, bool isSelected, bool isLocked) {
			this.companionData = companion;
			// A locked entry shows lockedString and its button is made non-interactable, so it
			// can't be chosen, but its companion is still stored.
			this.nameLabel.localizedString = isLocked ? this.lockedString : companion.displayName;
			this.button.interactable = !isLocked;
			this.SetIsSelected(isSelected);
		}

		public void SetIsSelected(bool isSelected) {
			this.selectedLabel.SetActive(isSelected);
		}

		private void OnButtonClicked() {
			// Null-conditional, so a click with no listener does nothing.
			this.onCompanionChosen?.Invoke(this.companionData);
		}
	}
}
