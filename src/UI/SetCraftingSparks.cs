/*
 * Debug tool that sets the most sparks allowed in crafting to 1, 2 or 3, chosen from a popup.
 */
using System.Linq;
using Galnefen;
using UnityEngine;
using BeastBreaker.DebugTools;

namespace BeastBreaker.UI
{
	public class SetCraftingSparks : DebugTool
	{
		public override string name => "Set Max Crafting Sparks";
		public override bool isToggle => false;

		public SetCraftingSparks(DebugToolViewController viewController) : base(viewController)
		{
		}

		public override void Execute()
		{
			var options = new int[] { 1, 2, 3 };
			viewController.ShowChoicePopup(options.Select(x => x.ToString()).ToArray()).Then(async choice =>
			{
				// The popup returns a zero-based index, so picking "2" returns 1 and sets 2; this
				// holds only while options are 1, 2, 3 in that order.
				GlobalGameData.I.avatarData.maxSparksForCrafting = choice + 1;
				Debug.Log($"<color=yellow>Set Max Crafting Sparks To {GlobalGameData.I.avatarData.maxSparksForCrafting} sparks</color>");
			});
		}
	}
}
