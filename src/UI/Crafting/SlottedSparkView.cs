/*
 * Shows one spark in a slot, or an empty slot, with a locked state that hides the icon and shows a
 * lock object; clicks raise onClicked with the held spark.
 */
using BeastBreaker.AssetManagement;
using BeastBreaker.Data;
using System;
using UnityEngine;
using Galnefen;

namespace BeastBreaker.UI.Crafting
{
    public class SlottedSparkView : MonoBehaviour
    {
        [SerializeField]
        private UnityEngine.UI.Image icon;
        [SerializeField]
        private ToggleButton button;
        [SerializeField]
        private GameObject locked;

        private SparkData spark;
        private bool isLocked;

        public ToggleButton toggleButton => button;

        public event Action<SparkData> onClicked;

        private void OnEnable()
        {
            button.onConfirm += OnClicked;
        }

        private void OnDisable()
        {
            button.onConfirm -= OnClicked;
        }

        /// <summary>
        /// Refresh and SetIsLocked share one rule, where the button is interactable only with a
        /// spark set and the slot unlocked, so they give the same result in either order.
        /// </summary>
        public void Refresh(SparkData sparkData)
        {
            spark = sparkData;
            icon.enabled = sparkData != null;
            if (sparkData != null)
            {
                // The full icon loads from the HomeBase group and is applied when the load
                // completes.
                BBAssetManager.I.Load<UnityEngine.Sprite>(sparkData.iconFull, asset =>
                {
                    icon.sprite = asset;
                }, BBAssetGroup.HomeBase, $"{sparkData.name} spark icon");
            }
            button.interactable = sparkData != null && !isLocked;
        }

        public void SetIsLocked(bool locked)
        {
            isLocked = locked;
            button.interactable = spark != null && !locked;
            this.locked.SetActive(locked);
            icon.gameObject.SetActive(!locked);
        }

        private void OnClicked()
        {
            onClicked?.Invoke(spark);
        }
    }
}
