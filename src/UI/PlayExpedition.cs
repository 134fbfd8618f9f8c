/*
 * Debug tool that builds an expedition from the player's picks and opens its details menu. Execute
 * starts a blank expedition. ChooseBiome and then ChooseBeastSpecies each load every asset with
 * their label through Addressables, sort them by name and show a choice popup. Each pick fills one
 * field, and the beast pick makes the expedition the selected one and navigates to its details.
 */
using BeastBreaker.Data;
using BeastBreaker.DebugTools;
using System.Linq;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.UI
{
	public class PlayExpedition : DebugTool
	{
		private ExpeditionData expeditionData;

		public override string name => "Play Expedition";
		public override bool isToggle => false;

		public PlayExpedition(DebugToolViewController viewController) : base(viewController)
		{
		}

		public override void Execute()
		{
			expeditionData = new ExpeditionData()
			{
				locationName = string.Empty,
				description = string.Empty
			};

			ChooseBiome();
		}

		private async void ChooseBiome()
		{
			var biomes = await Addressables.LoadAssetsAsync<BiomeData>("BiomeData", null).Task;
			// The popup gets names in the same sorted order, so the index it returns picks the
			// same item from choices.
			var choices = biomes.OrderBy(x => x.name).ToList();

			viewController.ShowChoicePopup(choices.Select(x => x.name).ToArray()).Then(async choice =>
			{
				expeditionData.biome = choices[choice];
				ChooseBeastSpecies();
			});
		}

		private async void ChooseBeastSpecies()
		{
			var identities = await Addressables.LoadAssetsAsync<BeastIdentity>("BeastIdentity", null).Task;
			var identity = identities.OrderBy(x => x.name).ToList();

			viewController.ShowChoicePopup(identity.Select(x => x.name).ToArray()).Then(choice =>
			{
				var result = identity[choice];
				// The beast is built at the player's current renown level.
				expeditionData.beast = new BeastData(result, GlobalGameData.I.avatarData.renownLevel);

				GlobalGameData.I.selectedExpedition = expeditionData;

				UnityEngine.Object.FindObjectOfType<HomeBaseMenuController>().NavigateToExpeditionDetailsMenu();
			});
		}
	}
}
