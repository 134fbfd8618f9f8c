// Stand-in for small parts of the Galnefen UI framework: VoHelp, VoLayoutGroup, ScrollToSelected and
// PlatformState. There is no layout or scrolling here, so the layout and scroll calls change nothing.
using UnityEngine;

namespace Galnefen
{
    /// <summary>
    /// Small numeric helpers.
    /// </summary>
    public static class VoHelp
    {
        /// <summary>
        /// Wraps value into [min, max) (max exclusive).
        /// </summary>
        public static int Wrap(int value, int min, int max)
        {
            int range = max - min;
            if (range <= 0)
            {
                return min;
            }
            return ((value - min) % range + range) % range + min;
        }
    }

    /// <summary>
    /// The framework's layout group; no layout is computed here.
    /// </summary>
    public class VoLayoutGroup : MonoBehaviour
    {
        public static void SetDirtyGlobal()
        {
        }
    }

    /// <summary>
    /// Scrolls a list to its selected element; nothing scrolls here.
    /// </summary>
    public class ScrollToSelected : MonoBehaviour
    {
        public void ScrollTo(RectTransform target)
        {
        }
    }

    /// <summary>
    /// Which input device the player is using: always keyboard and mouse here.
    /// </summary>
    public static class PlatformState
    {
        public static bool isUsingGamepad { get; }
    }
}
