/*
 * Displays one companion as an icon with a tooltip and an upgrade frame, filled in from a
 * companion data instance each time Refresh is called.
 */
using BeastBreaker.AssetManagement;
using BeastBreaker.Shared;
using UnityEngine;
using UnityEngine.UI;
using Galnefen.Attributes;

namespace BeastBreaker.UI.ExpeditionDetails
{
    public class CompanionDetailsView : TooltipIcon
    {
        [SerializeField, Cached] private Image icon;
        [SerializeField, Cached] GameObject upgradeFrame;

        private CompanionDataInstance companion;

        public void Refresh(CompanionDataInstance companion)
        {
            this.companion = companion;

            tooltipDetail = companion.GetTooltipDetail();

            upgradeFrame.SetActive(companion.isUpgraded);

            // The icon stays hidden until the asset manager's asynchronous load delivers the
            // sprite, and then the callback shows it.
            icon.enabled = false;
            BBAssetManager.I.Load<Sprite>(companion.data.icon, (asset) =>
            {
                icon.sprite = asset;
                icon.enabled = true;
            }, assetGroup: BBAssetGroup.Overworld, $"icon for companion \"{companion.data.name}\"");
        }
    }
}
