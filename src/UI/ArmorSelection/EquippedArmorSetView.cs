using UnityEngine;
using BeastBreaker.Shared;
using Galnefen.Localization;

namespace BeastBreaker.UI.ArmorSelection
{
    /// <summary>
    /// The equipped armor set: its name (upgraded or not) and description.
    /// </summary>
    public class EquippedArmorSetView : MonoBehaviour
    {
        [SerializeField] TextView nameLabel;
        [SerializeField] TextView descriptionLabel;

        public void Show(ArmorSetDataInstance armorSet)
        {
            nameLabel.localizedString = armorSet.data.GetDisplayName(armorSet.isUpgraded);
            descriptionLabel.localizedString = armorSet.data.description;
        }
    }
}
