using System.Threading.Tasks;
using UnityEngine;
using Galnefen;
using Galnefen.Localization;

namespace BeastBreaker.UI
{
    /// <summary>
    /// A yes/no prompt with a header and a message; hidden again once the player answers.
    /// </summary>
    public class AlertMenu : MonoBehaviour
    {
        [SerializeField] TextView header;
        [SerializeField] TextView message;
        [SerializeField] ToggleButton yesButton;
        [SerializeField] ToggleButton noButton;

        public async Task<bool> PromptConfirm(string headerText, string messageText)
        {
            header.SetString(headerText);
            message.SetString(messageText);
            gameObject.SetActive(true);
            bool confirmed = await ButtonChoice.Wait(yesButton, noButton);
            gameObject.SetActive(false);
            return confirmed;
        }
    }
}
