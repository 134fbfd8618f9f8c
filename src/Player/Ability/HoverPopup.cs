using UnityEngine;

namespace BeastBreaker.Player.Ability
{
    /// <summary>
    /// A popup shown while something is hovered or selected.
    /// </summary>
    public class HoverPopup : MonoBehaviour
    {
        public void Summon()
        {
            gameObject.SetActive(true);
        }

        public void Dismiss()
        {
            gameObject.SetActive(false);
        }
    }
}
