/*
 * Adds long-press and flick detection for the left mouse button on top of the standalone input
 * module. Each Process call lets the base module dispatch the usual pointer events first and then
 * reads the left button's frame state. A fresh press records where it started and which object was
 * under the pointer, held frames run LongPressCheck and FlickCheck, and release ends the press.
 * Both gestures go through ExecuteEvents to UICustomTouchInputEventTrigger components on the
 * pressed object and its parents.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class UICustomTouchInputModule : StandaloneInputModule
{
	/// <summary>
	/// ロングプレス判定秒数
	/// </summary>
	[SerializeField]
	private float LongPressTime = 1.0f;

	/// <summary>
	/// フリック判定ピクセル
	/// </summary>
	[SerializeField]
	private float FlickDistance = 320f;

	/// <summary>
	/// 指を押しているかどうか
	/// </summary>
	protected bool m_IsPressed = false;

	/// <summary>
	/// 押された最初のオブジェクト
	/// </summary>
	protected GameObject m_PointerEnterObject = null;

	/// <summary>
	/// 最初に押されたポインター位置
	/// </summary>
	protected Vector2 m_PointerEnterPosition = default(Vector2);

	/// <summary>
	/// 押している間のタイマー
	/// </summary>
	protected float m_PressTimer = 0f;

	/// <summary>
	/// ロングプレス判定をするかどうか
	/// </summary>
	protected bool m_IsLongPressCheck = false;

	/// <summary>
	/// ロングプレス判定中のタイマー
	/// </summary>
	protected float m_LongPressCheckTimer = 0f;

	/// <summary>
	/// フリック判定の開始座標
	/// </summary>
	protected  Vector2 m_FlickStartPosition = default(Vector2);


	/// <summary>
	/// フリック判定をするかどうか
	/// </summary>
	protected bool m_IsFlickCheck = false;


	/// <summary>
	/// ピンチ判定開始座標
	/// </summary>
	protected Vector2[] m_PincheStartPositions = new Vector2[2] { default(Vector2), default(Vector2) };


	/// <summary>
	/// ピンチ判定現在の座標
	/// </summary>
	protected Vector2[] m_PincheCurrentPositions = new Vector2[2] { default(Vector2), default(Vector2) };

	/// <summary>
	/// ピンチ判定確認をするかどうか
	/// </summary>
	protected bool m_IsPincheFlag = false;

	public UICustomTouchInputModule()
	{
		
	}

	public override void UpdateModule()
	{
		base.UpdateModule();
	}

	public override void Process()
	{
		base.Process();

		var mouseTouchData = GetMousePointerEventData(0);
		var buttonState = mouseTouchData.GetButtonState(PointerEventData.InputButton.Left);
		var mouseTouchButtonData = buttonState.eventData;
		var pointerEventData = mouseTouchButtonData.buttonData;

		switch (mouseTouchButtonData.buttonState)
		{
			case PointerEventData.FramePressState.Pressed:
				{
					// Repeated Pressed states while already held are ignored, so the start point
					// and object come from the first press frame. Both checks are armed only when
					// the press landed on an object, so pressing empty space never fires a
					// gesture.
					if (!m_IsPressed)
					{
						m_IsPressed = true;
						m_PressTimer = 0f;
						m_PointerEnterPosition = pointerEventData.position;
						m_PointerEnterObject = pointerEventData.pointerEnter;
						m_IsLongPressCheck = (pointerEventData.pointerEnter != null);
						m_LongPressCheckTimer = 0f;
						m_IsFlickCheck = (pointerEventData.pointerEnter != null);
						m_FlickStartPosition = m_PointerEnterPosition;

					}
				}
				break;

			case PointerEventData.FramePressState.NotChanged:
				{
					if (m_IsPressed)
					{
						m_PressTimer += Time.deltaTime;

						LongPressCheck(pointerEventData);
						FlickCheck(pointerEventData);
					}
				}
				break;

			case PointerEventData.FramePressState.Released:
				{
					if (m_IsPressed)
					{
						m_IsPressed = false;
						m_IsFlickCheck = false;
					}
				}
				break;
		}
	}

	/// <summary>
	/// ロングプレス判定
	/// </summary>
	protected void LongPressCheck(PointerEventData pointerEventData)
	{
		if (!m_IsLongPressCheck)
			return;

		// Sliding off the pressed object, compared by instance ID, cancels the long press for the
		// rest of this press, even if the pointer moves back.
		if (pointerEventData.pointerEnter == null || m_PointerEnterObject.GetInstanceID() != pointerEventData.pointerEnter.GetInstanceID())
		{
			m_IsLongPressCheck = false;
			return;
		}

		m_LongPressCheckTimer  += Time.deltaTime;
		// Fires at most once per press, because the flag is cleared afterwards.
		if (m_LongPressCheckTimer >= LongPressTime)
		{
			if (m_PointerEnterObject != null)
			{
				var triggers = m_PointerEnterObject.GetComponentsInParent<UICustomTouchInputEventTrigger>();
				// GetComponentsInParent starts at the pressed object itself and walks upward,
				// stopping after the first trigger whose m_IsSendEventParent is false.
				foreach (var trigger in triggers)
				{
					ExecuteEvents.Execute(trigger.gameObject, pointerEventData, MenuCustomEvents.LongPressEventHandler);
					if (trigger.m_IsSendEventParent == false)
						break;
				}
			}

			m_IsLongPressCheck = false;
		}
	}

	/// <summary>
	/// フリック判定
	/// </summary>
	protected void FlickCheck(PointerEventData pointerEventData)
	{
		if (!m_IsFlickCheck || m_PointerEnterObject == null)
			return;

		Vector2 startPosition = m_FlickStartPosition;
		// Both points are divided by the touch scaler, so FlickDistance is measured in scaled
		// units. For example, with a scaler of (2, 2), (100, 100) and (800, 100) become (50, 50)
		// and (400, 50), a distance of 350, which passes the default 320.
		Vector2 touchScaler = iPhoneScreen.GetTouchScaler();
		startPosition.x /= touchScaler.x;
		startPosition.y /= touchScaler.y;

		Vector2 currentPosition = pointerEventData.position;
		currentPosition.x /= touchScaler.x;
		currentPosition.y /= touchScaler.y;

		float Distance = Vector2.Distance(startPosition, currentPosition);
		if (Distance >= FlickDistance)
		{
			float deltaX = (float)(currentPosition.x - startPosition.x);
			float deltaY = (float)(currentPosition.y - startPosition.y);

			// The angle runs from -180 to 180 degrees, with 0 pointing right and 90 pointing up in
			// screen coordinates, so the example above gives 0.
			float radian = Mathf.Atan2(deltaY, deltaX);
			float degree = radian * Mathf.Rad2Deg;

			var triggers = m_PointerEnterObject.GetComponentsInParent<UICustomTouchInputEventTrigger>();
			foreach (var trigger in triggers)
			{
				ExecuteEvents.Execute(trigger.gameObject, new FlickEventData(eventSystem, degree), MenuCustomEvents.FlickEventHandler);
				if (trigger.m_IsSendEventParent == false)
					break;
			}
			// Moving the start to the current raw position lets more flicks fire in the same press
			// after another FlickDistance of travel. The pointer does not need to stay over the
			// pressed object for this.
			m_FlickStartPosition = pointerEventData.position;
		}
	}
}
