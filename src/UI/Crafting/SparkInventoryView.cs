/*
 * Displays one spark type's inventory entry: its name, how many sparks are owned, and mote
 * progress toward the next spark, with full and empty icons loaded asynchronously. SetSpark fills
 * every field, and ShowCount or ShowProgress then picks which of the two containers is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using Galnefen.Localization;
using TMPro;
using BeastBreaker.Data;
using BeastBreaker.AssetManagement;

namespace BeastBreaker.UI.Crafting
{
    public class SparkInventoryView : MonoBehaviour
    {
        public Image icon;
        public Image fillForeground;
        public Image fillBackground;
        public Image countBackground;
        public TextView nameField;
        public TMP_Text countField;
        public TMP_Text progressField;
        public RectTransform progressRect;
        public GameObject sparkContainer;
        public GameObject progressContainer;
        public Color bgColorDefault;
        public Color bgColorEmpty;

        public async void SetSpark(SparkData spark, int sparkCount, int moteCount)
        {
            nameField.SetString(spark.displayName);
            countField.text = sparkCount.ToString();
            progressField.text = $"{moteCount}/{spark.motesPerSpark}";
            // Worked example: 3 motes with motesPerSpark 5 gives 0.6, so the progress rect's right
            // anchor sits at 60% of its parent; Clamp01 keeps a count above the target from
            // stretching past full width.
            float progress = (float)moteCount / spark.motesPerSpark;
            progressRect.anchorMax = new Vector2(Mathf.Clamp01(progress), progressRect.anchorMax.y);
            countBackground.color = sparkCount > 0 ? bgColorDefault : bgColorEmpty;

            // The images stay hidden until their load callbacks run, so a sprite left over from an
            // earlier SetSpark call is not shown while the new one loads.
            icon.enabled = false;
            fillForeground.enabled = false;
            // The full sprite goes to both the icon and the fill foreground, while the background
            // gets the empty sprite, each enabled only inside its own callback.
            BBAssetManager.I.Load(spark.iconFull, (asset) =>
            {
                icon.sprite = asset;
                icon.enabled = true;
                fillForeground.sprite = asset;
                fillForeground.enabled = true;
            }, assetDebugName: $"full icon for spark \"{spark.name}\"");

            fillBackground.enabled = false;
            BBAssetManager.I.Load(spark.iconEmpty, (asset) =>
            {
                fillBackground.sprite = asset;
                fillBackground.enabled = true;
            }, assetDebugName: $"empty icon for spark \"{spark.name}\"");
        }

        public void ShowCount()
        {
            sparkContainer.SetActive(true);
            progressContainer.SetActive(false);
        }

        public void ShowProgress()
        {
            sparkContainer.SetActive(false);
            progressContainer.SetActive(true);
        }
    }
}
