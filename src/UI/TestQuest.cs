/*
 * Debug tool that lets the player pick any quest, adds an expedition for it and opens that
 * expedition's details menu. Quests load through Addressables by label and are sorted by name, so
 * the popup index matches the list.
 */
using BeastBreaker.Data;
using BeastBreaker.DebugTools;
using System.Linq;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.UI
{
	public class TestQuest : DebugTool
	{
		public override string name => "Test Quest";
		public override bool isToggle => false;

		public TestQuest(DebugToolViewController viewController) : base(viewController)
		{
		}

		public override void Execute()
		{
			Choose();
		}

		private async void Choose()
		{
			var quests = await Addressables.LoadAssetsAsync<QuestData>("QuestData", null).Task;
			var choices = quests.OrderBy(x => x.name).ToList();

			viewController.ShowChoicePopup(choices.Select(x => x.name).ToArray()).Then(async choice =>
			{
				QuestData quest = choices[choice];
				GlobalGameData.I.questManager.AddQuestExpedition(quest);

				// The new expedition is found by matching its quest; if none matches, the selected
				// expedition becomes null.
				GlobalGameData.I.selectedExpedition  = GlobalGameData.I.avatarData.availableExpeditions.FirstOrDefault(x => x.quest == quest);
				UnityEngine.Object.FindObjectOfType<HomeBaseMenuController>().NavigateToExpeditionDetailsMenu();
			});
		}
	}
}
