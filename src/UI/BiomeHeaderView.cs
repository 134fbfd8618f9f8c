/*
 * Writes the given biome's display name into the header text.
 */
using BeastBreaker.Data;
using UnityEngine;
using Galnefen.Attributes;
using Galnefen.Localization;

namespace BeastBreaker.UI {
	public class BiomeHeaderView : MonoBehaviour {
		[Cached, SerializeField]
		private TextView text = default;
		
		public void SetBiome(BiomeData biome) {
			this.text.SetString(biome.displayName);
		}
	}
}
