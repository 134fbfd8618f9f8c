using BeastBreaker.AssetManagement;
using BeastBreaker.Characters;
using BeastBreaker.Data;
using BeastBreaker.Shared;
using UnityEngine;
using Galnefen.Attributes;

namespace BeastBreaker.UI {
	/// <summary>
	/// Shows a departing companion's sprite; passing null hides the view.
	/// </summary>
	public class CompanionDepartView : MonoBehaviour {
		private CharacterSpriteCollection currentSprite;
		
		public async void ShowCompanion(CompanionDataInstance companion) {
			// The previous sprite is destroyed first so repeated calls do not stack sprites.
			if (this.currentSprite != null) {
				Destroy(this.currentSprite.gameObject);
			}

			if (companion == null) {
				this.gameObject.SetActive(false);
				return;
			}
			
			this.gameObject.SetActive(true);

			// If ShowCompanion is called again during this load, both loads finish and
			// instantiate; the sprite tracked by then is destroyed before this one is tracked.
			var spriteCollectionPrefab =
				await BBAssetManager.I.Load<GameObject>(companion.data.spritesPrefab, BBAssetGroup.Living,
					"sprite prefab for companion \"" + companion.data.name + "\"");

			var spriteObject = Instantiate(spriteCollectionPrefab, this.transform, false);

			if (this.currentSprite != null) {
				Destroy(this.currentSprite.gameObject);
			}
			this.currentSprite = spriteObject.GetComponent<CharacterSpriteCollection>();
			this.currentSprite.assetGroup = BBAssetGroup.Living;
			this.currentSprite.SetExpression(companion.data.departExpression);
		}


	}
}
