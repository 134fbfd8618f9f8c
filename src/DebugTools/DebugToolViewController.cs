/*
 * Builds debug buttons from hidden template children and runs at most one popup at a time. Each
 * show call first closes any earlier popup, then keeps and returns a fresh DebugPopupResult.
 * Choice buttons and the confirm button report a value through Resolve, which clears the popup
 * before handing the value on, so a handler may open the next popup itself.
 */
using System.Collections.Generic;
using Galnefen;
using Galnefen.Localization;
using UnityEngine;

namespace BeastBreaker.DebugTools
{
    /// <summary>
    /// The debug tool view: a button per tool, a choice popup and a whole-number popup.
    /// </summary>
    public class DebugToolViewController : MonoBehaviour
    {
        /// <summary>
        /// Templates are hidden in Awake; only the clones MakeButton makes from them are shown.
        /// </summary>
        [SerializeField] ToggleButton toolButton;
        [SerializeField] ToggleButton choiceButton;
        [SerializeField] TextView valueText;
        [SerializeField] ToggleButton plusButton;
        [SerializeField] ToggleButton minusButton;
        [SerializeField] ToggleButton confirmButton;

        /// <summary>
        /// The clones for the open choice popup, destroyed by ClosePopup.
        /// </summary>
        readonly List<ToggleButton> choiceButtons = new List<ToggleButton>();
        DebugPopupResult popup;
        int value;

        void Awake()
        {
            toolButton.gameObject.SetActive(false);
            choiceButton.gameObject.SetActive(false);
            ShowValueControls(false);
        }

        void OnEnable()
        {
            // Handlers are added on enable and removed on disable, so a disabled view ignores
            // these buttons and enabling it again does not add them twice.
            plusButton.onConfirm += OnPlus;
            minusButton.onConfirm += OnMinus;
            confirmButton.onConfirm += OnConfirmValue;
        }

        void OnDisable()
        {
            plusButton.onConfirm -= OnPlus;
            minusButton.onConfirm -= OnMinus;
            confirmButton.onConfirm -= OnConfirmValue;
        }

        /// <summary>
        /// Adds a button, named after the tool without spaces, that runs the tool.
        /// </summary>
        public void AddTool(DebugTool tool)
        {
            ToggleButton button = MakeButton(toolButton, tool.name);
            button.onConfirm = tool.Execute;
        }

        public DebugPopupResult ShowChoicePopup(string[] choices)
        {
            ClosePopup();
            for (int i = 0; i < choices.Length; i++)
            {
                // Copying i into a local gives each lambda its own index; the loop's i is one
                // shared variable, so capturing it would make every button report choices.Length.
                int choice = i;
                ToggleButton button = MakeButton(choiceButton, "Choice_" + choices[i]);
                button.onConfirm = () => Resolve(choice);
                choiceButtons.Add(button);
            }
            return popup = new DebugPopupResult();
        }

        /// <summary>
        /// A whole number, from 1, set with the plus and minus buttons and given on confirm.
        /// </summary>
        public DebugPopupResult ShowValuePopup()
        {
            ClosePopup();
            SetValue(1);
            ShowValueControls(true);
            return popup = new DebugPopupResult();
        }

        ToggleButton MakeButton(ToggleButton template, string label)
        {
            ToggleButton button = Instantiate(template, transform, false);
            // Spaces are stripped, so a tool named "Test Dialogue" makes an object named
            // "TestDialogue".
            button.gameObject.name = label.Replace(" ", "");
            button.gameObject.SetActive(true);
            return button;
        }

        void OnPlus() => SetValue(value + 1);

        /// <summary>
        /// Minus stops at 0, so the value can fall to 0 although the popup starts at 1; plus has no
        /// upper bound.
        /// </summary>
        void OnMinus() => SetValue(Mathf.Max(0, value - 1));

        void OnConfirmValue() => Resolve(value);

        void SetValue(int newValue)
        {
            value = newValue;
            valueText.SetString(value.ToString());
        }

        void ShowValueControls(bool show)
        {
            valueText.gameObject.SetActive(show);
            plusButton.gameObject.SetActive(show);
            minusButton.gameObject.SetActive(show);
            confirmButton.gameObject.SetActive(show);
        }

        void Resolve(int result)
        {
            // The popup is taken before ClosePopup nulls it; resolving only after closing lets a
            // handler open a new popup without it being closed at once.
            DebugPopupResult finished = popup;
            ClosePopup();
            // With no popup open, the value is dropped.
            finished?.Resolve(result);
        }

        void ClosePopup()
        {
            foreach (ToggleButton button in choiceButtons)
            {
                Destroy(button.gameObject);
            }
            choiceButtons.Clear();
            ShowValueControls(false);
            popup = null;
        }
    }
}
