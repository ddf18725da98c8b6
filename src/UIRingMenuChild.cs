/*
 * A Unity component for one item of a ring-shaped menu, owned by a UIRingMenu found on this object
 * or its ancestors. Open and Close set a target distance and angle plus two wait flags, and Update
 * steps the current values toward those targets each frame, calling UpdatePosition to place,
 * rotate and fade the item. Initialize should run first: it wires an EventTrigger that forwards
 * drags to the parent's ScrollRect and turns a short press-release into a click, which goes to the
 * parent as a selection request. Most methods look the parent up lazily and return without acting
 * if none is found.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

public class UIRingMenuChild : MonoBehaviour
{
	/// <summary>
	/// Chosen by SetSelectStatus: Normal keeps scale and alpha at 1, Selected uses the parent's
	/// selected scale, Deselected uses the parent's deselected scale with alpha 0.5.
	/// </summary>
	public enum SelectStatus
	{
		Normal,
		Selected,
		Deselected,
	}
	
	/// <summary>
	/// Open and Close are the animating states set by Open() and Close(); Update moves them on to
	/// Opened and Closed.
	/// </summary>
	protected enum State
	{
		Open,
		Opened,
		Close,
		Closed,
	}
	
	// 次の開始角度までの速度.
	protected const float AngleNextSpeed = 400;

	// 距離の移動速度.
	protected const float DistanceMoveSpeed = 2500;

	/// <summary>
	/// Resting angle in degrees on the ring, combined with the parent's CurrentAngle minus 90 in
	/// UpdatePosition, so 0 with a parent angle of 0 places the item on the +x side.
	/// </summary>
	[SerializeField]
	public float m_Angle = 0f;

	[SerializeField]
	public UIRingMenu m_RingMenuNext = null;

	/// <summary>
	/// When true, a click skips the parent's selection states and only invokes the parent's
	/// onChildSelected callback.
	/// </summary>
	[SerializeField]
	protected bool m_NonSelected = false;

	/// <summary>
	/// Serialized start value; Initialize applies it to the colours through UpdateDisabled.
	/// </summary>
	[SerializeField]
	protected bool m_Disabled = false;

	protected EventTrigger m_EventTrigger = null;

	/// <summary>
	/// 立っているかどうか.
	/// </summary>
	/// <value><c>true</c> if this instance is anime ended; otherwise, <c>false</c>.</value>
	public bool isAnimeEnded
	{
		// False only in the Open or Close states, that is, from an Open or Close call until the
		// Update that moves the state on.
		get
		{
			return m_State == State.Closed || m_State == State.Opened;
		}
	}
	
	/// <summary>
	/// 今の角度
	/// </summary>
	/// <value>The current angle.</value>
	public float CurrentAngle
	{
		get { return m_CurrentAngle; }
		protected set { m_CurrentAngle = value; }
	}

	public bool disabled
	{
		set
		{
			// Returning on an unchanged value avoids recolouring the whole hierarchy, which
			// UpdateDisabled walks on every call.
			if (m_Disabled == value)
				return;
			
			m_Disabled = value;
			UpdateDisabled();
		}
		get { return m_Disabled; }
	}
	
	/// <summary>
	/// 現在の距離.
	/// </summary>
	protected float m_CurrentDistance = 0;

	/// <summary>
	/// ターゲットの距離
	/// </summary>
	protected float m_ToDistance = 0;

	/// <summary>
	/// 移動速度の倍率
	/// </summary>
	protected float m_DistanceMoveSpeed = 1f;

	/// <summary>
	/// 要素を動かすといううごき
	/// </summary>
	protected bool m_DistanceMoveAngleMoveWait = false;

	/// <summary>
	/// 角度を動かすといううごき
	/// </summary>
	protected bool m_AngleMoveDistanceMoveWait = false;

	/// <summary>
	/// 角度
	/// </summary>
	protected float m_CurrentAngle = 0;
	
	/// <summary>
	/// ターゲットの角度
	/// </summary>
	protected float m_ToAngle = 0;

	/// <summary>
	/// 角度を動かすときの速度の倍率
	/// </summary>
	protected float m_AngleMoveSpeed = 1f;

	/// <summary>
	/// ねんの現在位置
	/// </summary>
	protected Vector3 m_CurrentPosition = Vector2.zero;

	/// <summary>
	/// ねんの目標位置
	/// </summary>
	protected Vector3 m_ToPosition = Vector2.zero;
	
	/// <summary>
	/// 現在の選択状態
	/// </summary>
	protected SelectStatus m_SelectStatus = SelectStatus.Normal;

	/// <summary>
	/// 元のいろ.
	/// </summary>
	protected Color m_OriginalColor;

	/// <summary>
	/// 今の状態
	/// </summary>
	protected State m_State = State.Close;
	
	/// <summary>
	/// RingMenuの親
	/// </summary>
	protected UIRingMenu m_RingMenuParent = null;

	/// <summary>
	/// m_IsDrag is set on every press; m_DragStartPosition holds the press point in the converted
	/// screen space used by the Drag handler.
	/// </summary>
	protected bool m_IsDrag = false;
	protected Vector2 m_DragStartPosition = Vector2.zero;

	/// <summary>
	/// Cleared once a drag moves at least the parent's m_ClickDisableDragDistance, so the following
	/// PointerUp is not taken as a click; reset to true on each new press.
	/// </summary>
	protected bool m_IsClickCheck = true;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The two wait flags order the phases: m_AngleMoveDistanceMoveWait holds the angle until
		// the distance is idle, and m_DistanceMoveAngleMoveWait holds the distance until the angle
		// is idle; each flag is cleared in the other motion's idle branch.
		bool isCompleteDistance = false;
		bool isCompleteAngle = false;
		
		if (!m_AngleMoveDistanceMoveWait && m_ToAngle != m_CurrentAngle)
		{
			if (m_ToAngle >= m_CurrentAngle)
			{
				// With deltaTime 0.02 and multiplier 1 the angle moves 0.02 * 400 = 8 degrees this
				// frame; an overshoot is clamped to the target.
				m_CurrentAngle += (Time.deltaTime * AngleNextSpeed * m_AngleMoveSpeed);
				if (m_ToAngle <= m_CurrentAngle)
				{
					m_CurrentAngle = m_ToAngle;
					isCompleteAngle = true;
				}
			}
			else
			{
				m_CurrentAngle -= (Time.deltaTime * AngleNextSpeed * m_AngleMoveSpeed);
				if (m_ToAngle >= m_CurrentAngle)
				{
					m_CurrentAngle = m_ToAngle;
					isCompleteAngle = true;
				}
			}
			UpdatePosition();
		}
		else
		{
			// Reached when the angle is held or already on target; releasing the distance hold
			// here lets the distance start moving in this same frame.
			m_DistanceMoveAngleMoveWait = false;
			isCompleteAngle = true;
		}
		
		if (m_ToDistance != m_CurrentDistance && !m_DistanceMoveAngleMoveWait)
		{
			if (m_ToDistance >= m_CurrentDistance)
			{
				// With deltaTime 0.02 and multiplier 1 the distance moves 0.02 * 2500 = 50 units
				// this frame, clamped at the target.
				m_CurrentDistance += (Time.deltaTime * DistanceMoveSpeed * m_DistanceMoveSpeed);
				if (m_ToDistance <= m_CurrentDistance)
				{
					m_CurrentDistance = m_ToDistance;
					isCompleteDistance = true;
				}
			}
			else
			{
				m_CurrentDistance -= (Time.deltaTime * DistanceMoveSpeed * m_DistanceMoveSpeed);
				if (m_ToDistance >= m_CurrentDistance)
				{
					m_CurrentDistance = m_ToDistance;
					isCompleteDistance = true;
				}
			}
			UpdatePosition();
		}
		else
		{
			// The distance is idle, so the angle hold is released and the angle can move from the
			// next frame.
			m_AngleMoveDistanceMoveWait = false;
			isCompleteDistance = true;
		}
		
		// Opened or Closed is entered on a frame where both completion flags are true; a motion
		// that is held or already on target counts as complete.
		if (m_State == State.Open || m_State == State.Close)
		{
			if (isCompleteAngle && isCompleteDistance)
			{
				if (m_State == State.Open)
				{
					m_State = State.Opened;
				}
				else if (m_State == State.Close)
				{
					m_State = State.Closed;
				}
			}
		}
	}

	/// <summary>
	/// PointerUp handler registered by Initialize; a press that dragged too far, or any press on a
	/// disabled item, is not treated as a click.
	/// </summary>
	protected void OnRingMenuClick(BaseEventData baseEventData)
	{
		if (!m_IsClickCheck)
			return;

		if (disabled)
			return;

		ClickEventExec();
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		if (m_RingMenuParent == null)
		{
			SetRignMenuParent();
			if (m_RingMenuParent == null)
				return;
		}
		
		// Starts the item collapsed at the centre, because UpdatePosition scales its position by
		// this distance.
		m_CurrentDistance = 0;
		
		EventTrigger eventTrigger = gameObject.GetComponent<EventTrigger>();
		if (eventTrigger == null)
			eventTrigger = gameObject.AddComponent<EventTrigger>();
		
		if (eventTrigger != null)
		{
			m_EventTrigger = eventTrigger;
			// DragEventTriggerSetting replaces the triggers list, so it must run before the
			// PointerUp entry is added or that entry would be dropped; this also keeps repeated
			// Initialize calls from stacking entries.
			DragEventTriggerSetting(eventTrigger);
			EventTrigger.Entry entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerUp;
			entry.callback.AddListener(OnRingMenuClick);
			eventTrigger.triggers.Add(entry);
		}
		
		UpdatePosition();
		
		// SetSelectStatus sets alpha and scale first, and UpdateDisabled then applies the enabled
		// or disabled colouring after it.
		SetSelectStatus(SelectStatus.Normal);
		UpdateDisabled();
		
		// Closed makes isAnimeEnded true until Open is called.
		m_State = State.Closed;
	}

	/// <summary>
	/// Open this instance.
	/// </summary>
	public void Open(float delay,float openAngle)
	{
		if (m_RingMenuParent == null)
		{
			SetRignMenuParent();
			if (m_RingMenuParent == null)
				return;
		}

		m_State = State.Open;

		SetSelectStatus(SelectStatus.Normal);

		// The item travels from the parent's open distance to its rest distance. If that is
		// outward, the angle starts at m_Angle; otherwise it starts at openAngle and turns to
		// m_Angle once the distance has arrived, because the angle hold flag is set below.
		m_CurrentDistance = m_RingMenuParent.m_ChildOpenDistance;
		m_ToDistance = m_RingMenuParent.m_ChildDistance;
		m_DistanceMoveSpeed = 1f;

		if (m_CurrentDistance <= m_ToDistance)
		{
			m_CurrentAngle = m_Angle;
		}
		else
		{
			m_CurrentAngle = openAngle;
		}
		m_ToAngle = m_Angle;

		transform.localPosition = Vector3.zero;
		
		m_AngleMoveDistanceMoveWait = true;
		m_DistanceMoveAngleMoveWait = false;
		
		UpdatePosition();
	}
	
	/// <summary>
	/// Close this instance.
	/// </summary>
	public void Close()
	{
		if (m_RingMenuParent == null)
		{
			SetRignMenuParent();
			if (m_RingMenuParent == null)
				return;
		}
		
		m_State = State.Close;
		
		float baseAngle = m_RingMenuParent.CurrentAngle + -90f;
		
		// The target angle is the current one, so the angle phase is idle at once, and the first
		// Update releases the distance hold and moves the item back to the parent's open distance.
		m_ToAngle = m_CurrentAngle;
		m_ToDistance = m_RingMenuParent.m_ChildOpenDistance;
		m_DistanceMoveSpeed = 1f;
		
		m_AngleMoveDistanceMoveWait = false;
		m_DistanceMoveAngleMoveWait = true;
	}
	
	/// <summary>
	/// 位置を更新（UIRingMenuから呼んでもらうこと）
	/// </summary>
	public void UpdatePosition()
	{
		if (m_RingMenuParent == null)
		{
			SetRignMenuParent();
			if (m_RingMenuParent == null)
				return;
		}
		
		// Example: parent angle 0 and m_CurrentAngle 0 give a Z rotation of -90, which turns (0,
		// m_ChildDistance) into (m_ChildDistance, 0), so angle 0 sits on the +x side and larger
		// angles go counterclockwise.
		float baseAngle = m_RingMenuParent.CurrentAngle + -90f;
		
		Quaternion rot = Quaternion.Euler(new Vector3(0, 0, m_CurrentAngle + baseAngle));
		
		Vector3 pos = new Vector3(0f, m_RingMenuParent.m_ChildDistance, 0f);
		
		m_ToPosition = rot * pos;
		m_CurrentPosition = m_ToPosition;
		
		// The -90 and +90 cancel, so a linked item is rotated by its own angle plus the parent's
		// angle.
		if (m_RingMenuParent.m_IsChildAngleLink)
		{
			rot = Quaternion.Euler(new Vector3(0, 0, CurrentAngle + baseAngle + 90));
			transform.localRotation = rot;
		}
		
		pos = m_CurrentPosition;
		
		// Scales the full-radius point by current over rest distance; 50 of 200 places the item a
		// quarter of the way out.
		float dis = m_CurrentDistance / m_RingMenuParent.m_ChildDistance;
		
		pos.x *= dis;
		pos.y *= dis;
		pos.z *= dis;
		
		transform.localPosition = pos;
		
		float all = 0;
		float wariai = 0;
		
		// Alpha is the fraction of the path from open distance to rest distance already covered:
		// with open 0, rest 200 and current 50 it is 0.25. Paths shorter than one unit leave
		// colours unchanged. Because this runs on every moving frame, it overrides the alpha set
		// by SetSelectStatus.
		all = Mathf.Abs(m_RingMenuParent.m_ChildDistance - m_RingMenuParent.m_ChildOpenDistance);
		wariai = Mathf.Abs(m_CurrentDistance - m_RingMenuParent.m_ChildOpenDistance);
		
		if (all >= 1f)
		{
			float a = wariai / all;
			
			SetMyselfAndChildrenImageAndTextColor(gameObject, a);
		}
	}
	
	/// <summary>
	/// Snaps to the rest distance and to m_Angle plus the parent's m_StartAngle without animating;
	/// m_ToAngle and m_ToDistance are not touched, so a later Update moves toward them if they
	/// differ.
	/// </summary>
	public void UpdatePositionForce()
	{
		if (m_RingMenuParent == null)
		{
			SetRignMenuParent();
			if (m_RingMenuParent == null)
				return;
		}
		
		m_CurrentAngle = m_Angle + m_RingMenuParent.m_StartAngle;
		m_CurrentDistance = m_RingMenuParent.m_ChildDistance;
		transform.localPosition = Vector3.zero;
		UpdatePosition();
	}
	
	/// <summary>
	/// 選択状態の変更
	/// </summary>
	/// <param name="selectStatus">Select status.</param>
	public void SetSelectStatus(SelectStatus selectStatus)
	{
		if (m_RingMenuParent == null)
		{
			SetRignMenuParent();
			if (m_RingMenuParent == null)
				return;
		}
		
		Image[] images = transform.GetComponentsInChildren<Image>(true);
		Text[] texts = transform.GetComponentsInChildren<Text>(true);
		
		m_SelectStatus = selectStatus;
		
		float scale = 1f;
		float alpha = 1f;
		
		// Every branch activates the object and only scale and alpha differ; below, only x and y
		// scale are set and z is kept.
		switch (m_SelectStatus)
		{
			case SelectStatus.Normal:
				gameObject.SetActive(true);
				break;
			case SelectStatus.Selected:
				gameObject.SetActive(true);
				scale = m_RingMenuParent.m_SelectedScale;
				break;
			case SelectStatus.Deselected:
				gameObject.SetActive(true);
				scale = m_RingMenuParent.m_DeselectedScale;
				alpha = 0.5f;
				break;
		}
		
		foreach (Image image in images)
		{
			Color color = image.color;
			color.a = alpha;
			image.color = color;
		}
		
		foreach (Text text in texts)
		{
			Color color = text.color;
			color.a = alpha;
			text.color = color;
		}
		
		Vector3 localScale = transform.localScale;
		localScale.x = localScale.y = scale;
		transform.localScale = localScale;
	}
	
	/// <summary>
	/// 親をとる
	/// </summary>
	protected void SetRignMenuParent()
	{
		// Searches this object and its ancestors; callers take a null result to mean there is no
		// ring menu and return without acting.
		m_RingMenuParent = transform.GetComponentInParent<UIRingMenu>();
		if (m_RingMenuParent == null)
		{
			m_RingMenuParent = transform.GetComponentInParent<UIRingMenu>();
		}
	}
	
	/// <summary>
	/// Clicks the event exec.
	/// </summary>
	protected void ClickEventExec()
	{
		if (m_RingMenuParent == null)
		{
			SetRignMenuParent();
			if (m_RingMenuParent == null)
				return;
		}
		
		// A selectable item asks the parent to select it when the parent is open, or to end
		// selection when the parent is in its selected state; in any other parent state the click
		// does nothing.
		if (!m_NonSelected)
		{
			if (m_RingMenuParent.IsOpened)
			{
				// 選択状態へ
				m_RingMenuParent.SetSelectedState(this);
			}
			else if (m_RingMenuParent.IsSelected)
			{
				// 選択終了へ
				m_RingMenuParent.SetSelectEndState(this);
			}
		}
		else
		{
			if (m_RingMenuParent.onChildSelected != null)
				m_RingMenuParent.onChildSelected.Invoke(this);
		}
	}
	
	/// <summary>
	///  ドラッグ処理の割り当て
	/// </summary>
	/// <param name="eventTrigger">Event trigger.</param>
	protected void DragEventTriggerSetting(EventTrigger eventTrigger)
	{
		if (m_RingMenuParent == null)
		{
			SetRignMenuParent();
			if (m_RingMenuParent == null)
				return;
		}
		
		// The EventTrigger handles drag events itself, so the ScrollRect behind the item would not
		// receive them; each drag phase is forwarded to the parent's m_ScrollRect so that dragging
		// across items still scrolls.
		eventTrigger.triggers = new List<EventTrigger.Entry>();
		
		EventTrigger.Entry entry = null;
		
		// Initialize
		entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.InitializePotentialDrag;
		entry.callback.AddListener((eventData) => {
			PointerEventData pointerEventData = eventData as PointerEventData;
			
			m_IsDrag = true;
			m_IsClickCheck = true;
			// Press and drag positions go through the same conversion, so the Drag handler's
			// distance test compares points in one coordinate space.
			m_DragStartPosition = iPhoneScreen.TouchScreenPositionToBaseScreenPosition(pointerEventData.position);

			m_RingMenuParent.m_ScrollRect.OnInitializePotentialDrag(eventData as PointerEventData);
		});
		eventTrigger.triggers.Add(entry);
		
		// Drag
		entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.Drag;
		entry.callback.AddListener((eventData) => {
			PointerEventData pointerEventData = eventData as PointerEventData;
			var pos = iPhoneScreen.TouchScreenPositionToBaseScreenPosition(pointerEventData.position);
			var len = Vector2.Distance(pos, m_DragStartPosition);
			if (len >= m_RingMenuParent.m_ClickDisableDragDistance)
			{
				// ドラッグ開始地点から指定距離ドラッグしていたらクリック処理を無効化
				m_IsClickCheck = false;
			}
			m_RingMenuParent.m_ScrollRect.OnDrag(eventData as PointerEventData);
		});
		eventTrigger.triggers.Add(entry);
		
		// BeginDrag
		entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.BeginDrag;
		entry.callback.AddListener((eventData) => {
			m_RingMenuParent.m_ScrollRect.OnBeginDrag(eventData as PointerEventData);
		});
		eventTrigger.triggers.Add(entry);
		
		// EndDrag
		entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.EndDrag;
		entry.callback.AddListener((eventData) => {
			m_RingMenuParent.m_ScrollRect.OnEndDrag(eventData as PointerEventData);
		});
		eventTrigger.triggers.Add(entry);
	}
	
	/// <summary>
	/// 設定しているアルファ値を設定する.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="a">The alpha component.</param>
	public void SetMyselfAndChildrenImageAndTextColor(GameObject obj, float a)
	{
		// 自分自身のアルファ値設定
		Image img1 = obj.GetComponent<Image>();
		// Only alpha is replaced; the RGB of each Image and Text, including inactive children, is
		// kept.
		if (img1 != null)
		{
			Color _c = img1.color;
			_c.a = a;
			img1.color = _c;
		}
		
		Text txt1 = obj.GetComponent<Text>();
		if (txt1 != null)
		{
			Color _c = txt1.color;
			_c.a = a;
			txt1.color = _c;
		}
		
		// 付属品含んでやると計算的にヤバイので２回に分ける
		// 付属品のアルファ値設定
		Image[] images = obj.GetComponentsInChildren<Image>(true);
		foreach (Image image in images)
		{
			Color color = image.color;
			color.a = a;
			image.color = color;
		}
		
		Text[] texts = obj.GetComponentsInChildren<Text>(true);
		foreach (Text text in texts)
		{
			Color color = text.color;
			color.a = a;
			text.color = color;
		}
	}

	/// <summary>
	/// 無効状態に更新する.
	/// </summary>
	protected void UpdateDisabled()
	{
		// Disabled tints the hierarchy grey and pushes grey into every UIBaseColorSetter; enabled
		// resets to white and has each setter reapply its own colour through UpdateColor.
		if (m_Disabled)
		{
			var PURPLE_GREY = Color.grey;
			MenuUtility.SetMyselfAndChildrenImageAndTextColor(gameObject, PURPLE_GREY);

			UIBaseColorSetter[] colors = GetComponentsInChildren<UIBaseColorSetter>();
			foreach (var color in colors)
			{
				color.SetColorDirect(PURPLE_GREY);
			}
		}
		else
		{
			MenuUtility.SetMyselfAndChildrenImageAndTextColor(gameObject, Color.white);

			UIBaseColorSetter[] colors = GetComponentsInChildren<UIBaseColorSetter>();
			foreach (var color in colors)
			{
				color.UpdateColor();
			}
		}
	}
}
