/*
 * Matches the map pins inside one biome area to the player's available expeditions and reports
 * which pins are in use and how far they reach. Pins are collected once in Awake, including
 * inactive ones, and their array index is compared with each expedition's pinIndex.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BeastBreaker.Data;

namespace BeastBreaker.UI
{
	public class ExpeditionMapBiomeView : MonoBehaviour
	{
		[SerializeField]
		private BiomeData biome;

		private MapPinView[] pins;

		private void Awake()
		{
			pins = GetComponentsInChildren<MapPinView>(true);
		}

		public void Refresh(out Vector2 maxPosition, out List<MapPinView> activePins)
		{
			maxPosition = Vector2.zero;
			activePins = new List<MapPinView>();
			for (int i = 0; i < pins.Length; i++)
			{
				var pin = pins[i];

				// Quest pins are matched by their object name against the quest's name; other pins
				// are matched by this view's biome and their index in the pins array. A pin with
				// no match is given null.
				if (pin.isQuest)
				{
					var expedition = GlobalGameData.I.avatarData.availableExpeditions.FirstOrDefault(x => x.hasQuest && x.quest.name == pin.name);

					pin.SetExpedition(expedition);
				}
				else
				{
					var expedition = GlobalGameData.I.avatarData.availableExpeditions.FirstOrDefault(x => x.biome == biome && x.pinIndex == i);

					pin.SetExpedition(expedition);
				}

				// maxPosition is the per-axis maximum over used pins, starting at zero; pins at
				// (100, 40) and (60, 90) give (100, 90).
				if (pin.expedition != null)
				{
					maxPosition.x = Mathf.Max(maxPosition.x, pin.rect.anchoredPosition.x);
					maxPosition.y = Mathf.Max(maxPosition.y, pin.rect.anchoredPosition.y);
					activePins.Add(pin);
				}
			}
		}
	}
}
