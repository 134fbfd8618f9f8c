/*
 * Shows the chosen companion's name and tracking ability description, or an empty-slot label when
 * no companion is set.
 */
using BeastBreaker.Data;
using Galnefen.Attributes;
using Galnefen.Localization;
using UnityEngine;

namespace BeastBreaker.UI
{
    public class SelectedCompanionView : MonoBehaviour
    {
        [SerializeField] GameObject emptySlotLabel;
        [SerializeField] GameObject infoParent;
        [SerializeField, Cached(CacheMode.Self)] TextView nameLabel;
        [SerializeField, Cached(CacheMode.Self)] TextView descriptionLabel;

        public CompanionData companionData { get; private set; }

        // ========================================================================
        public void SetCompanionData(CompanionData companion)
        {
            companionData = companion;

            infoParent.SetActive(companion != null);
            emptySlotLabel.SetActive(companion == null);

            if (companion != null)
            {
                nameLabel.localizedString = companion.displayName;
                descriptionLabel.localizedString = companionData.trackingAbilityDescription;
            }
        }
    }
}
