/*
 * Fills a small preview slot for a piece of equipment with an icon chosen by equipment category,
 * an owned marker and a name. Owned items show their display name and unowned ones show only the
 * category string, while null equipment gets the unknown icon and string.
 */
using System;
using BeastBreaker.AssetManagement;
using BeastBreaker.Data.Equipment;
using UnityEngine;
using UnityEngine.UI;
using Galnefen.Attributes;
using Galnefen.Localization;

namespace BeastBreaker.UI.Crafting
{
    public class ItemPreview : MonoBehaviour
    {
        [SerializeField]
        private Image icon;
        [Cached(CacheMode.OnAwake), SerializeField]
        private TextView nameText;

        [SerializeField]
        private GameObject ownedText;

        [Header("Preview Icons")]
        [SerializeField]
        private Sprite unknownIcon;
        [SerializeField]
        private Sprite armorIcon;
        [SerializeField]
        private Sprite swordIcon;
        [SerializeField]
        private Sprite bowIcon;
        [SerializeField]
        private Sprite hammerIcon;
        [SerializeField]
        private Sprite daggerIcon;
        [SerializeField]
        private Sprite spellbookIcon;

        /// <summary>
        /// Text shown in place of the item name when the item is not owned.
        /// </summary>
        [Header("Category Strings")]
        [SerializeField]
        private string unknownString;
        [SerializeField]
        private string armorString;
        [SerializeField]
        private string swordString;
        [SerializeField]
        private string bowString;
        [SerializeField]
        private string daggerString;
        [SerializeField]
        private string hammerString;
        [SerializeField]
        private string spellbookString;

        /// <summary>
        /// Icon and name are overwritten on each call that does not throw, so a reused preview does
        /// not keep the previous item's icon.
        /// </summary>
        public void Refresh(Equipment equipment, bool isOwned)
        {
            // The owned marker follows isOwned whichever branch below runs.
            ownedText.SetActive(isOwned);

            Sprite iconToShow = null;
            string catString = null;

            if (equipment != null)
            {
                // Type tests run in order and stop at the first match, and a type that matches
                // none leaves both values null.
                if (equipment is ArmorSetData)
                {
                    iconToShow = armorIcon;
                    catString = armorString;
                }
                else if (equipment is SwordWeapon)
                {
                    iconToShow = swordIcon;
                    catString = swordString;
                }
                else if (equipment is BowWeapon)
                {
                    iconToShow = bowIcon;
                    catString = bowString;
                }
                else if (equipment is HammerWeapon)
                {
                    iconToShow = hammerIcon;
                    catString = hammerString;
                }
                else if (equipment is DaggerWeapon)
                {
                    iconToShow = daggerIcon;
                    catString = daggerString;
                }
                else if (equipment is SpellbookWeapon)
                {
                    iconToShow = spellbookIcon;
                    catString = spellbookString;
                }
            }
            else
            {
                iconToShow = unknownIcon;
                catString = unknownString;
            }

            // An unrecognised equipment subclass, or a matched type whose sprite field is empty,
            // throws here with the runtime type name.
            if (iconToShow == null)
            {
                throw new Exception($"No icon setup for equipment type {equipment.GetType().Name}!");
            }
            if (catString == null)
            {
                throw new Exception($"No string setup for equipment type {equipment.GetType().Name}!");
            }

            icon.sprite = iconToShow;
            // For example, an owned SwordWeapon shows its display name, while an unowned one shows
            // swordString next to the sword icon.
            nameText.localizedString = isOwned ? equipment.GetDisplayName() : catString;
        }
    }
}
