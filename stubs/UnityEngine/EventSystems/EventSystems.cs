// Stand-in for Unity's UnityEngine.EventSystems pointer handler interfaces and event data.
namespace UnityEngine.EventSystems
{
    /// <summary>Marker of event handlers.</summary>
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    /// <summary>Pointer event data (no members are read).</summary>
    public class PointerEventData
    {
    }
}
