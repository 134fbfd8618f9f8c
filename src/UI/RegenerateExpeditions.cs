/*
 * Debug tool that rebuilds the player's available expeditions with the beast level table given at
 * construction, logging before and after.
 */
using BeastBreaker.Data;
using BeastBreaker.DebugTools;
using UnityEngine;

namespace BeastBreaker.UI
{
	public class RegenerateExpeditions : DebugTool
	{
		private LinearTable beastLevelTable;


		public override string name => "Regenerate Expeditions";
		public override bool isToggle => false;

		public RegenerateExpeditions(DebugToolViewController viewController, LinearTable beastLevelTable) : base(viewController)
		{
			this.beastLevelTable = beastLevelTable;
		}

		public override void Execute()
		{
			Regenerate();
		}
		/// <summary>
		/// As async void, Execute returns at once, and the second log appears only after generation
		/// has finished.
		/// </summary>
		private async void Regenerate()
		{
			Debug.Log("Regenerating...");
			await GlobalGameData.I.avatarData.GenerateAvailableExpeditions(beastLevelTable);
			Debug.Log("<color=green>Generated new expeditions!</color>");
		}
	}
}
