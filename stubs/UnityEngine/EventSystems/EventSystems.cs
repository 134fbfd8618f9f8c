// Stand-in for Unity's UnityEngine.EventSystems pointer handler interfaces and event data.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    /// <summary>
    /// Pointer event data (no members are read).
    /// </summary>
    public class PointerEventData
    {
    }
}
