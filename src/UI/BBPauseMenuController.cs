using UnityEngine;
using Galnefen;

namespace BeastBreaker.UI
{
    /// <summary>
    /// The game's part of the pause menu, on the same object as Galnefen.PauseMenuController.
    /// </summary>
    public class BBPauseMenuController : MonoBehaviour
    {
        [SerializeField] ToggleButton abandonButton;

        public void ToggleAbandonButton(bool show)
        {
            abandonButton.gameObject.SetActive(show);
        }
    }
}
