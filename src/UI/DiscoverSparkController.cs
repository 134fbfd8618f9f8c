/*
 * Lists the sparks' display names, separated by commas, and completes once the close button is
 * confirmed; the label is not cleared afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using BeastBreaker.Data;
using Galnefen;
using Galnefen.Localization;

namespace BeastBreaker.UI
{
    /// <summary>
    /// Overlay naming newly discovered sparks until the player closes it.
    /// </summary>
    public class DiscoverSparkController : MonoBehaviour
    {
        [SerializeField] TextView sparkNames;
        [SerializeField] ToggleButton closeButton;

        public async Task PlayDiscoveryFanfare(List<SparkData> sparks)
        {
            // For example, sparks named A and B show "A, B"; an empty list gives an empty label.
            sparkNames.SetString(string.Join(", ", sparks.Select(s => s.displayName)));
            await ButtonChoice.Wait(closeButton);
        }
    }
}
