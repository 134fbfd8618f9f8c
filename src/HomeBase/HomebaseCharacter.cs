/*
 * Shows a companion in the home base with a talk button that plays a dialogue script once. The
 * character's alpha and button interactivity follow the avatar data's visibility for this
 * companion, while the button's active state follows whether a script is set. After a talk's
 * onTalk handlers finish, the script is dropped and any later SetTalkScript call is ignored for
 * the rest of this component's life.
 */
using System;
using BeastBreaker.Dialogue;
using BeastBreaker.Data;
using UnityEngine;
using UnityEngine.UI;
using Galnefen;
using Galnefen.Attributes;

namespace BeastBreaker.HomeBase {
	public class HomebaseCharacter : MonoBehaviour {
		[SerializeField, Cached] private CanvasGroup canvasGroup = default;
		[Cached, SerializeField] private ToggleButton talkButton = default;
		[SerializeField] private UnityEngine.AddressableAssets.AssetReferenceGameObject dialogueOverlay = default;
		[SerializeField] private CompanionData companionData = default;

		public CompanionData companion => this.companionData;
		
		/// <summary>
		/// OnTalkConfirm awaits these handlers, and the talk counts as done only once they
		/// complete.
		/// </summary>
		public AsyncCallback<DialogueScriptMetadata> onTalk = new AsyncCallback<DialogueScriptMetadata>();
		public DialogueScriptMetadata talkScript { get; private set; }
		/// <summary>
		/// Set only after onTalk completes and never reset here, so from then on SetTalkScript
		/// keeps no new script.
		/// </summary>
		private bool hasTalked;

		private void OnEnable() {
			talkButton.onConfirm += this.OnTalkConfirm;

			this.EvaluateVisibility();
		}

		private void OnDisable() {
			talkButton.onConfirm -= this.OnTalkConfirm;
		}

		public void SetTalkScript(DialogueScriptMetadata scriptMetadata) {
			if (this.hasTalked) {
				// don't take the new script
				return;
			}
			
			this.talkScript = scriptMetadata;
			this.EvaluateVisibility();
		}

		public void EvaluateVisibility() {
			var ownershipVisibility = GlobalGameData.I.avatarData.GetCompanionVisibility(this.companionData);

			this.canvasGroup.alpha = ownershipVisibility ? 1 : 0;
			// The button's active state is set separately below, so it can be active but
			// non-interactable when the companion isn't visible.
			this.talkButton.interactable = ownershipVisibility;
			
			// hide if we have no script to trigger
			this.talkButton.gameObject.SetActive(this.talkScript != null);
		}

		private async void OnTalkConfirm() {
			if (this.talkScript == null) {
				return;
			}

			await this.onTalk.Invoke(this.talkScript);

			// These lines run only after the awaited handlers finish; if the await throws, the
			// script stays set.
			this.hasTalked = true;
			this.talkScript = null;
			this.EvaluateVisibility();
		}
	}
}
