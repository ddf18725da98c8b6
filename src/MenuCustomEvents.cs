/*
 * Adapts the custom long-press, flick and pinch handler interfaces to Unity's ExecuteEvents
 * dispatch. Each public property returns a static method as an ExecuteEvents.EventFunction, which
 * a caller can pass to ExecuteEvents.Execute or ExecuteHierarchy. That method casts the generic
 * event data to the type its handler expects and calls the matching interface method. Pinch has
 * three such functions, for its start, its ongoing movement and its end.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// カスタムタッチ入力. 
/// </summary>
public static class MenuCustomEvents
{
    /*!<ILongPressHandlerインターフェースのメソッドを実行する関数を届けるデリゲートの作成.*/
    private static void LongPressExecute(ILongPressHandler handler, BaseEventData eventData)
    {
        // Long press accepts plain BaseEventData. ValidateEventData throws if the data is not of
        // the requested type, so flick and pinch dispatch must be given FlickEventData and
        // PincheEventData instances.
        handler.OnLongPress(ExecuteEvents.ValidateEventData<BaseEventData>(eventData));
    }

    public static ExecuteEvents.EventFunction<ILongPressHandler> LongPressEventHandler
    {
        get { return LongPressExecute; }
    }

    /*!<IFlickHandlerインターフェースのメソッドを実行する関数を届けるデリゲートの作成.*/
    private static void FlickExecute(IFlickHandler handler, BaseEventData eventData)
    {
        handler.OnFlick(ExecuteEvents.ValidateEventData<FlickEventData>(eventData));
    }

    public static ExecuteEvents.EventFunction<IFlickHandler> FlickEventHandler
    {
        get { return FlickExecute; }
    }

    /*!<IPincheHandlerインターフェースのメソッドを実行する関数を届けるデリゲートの作成.*/
    private static void PincheExecute(IPincheHandler handler, BaseEventData eventData)
    {
        handler.OnPinche(ExecuteEvents.ValidateEventData<PincheEventData>(eventData));
    }
    private static void PincheStartExecute(IPincheHandler handler, BaseEventData eventData)
    {
        handler.OnPincheStart(ExecuteEvents.ValidateEventData<PincheEventData>(eventData));
    }
    private static void PincheEndExecute(IPincheHandler handler, BaseEventData eventData)
    {
        handler.OnPincheEnd(ExecuteEvents.ValidateEventData<PincheEventData>(eventData));
    }

    public static ExecuteEvents.EventFunction<IPincheHandler> PincheEventHandler
    {
        get { return PincheExecute; }
    }
    public static ExecuteEvents.EventFunction<IPincheHandler> PincheStartEventHandler
    {
        get { return PincheStartExecute; }
    }
    public static ExecuteEvents.EventFunction<IPincheHandler> PincheEndEventHandler
    {
        get { return PincheEndExecute; }
    }
}
