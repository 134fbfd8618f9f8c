using System.Threading.Tasks;
using BeastBreaker.AssetManagement;
using UnityEngine;

namespace BeastBreaker.Characters
{
    /// <summary>
    /// A character's sprites: shows one expression (by name, e.g. "Default") at a time.
    /// </summary>
    public class CharacterSpriteCollection : MonoBehaviour
    {
        public BBAssetGroup assetGroup;
        public string expression { get; private set; }

        public void SetExpression(string expression, bool instant = false, bool setHoldTime = false)
        {
            this.expression = expression;
        }

        /// <summary>
        /// The expressions' sprites are part of this object here, so nothing is left to load.
        /// </summary>
        public Task Preload(string expression)
        {
            return Task.CompletedTask;
        }
    }
}
