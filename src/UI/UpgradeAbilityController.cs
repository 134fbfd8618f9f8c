using System.Threading.Tasks;
using UnityEngine;
using BeastBreaker.Data;
using BeastBreaker.UI.WeaponSelection;
using Galnefen;

namespace BeastBreaker.UI
{
    /// <summary>
    /// Shows the upgraded ability and asks the player to confirm the upgrade or cancel it.
    /// </summary>
    public class UpgradeAbilityController : MonoBehaviour
    {
        [SerializeField] EquipmentAbilityView abilityView;
        [SerializeField] ToggleButton confirmButton;
        [SerializeField] ToggleButton cancelButton;

        public Task<bool> TryUpgrade(AbilityData ability)
        {
            abilityView.SetAbilityData(ability, true);
            return ButtonChoice.Wait(confirmButton, cancelButton);
        }
    }
}
