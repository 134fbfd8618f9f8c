/*
 * Debug tool that sets the renown level to an entered number and sets renown experience to what
 * that level needs in the level-up table given at construction.
 */
using BeastBreaker.Data;
using BeastBreaker.DebugTools;
using UnityEngine;
using Galnefen;

namespace BeastBreaker.UI
{
	public class SetRenownLevel : DebugTool
	{
		private LinearTable levelUpTable;

		public override string name => "Set Renown Level";
		public override bool isToggle => false;

		public SetRenownLevel(DebugToolViewController viewController, LinearTable levelUpTable) : base(viewController)
		{
			this.levelUpTable = levelUpTable;
		}

		public override void Execute()
		{
			SetLevel();
		}

		private async void SetLevel()
		{
			viewController.ShowValuePopup().Then(amount =>
			{
				// Both level and experience are set so they agree; the expedition menu's renown
				// bar reads the experience value.
				int xp = LevelUpValues.CalculateXPForLevel(amount, levelUpTable);
				GlobalGameData.I.avatarData.renownLevel = amount;
				GlobalGameData.I.avatarData.renownExp = xp;

				Debug.Log($"<color=yellow>Renown Level Set To {amount}</color>");
			});

		}
	}
}
