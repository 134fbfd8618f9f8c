using UnityEngine;
using Galnefen.Localization;

namespace BeastBreaker.UI
{
    /// <summary>
    /// A tooltip panel showing a detail text (e.g. a companion's name, ability and upgrade).
    /// </summary>
    public class DetailedTooltipView : MonoBehaviour
    {
        [SerializeField] TextView detailLabel;

        public void Show(string detail)
        {
            detailLabel.SetString(detail);
            gameObject.SetActive(true);
        }
    }
}
