/*
 * Scales the map so that every pin in use fits inside this view, and builds the lookup from
 * expedition to pin. Refresh has each child biome view bind its pins. It then takes the largest
 * pin position across all biome views, never less than minMapPoint, and adds padding. The smaller
 * of the width and height ratios becomes a uniform scale. pinDictionary exists only after the
 * first Refresh and is replaced on each call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BeastBreaker.Data;

namespace BeastBreaker.UI
{
	public class ExpeditionMapView : MonoBehaviour
	{
		public RectTransform map;
		public Vector2 edgePadding;
		public RectTransform minMapPoint;

		public Dictionary<ExpeditionData, MapPinView> pinDictionary { get; private set; }

		private ExpeditionMapBiomeView[] biomeViews;

		private float mapBaseWidth;
		private float mapBaseHeight;

		private void Awake()
		{
			biomeViews = GetComponentsInChildren<ExpeditionMapBiomeView>();
			var dimensions = map.sizeDelta;

			mapBaseWidth = dimensions.x;
			mapBaseHeight = dimensions.y;
		}

		public void Refresh()
		{
			var maxPosition = minMapPoint.anchoredPosition;

			var activePins = new List<MapPinView>();

			foreach (var biomeView in biomeViews)
			{
				biomeView.Refresh(out var newMaxPosition, out var pins);
				maxPosition.x = Mathf.Max(maxPosition.x, newMaxPosition.x);
				maxPosition.y = Mathf.Max(maxPosition.y, newMaxPosition.y);
				activePins.AddRange(pins);
			}

			// Padding keeps the outermost pins from sitting on the edge of the view.
			maxPosition += edgePadding;

			RectTransform rect = GetComponent<RectTransform>();
			// With a 1000 by 500 view and a padded maximum of (2000, 500), the ratios are (0.5,
			// 1.0), and the smaller one, 0.5, makes both axes fit.
			var scale = new Vector2(rect.rect.width / maxPosition.x, rect.rect.height / maxPosition.y);
			map.localScale = Vector3.one * Mathf.Min(scale.x, scale.y);

			pinDictionary = new Dictionary<ExpeditionData, MapPinView>();
			foreach (var item in activePins)
			{
				// Setting by indexer means two pins with the same expedition keep the later one
				// instead of throwing.
				pinDictionary[item.expedition] = item;
			}
		}
	}
}
