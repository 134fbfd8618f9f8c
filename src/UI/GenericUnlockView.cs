using System.Threading.Tasks;
using UnityEngine;
using Galnefen;
using Galnefen.Localization;

namespace BeastBreaker.UI
{
    /// <summary>
    /// An unlock overlay: its title, and its description formatted with the unlock's data, until
    /// the player closes it.
    /// </summary>
    public class GenericUnlockView : MonoBehaviour
    {
        [SerializeField] string title;
        [SerializeField] string descriptionFormat = "{0}";
        [SerializeField] TextView titleLabel;
        [SerializeField] TextView descriptionLabel;
        [SerializeField] ToggleButton closeButton;

        /// <summary>
        /// data is the text after the unlock id's first underscore, e.g. "Forest" or "2", or "".
        /// </summary>
        public async Task Resolve(string data)
        {
            titleLabel.SetString(title);
            descriptionLabel.SetString(descriptionFormat, data);
            await ButtonChoice.Wait(closeButton);
        }
    }
}
