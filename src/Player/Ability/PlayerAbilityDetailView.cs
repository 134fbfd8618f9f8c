using UnityEngine;
using BeastBreaker.Data;
using Galnefen.Localization;

namespace BeastBreaker.Player.Ability
{
    /// <summary>
    /// An ability tooltip: the ability's name and, when asked, its upgraded marker, inside a hover
    /// popup.
    /// </summary>
    public class PlayerAbilityDetailView : MonoBehaviour
    {
        public HoverPopup hoverPopup;
        [SerializeField] TextView nameLabel;
        [SerializeField] GameObject upgradedMarker;

        public void SetData(AbilityData ability, bool isUpgraded, bool showName, bool showUpgrade)
        {
            nameLabel.localizedString = showName ? ability.name : "";
            upgradedMarker.SetActive(showUpgrade && isUpgraded);
        }

        public void ClearAbility()
        {
            nameLabel.localizedString = "";
            upgradedMarker.SetActive(false);
        }
    }
}
