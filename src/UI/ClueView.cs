/*
 * Shows one clue slot of an expedition, hiding the image for clues not yet found.
 */
using BeastBreaker.AssetManagement;
using BeastBreaker.Data;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;
using Galnefen.Attributes;

namespace BeastBreaker.UI {
	public class ClueView : MonoBehaviour {
		[SerializeField, Cached]
		private Image image = default;
		
		public async void SetClue(ExpeditionData expedition, int clueIndex) {
			if (clueIndex >= expedition.cluesFound) {
				this.image.enabled = false;
				return;
			}

			// The index is clamped to the last icon: clue 4 with 3 icons uses icons[2].
			var clueIconReference = expedition.quest.clues.icons[Mathf.Min(clueIndex, expedition.quest.clues.icons.Length - 1)];

			this.image.enabled = true;
			// The image is enabled before the load finishes, so it keeps its previous sprite until
			// then.
			this.image.sprite = await BBAssetManager.I.Load<Sprite>(clueIconReference, BBAssetGroup.UI, "clue icon");
		}
	}
}
