/*
 * Describes one companion as a content asset: the texts shown for it, two ordering keys,
 * addressable references to its art, and three expression names that fall back to "Default".
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.Data
{
    /// <summary>
    /// A companion asset: names, order in lists and line-ups, sprites and expressions.
    /// </summary>
    public class CompanionData : ScriptableObject
    {
        public string id;
        public string displayName;
        public string displayPronouns;
        public string displaySupplies;
        public string trackingAbilityDescription;
        public int listOrder;
        public int heightOrder;
        public bool disabled;
        public AssetReferenceSprite icon;
        public AssetReferenceGameObject spritesPrefab;
        public string departExpression = "Default";
        public string equippedExpression = "Default";
        public string unequippedExpression = "Default";

        /// <summary>
        /// The address is the asset's own name, so renaming the asset changes its address.
        /// </summary>
        public string address => name;
    }
}
