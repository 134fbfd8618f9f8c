/*
 * Shows one crafting recipe row: the spark icons it costs, an icon for the equipment's type and,
 * for weapons, one icon per slot, and it forwards clicks as onClick with the recipe. Icons load
 * asynchronously, spark icons through loader callbacks and equipment and slot icons through
 * awaited slotLookup calls, so the row fills in after ShowRecipe returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using BeastBreaker.AssetManagement;
using BeastBreaker.Data;
using BeastBreaker.Data.Equipment;
using BeastBreaker.Shared;
using Galnefen;
using Galnefen.Localization;

namespace BeastBreaker.UI.Crafting
{
    public class RecipeView : MonoBehaviour
    {
        public Action<Recipe> onClick;

        public List<Image> sparkIcons;
        public Image equipmentIcon;
        public List<Image> slotIcons;
        public ToggleButton button;

        public WeaponSlotLookup slotLookup;

        public Recipe recipe { get; private set; }
        /// <summary>
        /// Reads through recipe, so it can only be used after ShowRecipe has set it.
        /// </summary>
        public Equipment equipment => recipe.equipment;

        private void OnEnable()
        {
            button.onConfirm += OnClick;
        }

        private void OnDisable()
        {
            button.onConfirm -= OnClick;
        }

        public async void ShowRecipe(Recipe recipe, AvatarSparkData sparkData)
        {
            if (recipe.equipment == null || recipe.sparks == null)
            {
                Debug.LogError("Trying to show recipe before it is fully loaded!", this);
            }
            this.recipe = recipe;

            if (recipe.sparks.Count != sparkIcons.Count)
            {
                Debug.LogError($"Mismatch in number of sparks ({recipe.sparks.Count}) vs number of spark icons ({sparkIcons.Count}) in {equipment.GetDisplayName()} recipe", this);
            }

            // Only as many spark icons are set as both lists allow, and a count mismatch is logged
            // above. Each icon shows the full art when at least one of that spark is held and the
            // empty art otherwise, and it is enabled only once its sprite loads.
            for (var i = 0; i < sparkIcons.Count && i < recipe.sparks.Count; i++)
            {
                var spark = recipe.sparks[i];
                var sparkIcon = sparkIcons[i];
                var sparkAssetRef = sparkData.GetSparkCount(spark) > 0 ? spark.iconFull : spark.iconEmpty;
                BBAssetManager.I.Load<UnityEngine.Sprite>(sparkAssetRef, asset =>
                {
                    sparkIcon.sprite = asset;
                    sparkIcon.enabled = true;
                }, BBAssetGroup.Common, $"icon for spark \"{spark.name}\"");
            }

            // All slot icons are hidden first and then weapons re-show one per slot, so with three
            // icons and a two-slot weapon the third stays hidden.
            foreach (var i in slotIcons)
            {
                i.gameObject.SetActive(false);
            }

            if (equipment is ArmorSetData armor)
            {
                equipmentIcon.sprite = await slotLookup.GetArmorIcon();
            }
            else if (equipment is Weapon weapon)
            {
                var slots = weapon.GetAllSlots().ToList();
                equipmentIcon.sprite = await slotLookup.GetIcon(weapon.weaponType);
                for (var i = 0; i < slotIcons.Count && i < slots.Count; i++)
                {
                    slotIcons[i].gameObject.SetActive(true);
                    slotIcons[i].sprite = await slotLookup.GetIcon(weapon.weaponType, slots[i]);
                }
            }
            else
            {
                Debug.LogError($"Unknown equipment type for '{equipment}'", this);
            }
        }

        private void OnClick()
        {
            // Clicks on an unusable button are dropped without raising onClick.
            if (!button.isUsable)
            {
                return;
            }

            onClick?.Invoke(recipe);
        }
    }
}
