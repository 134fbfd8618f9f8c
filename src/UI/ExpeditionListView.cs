/*
 * Builds the expedition list from pooled prefabs, grouping panels under biome headers and passing
 * the player's pick on through onChooseExpedition. SetExpeditions sorts the input and despawns
 * everything from both pools. It then walks the sorted list, spawning a header each time the
 * display biome changes and a panel for every expedition through AddExpedition. Each panel is
 * linked to its map pin through the map view's pinDictionary. Refresh re-renders the panels kept
 * in expeditionPanels.
 */
using BeastBreaker.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Galnefen;

namespace BeastBreaker.UI
{
	public class ExpeditionListView : MonoBehaviour
	{
		public Action<ExpeditionData> onChooseExpedition;

		[SerializeField]
		private PrefabPool expeditionPanelPool;

		[SerializeField]
		private PrefabPool biomeHeaderPool;

		[SerializeField]
		ToggleButtonGroup toggleButtonGroup;

		[SerializeField]
		private MoteDataLookup moteDataLookup;

		[SerializeField]
		private ExpeditionMapView mapView;

		private List<ExpeditionPanelView> expeditionPanels = new List<ExpeditionPanelView>();

		private void OnEnable()
		{
			// While the view is enabled, the group is registered to take focus on its first button
			// (index 0); OnDisable removes that registration.
			ToggleButtonGroup.RegisterPendingFocus(toggleButtonGroup, 0);
		}

		private void OnDisable()
		{
			ToggleButtonGroup.UnregisterPendingFocus(toggleButtonGroup);
		}

		public void AddExpedition(ExpeditionData expedition)
		{
			MapPinView mapPin = null;
			// pinDictionary is only created by ExpeditionMapView.Refresh, so that must run before
			// any panel is added; an expedition without a pin gets a null pin.
			if (mapView.pinDictionary.ContainsKey(expedition))
			{
				mapPin = mapView.pinDictionary[expedition];
			}

			var view = expeditionPanelPool.Spawn<ExpeditionPanelView>();
			// Mote types that can drop for this biome and beast, which depend on new game plus,
			// are turned into their data for the panel to show.
			var sparks = moteDataLookup.GetDroppedMoteTypes(expedition.biome, expedition.beast, GlobalGameData.I.avatarData.isNewGamePlus).Select(mote => moteDataLookup.GetMoteData(mote)).ToList();
			view.Initialize(expedition, sparks, mapPin);
			expeditionPanels.Add(view);

			// Panels come from a pool, so the handler a respawned panel still holds is removed
			// before it is added.
			view.onChooseExpedition -= OnChooseExpedition;
			view.onChooseExpedition += OnChooseExpedition;
		}

		public void SetExpeditions(IEnumerable<ExpeditionData> expeditions)
		{
			var list = new List<ExpeditionData>(expeditions);
			list.Sort(ExpeditionData.SortByBiome);

			// Clearing the list along with the pools keeps Refresh from reaching panels that went
			// back to the pool.
			expeditionPanels.Clear();
			expeditionPanelPool.DespawnAll();
			biomeHeaderPool.DespawnAll();
			BiomeData currentBiome = null;
			foreach (var expedition in list)
			{
				// A header is spawned only when the display biome differs from the last one that
				// got a header, and quest expeditions never spawn one or change currentBiome; for
				// display biomes A, A, B, where the second A is a quest, headers appear for A and
				// B.
				if (expedition.displayBiome != currentBiome && !expedition.hasQuest)
				{
					var headerView = biomeHeaderPool.Spawn<BiomeHeaderView>();
					headerView.SetBiome(expedition.displayBiome);
					currentBiome = expedition.displayBiome;
				}

				AddExpedition(expedition);
			}

			// Focus is cleared from the "Default" group after the list is rebuilt.
			ToggleButtonGroup.LoseFocusAll("Default");
		}

		public void Refresh()
		{
			foreach (var expeditionPanel in expeditionPanels)
			{
				expeditionPanel.Refresh();
			}
		}

		private void OnChooseExpedition(ExpeditionData expedition)
		{
			onChooseExpedition?.Invoke(expedition);
		}
	}
}
