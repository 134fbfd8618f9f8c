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
	/// <summary>
	/// Home-base debug tool settings: the dialogue tester, tool view prefab, key binding and level
	/// tables.
	/// </summary>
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
	}
}
