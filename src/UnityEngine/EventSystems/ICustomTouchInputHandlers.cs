/// <summary>
/// Receivers of the custom touch events (long press, flick, pinch) that UICustomTouchInputModule
/// sends through ExecuteEvents with the functions of MenuCustomEvents.
/// </summary>
namespace UnityEngine.EventSystems
{
    public interface ILongPressHandler : IEventSystemHandler
    {
        void OnLongPress(BaseEventData eventData);
    }

    public interface IFlickHandler : IEventSystemHandler
    {
        void OnFlick(FlickEventData eventData);
    }

    public interface IPincheHandler : IEventSystemHandler
    {
        void OnPinche(PincheEventData eventData);

        void OnPincheStart(PincheEventData eventData);

        void OnPincheEnd(PincheEventData eventData);
    }
}
