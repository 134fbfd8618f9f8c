/*
 * Shows the spark selected on the recycling screen with its icon and owned count, and hides both
 * when no spark is selected.
 */
using BeastBreaker.AssetManagement;
using BeastBreaker.Data;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace BeastBreaker.UI.Recycling
{
    public class SelectedSparkView : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private GameObject countTextParent;
        [SerializeField] private TMP_Text countText;

        public void Refresh(SparkData sparkData, int count)
        {
            countTextParent.SetActive(sparkData != null);
            icon.enabled = sparkData != null;

            if (sparkData != null)
            {
                // The icon loads asynchronously while the count text is set at once, so the count
                // can appear before the new sprite.
                BBAssetManager.I.Load<Sprite>(
                    sparkData.iconFull, 
                    (asset) => icon.sprite = asset, 
                    assetGroup: BBAssetGroup.GlobalMenu, assetDebugName: $"{sparkData.name} spark icon");

                countText.text = count.ToString();
            }
        }
    }
}
