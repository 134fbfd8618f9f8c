// Stand-in for TextMesh Pro's TMPro.TMP_Text: a text component that stores its text.
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// A text label.
    /// </summary>
    public class TMP_Text : Graphic
    {
        public string text { get; set; }
    }
}
