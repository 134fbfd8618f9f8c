/*
 * Debug tool that shows or hides the dialogue overlay tester passed in at construction, flipping
 * its GameObject's active state on every run.
 */
using BeastBreaker.Data;
using BeastBreaker.DebugTools;
using BeastBreaker.Dialogue;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Galnefen;

namespace BeastBreaker.UI
{
	public class ToggleDialogueOverlayTester : DebugTool
	{
		private DialogueOverlayTester tester;

		public override string name => "Test Dialogue";
		public override bool isToggle => false;

		public ToggleDialogueOverlayTester(DialogueOverlayTester tester, DebugToolViewController viewController) : base(viewController)
		{
			this.tester = tester;
		}

		public override void Execute()
		{
			// activeSelf is the object's own flag, so the flip does not depend on whether its
			// parents are active.
			tester.gameObject.SetActive(!tester.gameObject.activeSelf);
		}
	}
}
