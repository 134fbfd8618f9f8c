/*
 * One recipe entry in the upgrade list, showing the equipment through a weapon or armor view and a
 * row of spark cost icons, full where the player owns enough of that spark and empty otherwise.
 * ShowUpgrade stores the recipe and builds the icons; confirming the button reports the recipe
 * through onClick when the button is usable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BeastBreaker.Data;
using BeastBreaker.Data.Equipment;
using Galnefen;
using BeastBreaker.UI.WeaponSelection;
using BeastBreaker.Shared;
using BeastBreaker.AssetManagement;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.UI.Crafting
{
    public class UpgradeView : MonoBehaviour
    {
        /// <summary>
        /// Groups the icon slots used by one spark type with the number of that spark the player
        /// owns.
        /// </summary>
        class SparkCost
        {
            public List<Image> icons = new List<Image>();
            public int canAffordAmount;
        }

        public Recipe recipe { get; private set; }
        public Equipment equipment => recipe.equipment;

        public System.Action<Recipe> onClick;
        public List<Image> sparkIcons;
        public WeaponView weaponView;
        public ArmorView armorView;
        public ToggleButton button;

        void OnEnable()
        {
            button.onConfirm += OnClick;
        }

        void OnDisable()
        {
            button.onConfirm -= OnClick;
        }

        public async void ShowUpgrade(Recipe recipe, AvatarSparkData sparkData)
        {
            // A recipe not yet fully loaded is logged and not shown, since its null sparks list
            // would throw in the loop below.
            if (recipe.equipment == null || recipe.sparks == null)
            {
                Debug.LogError("Trying to show recipe before it is fully loaded!", this);
                return;
            }

            this.recipe = recipe;
            // All slots are hidden first; slots past the recipe's spark count stay hidden, and
            // used ones reappear in the load callback.
            foreach (var icon in sparkIcons)
            {
                icon.gameObject.SetActive(false);
            }

            int sparkIndex = 0;
            var sparkCosts = new Dictionary<SparkData, SparkCost>();
            foreach (var spark in recipe.sparks)
            {
                if (!sparkCosts.ContainsKey(spark))
                {
                    sparkCosts[spark] = new SparkCost();
                }
                // Slots are taken in recipe order, so the recipe needs no more sparks than
                // sparkIcons has entries.
                sparkCosts[spark].icons.Add(sparkIcons[sparkIndex]);
                sparkCosts[spark].canAffordAmount = sparkData.GetSparkCount(spark);
                sparkIndex++;
            }
            foreach (var kvp in sparkCosts)
            {
                var cost = kvp.Value;
                for (int i = 0; i < cost.icons.Count; i++)
                {
                    // Icon i is full when the owned count exceeds i; a spark needed three times
                    // with two owned gives full, full, empty.
                    LoadSparkIconEnabled(kvp.Key, cost.icons[i], cost.canAffordAmount > i);
                }
            }
            if (equipment is ArmorSetData)
            {
                weaponView.gameObject.SetActive(false);
                armorView.gameObject.SetActive(true);
                // Armor is shown as a fresh instance with isUpgraded false.
                var armorInstance = new ArmorSetDataInstance();
                armorInstance.data = equipment as ArmorSetData;
                armorInstance.isUpgraded = false;
                armorView.Show(armorInstance, false);
            }
            else if (equipment is Weapon)
            {
                weaponView.gameObject.SetActive(true);
                // armorView is null-checked here, so a weapon entry still shows without one
                // assigned.
                if (armorView != null)
                {
                    armorView.gameObject.SetActive(false);
                }
                weaponView.Show(equipment as Weapon, false, false);
            }
            else
            {
                Debug.LogError($"Unknown equipment type for '{equipment}'", this);
            }
        }

        void OnClick()
        {
            // Confirms are ignored while the button is not usable.
            if (!button.isUsable)
            {
                return;
            }
            onClick?.Invoke(recipe);
        }

        /// <summary>
        /// Picks the full or empty sprite by affordability; the slot becomes active only when its
        /// sprite has loaded.
        /// </summary>
        void LoadSparkIconEnabled(SparkData spark, Image image, bool canAfford)
        {
            AssetReferenceSprite iconRef = canAfford ? spark.iconFull : spark.iconEmpty;
            BBAssetManager.I.Load(iconRef, (asset) =>
            {
                image.sprite = asset;
                image.enabled = true;
                image.gameObject.SetActive(true);
            }, assetDebugName: $"icon for spark \"{spark.name}\"");
        }
    }
}
