/*
 * Opens the home base debug menu with a configurable key. The first press instantiates the view
 * controller and registers the tools; later presses toggle the controller's active state.
 */
using BeastBreaker.Data;
using BeastBreaker.Dialogue;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BeastBreaker.DebugTools;
using Galnefen;
using Galnefen.Attributes;

namespace BeastBreaker.UI {
	public class HomeBaseDebugTools : MonoBehaviour {
		[SerializeField]
		private DialogueOverlayTester dialogueTester = default;
		
		[SerializeField]
		private DebugToolViewController viewControllerPrefab = default;
		
		[SerializeField]
		private InputAction debugKey = default;

		[SerializeField]
		private LinearTable levelUpTable = default;
		[SerializeField]
		private LinearTable beastLevelTable = default;
		
		private DebugToolViewController viewController;

		/// <summary>
		/// Enabling the action lets WasPressedThisFrame report presses.
		/// </summary>
		private void OnEnable() => debugKey.Enable();

		private void Update() {
			if (debugKey.WasPressedThisFrame()) {
				if (viewController != null) {
					// Once created, the controller is shown or hidden rather than created again.
					viewController.gameObject.SetActive(!viewController.gameObject.activeSelf);
				} else {
					viewController = Instantiate(viewControllerPrefab);
					// Tools are added only when the controller is first created, in this order,
					// and the tables go to the tools that take them.
					viewController.AddTool(new GainSparks(viewController));
					viewController.AddTool(new PlayExpedition(viewController));
					viewController.AddTool(new RegenerateExpeditions(viewController, beastLevelTable));
					viewController.AddTool(new SetCraftingSparks(viewController));
					viewController.AddTool(new SetMusicLevel(viewController));
					viewController.AddTool(new SetRenownLevel(viewController, levelUpTable));
					viewController.AddTool(new TestQuest(viewController));
					viewController.AddTool(new ToggleDialogueOverlayTester(dialogueTester, viewController));
					viewController.AddTool(new UnlockAllEquipment(viewController));
				}
			}
		}
	}
}
