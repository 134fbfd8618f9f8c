/*
 * Plays a fixed conversation through the home base dialogue controller when its button is
 * confirmed.
 */
using System;
using BeastBreaker.Dialogue;
using BeastBreaker.Data;
using UnityEngine;
using Galnefen;
using Galnefen.Attributes;

namespace BeastBreaker.HomeBase {
	public class PlayConvoButton : MonoBehaviour {
		[SerializeField] private DialogueDataObj convo = default;
		[SerializeField] private HomeBaseDialogueController dialogueController = default;
		[Cached, SerializeField] private ToggleButton toggleButton = default;

		private void OnEnable() {
			this.toggleButton.onConfirm += this.OnClick;
		}

		private void OnDisable() {
			this.toggleButton.onConfirm -= this.OnClick;
		}

		private async void OnClick() {
			// Metadata is looked up by the dialogue asset's name, so renaming the asset changes
			// what is found.
			var scriptMetadata = GlobalGameData.I.dialogueManager.GetMetadata(convo.name);
			await this.dialogueController.PlayDialogue(scriptMetadata);
		}
	}
}
