/*
 * Shows a tooltip with a name and a description by switching its own GameObject on and filling two
 * text views, and hides it by switching the GameObject off again.
 */
using BeastBreaker.Data;
using UnityEngine;
using Galnefen.Attributes;
using Galnefen.Localization;

namespace BeastBreaker.UI.ArmorSelection
{
    public class ArmorItemTooltipView : MonoBehaviour
    {
        [SerializeField] [Cached] TextView nameText;
        [SerializeField] [Cached] TextView descriptionText;

        public void Show(string nameString, string descriptionString)
        {
            gameObject.SetActive(true);
            nameText.SetString(nameString);
            descriptionText.SetString(descriptionString);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
