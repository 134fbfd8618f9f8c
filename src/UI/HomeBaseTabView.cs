/*
 * Draws a tab above its siblings while its toggle is on by raising its canvas sortingOrder by 100,
 * and lowers it again when the toggle is off. The isElevated flag makes repeated on or off calls
 * apply the change only once. For example, a sortingOrder of 5 becomes 105 and then returns to 5.
 * Enabling applies the raise if the toggle is already on, and disabling undoes it, so the order
 * returns to its base value while the tab is inactive.
 */
using UnityEngine;
using Galnefen;
using Galnefen.Attributes;

namespace BeastBreaker.UI
{
    public class HomeBaseTabView : MonoBehaviour
    {
        [Cached] public Canvas canvas;
        [Cached] public ToggleButton toggle;

        /// <summary>
        /// True while the +100 offset is applied to the canvas.
        /// </summary>
        bool isElevated;

        // ========================================================================
        void OnEnable()
        {
            toggle.onToggle += OnToggle;
            if (toggle.isOn)
            {
                OnToggle(true);
            }
        }

        void OnDisable()
        {
            toggle.onToggle -= OnToggle;
            if (toggle.isOn)
            {
                OnToggle(false);
            }
        }
        
        // ========================================================================
        void OnToggle(bool isOn)
        {
            if (isOn)
            {
                if (!isElevated)
                {
                    canvas.sortingOrder += 100;
                    isElevated = true;
                }
            }
            else
            {
                if (isElevated)
                {
                    canvas.sortingOrder -= 100;
                    isElevated = false;
                }
            }
        }
    }
}
