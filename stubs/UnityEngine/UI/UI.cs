// Stand-in for Unity's uGUI components (UnityEngine.UI): Graphic, Image, RawImage, Selectable, Button, Toggle, ScrollRect, Scrollbar, HorizontalLayoutGroup. They store values; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Base of drawn UI elements.
    /// </summary>
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    /// <summary>
    /// A sprite image.
    /// </summary>
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public float fillAmount { get; set; } = 1f;
    }

    /// <summary>
    /// A texture image with a UV rectangle.
    /// </summary>
    public class RawImage : Graphic
    {
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
    }

    /// <summary>
    /// Base of pressable UI elements.
    /// </summary>
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    /// <summary>
    /// A push button; onClick.Invoke() presses it.
    /// </summary>
    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    /// <summary>
    /// An on/off toggle; setting isOn to a new value raises onValueChanged.
    /// </summary>
    public class Toggle : Selectable
    {
        private bool m_IsOn;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    /// <summary>
    /// A scroll view; only positions are stored.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition { get; set; } = 1f;

        public Scrollbar verticalScrollbar { get; set; }
    }

    /// <summary>
    /// A scrollbar; only its value is stored.
    /// </summary>
    public class Scrollbar : Selectable
    {
        public float value { get; set; }
    }

    /// <summary>
    /// A horizontal layout; nothing is laid out.
    /// </summary>
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public bool reverseArrangement { get; set; }
    }
}
