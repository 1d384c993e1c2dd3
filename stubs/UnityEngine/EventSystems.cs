// Stand-in for the Unity engine's UnityEngine.EventSystems: not the engine. The pointer-click interface and
// its (empty) event data; the start calls OnPointerClick where a tap would.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData { }
}
