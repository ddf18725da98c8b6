/*
 * Defines the event data carried by flick and pinch gestures, and a component that receives
 * long-press, flick and pinch events through the custom handler interfaces. Each handler method
 * forwards its data to a serialized EventTrigger.TriggerEvent, so responses can be wired up as
 * UnityEvents in the inspector. PincheEventData reduces two touch positions to the distance
 * between them, once at the start and once at the current moment.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// カスタマイズイベント情報を画面に届けるためのclass定義.
/// </summary>
public class FlickEventData : BaseEventData
{
    public float Radian;                                    /*!<スワイプの向き (Vector2.Angle((Vector2)_startPosition - (Vector2)_dragStartPosition, Vector2.right))*/

    public FlickEventData(EventSystem eventSystem, float radian) : base(eventSystem)
    {
        Radian = radian;
    }
}
public class PincheEventData : BaseEventData
{
    public float StartDistance;                             //ピンチ開始時の2つの座標の距離          
    public float CurrentDistance;                           //ピンチ移動中の2つの座標の距離          

    /// <summary>
    /// Both arrays need at least two entries, and only the first two are read. For example, a start
    /// distance of 100 and a current distance of 150 give a ratio of 1.5.
    /// </summary>
    public PincheEventData(EventSystem eventSystem, Vector2[] startPositions, Vector2[] currentPositions) : base(eventSystem)
    {
        StartDistance = Vector2.Distance(startPositions[0], startPositions[1]);
        CurrentDistance = Vector2.Distance(currentPositions[0], currentPositions[1]);
    }
}
/// <summary>
/// カスタムタッチ入力.(Swipe,Pinch,Pull,Rotate)
/// </summary>
namespace UnityEngine.EventSystems
{
    [AddComponentMenu("Event/Custom Touch Input Event Trigger")]
    public class UICustomTouchInputEventTrigger :
        MonoBehaviour,
        IEventSystemHandler,
        ILongPressHandler,
        IFlickHandler,
        IPincheHandler
    {
        [SerializeField]
        public bool m_IsSendEventParent = true;

        [SerializeField]
        public EventTrigger.TriggerEvent onLongPress = new EventTrigger.TriggerEvent();

        [SerializeField]
        public EventTrigger.TriggerEvent onFlick = new EventTrigger.TriggerEvent();

        [SerializeField]
        public EventTrigger.TriggerEvent onPinche = new EventTrigger.TriggerEvent();

        [SerializeField]
        public EventTrigger.TriggerEvent onPincheStart = new EventTrigger.TriggerEvent();

        [SerializeField]
        public EventTrigger.TriggerEvent onPincheEnd = new EventTrigger.TriggerEvent();

        /// <summary>
        /// Each handler only invokes its TriggerEvent; with no listeners the call does nothing.
        /// </summary>
        public void OnLongPress(BaseEventData eventData)
        {
            onLongPress.Invoke(eventData);
        }

        public void OnFlick(FlickEventData eventData)
        {
            onFlick.Invoke(eventData);
        }

        public void OnPinche(PincheEventData eventData)
        {
            onPinche.Invoke(eventData);
        }

        public void OnPincheStart(PincheEventData eventData)
        {
            onPincheStart.Invoke(eventData);
        }

        public void OnPincheEnd(PincheEventData eventData)
        {
            onPincheEnd.Invoke(eventData);
        }
    }
}
