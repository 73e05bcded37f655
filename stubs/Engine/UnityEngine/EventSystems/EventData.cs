// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData and PointerEventData (filled in by the player).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// These classes keep only position, pointerEnter and pressEventCamera, far fewer members than
    /// Unity's.
    /// </summary>
    public class BaseEventData
    {
        private readonly EventSystem _eventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            _eventSystem = eventSystem;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public GameObject pointerEnter { get; set; }
        public Camera pressEventCamera { get; set; }
    }
}
