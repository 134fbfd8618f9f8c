using System;
using BeastBreaker.AssetManagement;
using BeastBreaker.Characters;
using BeastBreaker.Data;
using BeastBreaker.Shared;
using UnityEngine;
using UnityEngine.UI;
using Galnefen;

namespace BeastBreaker.UI {
	/// <summary>
	/// One companion slot; background color shows empty, standard or upgraded state.
	/// </summary>
	public class CompanionSlotView : MonoBehaviour {
		public Action<CompanionData> onClick;
		
		public Image background;
		public Transform characterParent;
		public ToggleButton button;

		public Color emptyColor;
		public Color standardColor;
		public Color upgradedColor;

		private CharacterSpriteCollection currentSprite;
		
		public async void ShowCompanion(CompanionDataInstance companion) {
			if (this.currentSprite != null) {
				Destroy(this.currentSprite.gameObject);
			}

			// Empty slots use emptyColor, otherwise upgraded companions get upgradedColor over
			// standardColor.
			var color = companion == null ? this.emptyColor : companion.isUpgraded ? this.upgradedColor : this.standardColor;
			this.background.color = color;

			// The click handler is cleared first, so a stale companion cannot be chosen while the
			// slot is empty or its new sprite loads.
			this.button.onConfirm = null;
			if (companion == null) {
				return;
			}
			
			var spriteCollectionPrefab =
				await BBAssetManager.I.Load<GameObject>(companion.data.spritesPrefab, BBAssetGroup.Living,
					"sprite prefab for companion \"" + companion.data.name + "\"");

			var spriteObject = Instantiate(spriteCollectionPrefab, this.characterParent, false);

			// A call made during the load may have shown its sprite first; it goes, so sprites
			// never stack.
			if (this.currentSprite != null) {
				Destroy(this.currentSprite.gameObject);
			}
			this.currentSprite = spriteObject.GetComponent<CharacterSpriteCollection>();
			this.currentSprite.assetGroup = BBAssetGroup.Living;
			// The expression is set instantly so a respawned slot does not animate into the pose.
			this.currentSprite.SetExpression(companion.data.equippedExpression, instant: true, setHoldTime: true);

			// The handler is set only after the sprite loads, so a slot cannot be clicked to its
			// companion before then.
			this.button.onConfirm = () => { this.onClick?.Invoke(companion.data); };
		}


	}
}
