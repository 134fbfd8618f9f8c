/*
 * Displays a spark's full icon in an image.
 */
using BeastBreaker.AssetManagement;
using BeastBreaker.Data;
using UnityEngine;
using Galnefen.Attributes;
using UnityEngine.UI;

namespace BeastBreaker.UI
{
    public class SparkView : MonoBehaviour
    {
        [SerializeField, Cached] Image image;
        
        /// <summary>
        /// The sprite is loaded asynchronously and set when ready. spark must be non-null, since
        /// its fields are read directly.
        /// </summary>
        public void SetSpark(SparkData spark)
        {
            BBAssetManager.I.Load<Sprite>(spark.iconFull, asset => image.sprite = asset, BBAssetGroup.Scene, $"{spark.name} spark icon");
        }
    }
}
