/*
 * One slot in the spark inventory. It shows a spark's icon, its spark count and either its name or
 * its mote progress, and raises onClicked with that spark when its button is confirmed. A null
 * spark turns the slot into an empty, non-clickable entry.
 */
using System;
using BeastBreaker.AssetManagement;
using BeastBreaker.Data;
using UnityEngine;
using Galnefen;
using Galnefen.Attributes;
using Galnefen.Localization;
using TMPro;
using UnityEngine.UI;

namespace BeastBreaker.UI
{
    public class SparkInventoryView : MonoBehaviour
    {
        [SerializeField] Image icon;
        [SerializeField] Image countFill;
        [SerializeField] TMP_Text countText;
        [SerializeField, Cached(CacheMode.Self)] TextView text;
        /// <summary>
        /// Format text that receives the current motes and motes per spark as its two arguments.
        /// </summary>
        [SerializeField] string moteCountString;
        [SerializeField] ToggleButton button;

        public event Action<SparkData> onClicked;

        public SparkData spark { get; private set; }
        
        // ========================================================================
        void OnEnable()
        {
            button.onConfirm += OnClicked;
        }
        
        void OnDisable()
        {
            button.onConfirm -= OnClicked;
        }
        
        // ========================================================================
        public void Refresh(SparkData sparkData, AvatarSparkData.SparkAmounts amounts, bool showMoteCount)
        {
            spark = sparkData;

            if (sparkData != null)
            {
                // The icon loads asynchronously and is assigned in the callback when ready, while
                // icon.enabled is set at once below.
                BBAssetManager.I.Load<Sprite>(sparkData.iconFull, asset => icon.sprite = asset, BBAssetGroup.Scene, $"{sparkData.name} spark icon for spark inventory");
            }
            
            icon.enabled = sparkData != null;
            button.interactable = sparkData != null;

            // An empty slot returns here, so the count text, fill and label keep whatever they
            // showed before.
            if (sparkData == null)
                return;

            countFill.enabled = showMoteCount;
            countText.text = amounts.sparks.ToString();

            if (showMoteCount)
            {
                text.SetString(moteCountString, amounts.motes, sparkData.motesPerSpark);
                // The cast keeps the division from truncating. For example, 3 motes with 4 per
                // spark gives a fill of 0.75 instead of 0.
                countFill.fillAmount = (float) amounts.motes / sparkData.motesPerSpark;
            }
            else
            {
                text.localizedString = sparkData.displayName;
            }
        }
        
        void OnClicked()
        {
            // Passes the spark from the last Refresh, which is null for an empty slot, whose
            // button is not interactable.
            onClicked?.Invoke(spark);
        }
    }
}
