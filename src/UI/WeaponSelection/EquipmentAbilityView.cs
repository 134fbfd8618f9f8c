using UnityEngine;
using UnityEngine.EventSystems;
using BeastBreaker.Data;
using BeastBreaker.Player.Ability;
using Galnefen.Localization;

namespace BeastBreaker.UI.WeaponSelection
{
    /// <summary>
    /// One ability of a weapon (empty for null); hovering it shows the ability's detail popup.
    /// </summary>
    public class EquipmentAbilityView : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] TextView nameLabel;
        [SerializeField] GameObject upgradedMarker;
        [SerializeField] PlayerAbilityDetailView detail;

        AbilityData ability;
        bool isUpgraded;

        public void SetAbilityData(AbilityData ability, bool isUpgraded = false)
        {
            this.ability = ability;
            this.isUpgraded = isUpgraded;
            nameLabel.localizedString = ability != null ? ability.name : "";
            upgradedMarker.SetActive(ability != null && isUpgraded);
        }

        /// <summary>
        /// Also called with null event data for keyboard selection.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (ability == null)
                return;
            detail.SetData(ability, isUpgraded, true, true);
            detail.hoverPopup.Summon();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            detail.hoverPopup.Dismiss();
            detail.ClearAbility();
        }
    }
}
