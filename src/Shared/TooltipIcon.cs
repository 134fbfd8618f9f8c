using UnityEngine;

namespace BeastBreaker.Shared
{
    /// <summary>
    /// An icon that carries the text of its tooltip.
    /// </summary>
    public class TooltipIcon : MonoBehaviour
    {
        public string tooltipDetail;
    }
}
