/*
 * Adds click, long-press, press-start and press-end events to a Selectable. Pointer down resets
 * the timer and marks a press; Update adds frame time while the press lasts and fires the long
 * press once when the threshold is reached. A click that follows a long press is dropped. Pointer
 * exit can cancel the press, and enable and disable run optional actions.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

/// <summary>
/// 長押しイベント対応ボタンクラス.
/// </summary>
[AddComponentMenu("MultiButton")]
public class MultiButton : Selectable, IPointerClickHandler , IPointerDownHandler, IPointerUpHandler, ISubmitHandler, IPointerExitHandler
{
  [SerializeField] private bool m_UseLongPressEvent = true;
	[SerializeField] private UnityEvent m_OnLongPress;
	[SerializeField] private UnityEvent m_OnClick;
	[SerializeField] private UnityEvent m_OnPressStart;
	[SerializeField] private UnityEvent m_OnPressEnd;
	/// <summary>
	/// Threshold in seconds. At 60 fps each frame adds about 0.0167, so the long press fires after
	/// about 18 frames.
	/// </summary>
	[SerializeField] private float m_LongPressTime = 0.3f;

	private float m_PressTime = 0f;
	private bool m_IsPress = false;
	private bool m_ExecutedLongPressEvent = false;


	private bool m_UseClickEvent = true;
	private bool m_UseExitEvent = true;

	private Action m_OnEnableAction;
	private Action m_OnDisableAction;

public bool UseClickEvent
{
	set
	{
		m_UseClickEvent = value;
	}
}

public bool UseExitEvent
{
	set
	{
		m_UseExitEvent = value;
	}
}

public bool UseLongPressEvent
{
	set
	{
		m_UseLongPressEvent = value;
	}
}

public UnityEvent onClick
{
	get
	{
		return m_OnClick;
	}
}

public Action onEnableAction
{
	set
	{
		m_OnEnableAction = value;
	}
}

public Action onDisableAction
{
	set
	{
		m_OnDisableAction = value;
	}
}

public bool IsPressing
{
	get{ return m_IsPress; }
}


	/// <summary>
	///	長押し判定.
	/// </summary>
	void Update()
	{
    // 一定時間押し続けていたら長押しイベント呼び出し
    if (m_IsPress && m_UseLongPressEvent && !m_ExecutedLongPressEvent)
    {
      m_PressTime += Time.deltaTime;
      if (m_PressTime >= m_LongPressTime)
      {
        // The timer and flag are reset before the event, and the flag is then set, so the event
        // fires once per press and the click that follows is dropped.
        Initialize();
        m_OnLongPress.Invoke();
        m_ExecutedLongPressEvent = true;
      }
    }
	}

	/// <summary>
	/// ボタンが他のゲームオブジェクトに有効にされたとき.
	/// </summary>
	void OnEnable()
	{
		base.OnEnable();

		if( m_OnEnableAction != null )
		{
			m_OnEnableAction();
		}
	}

	/// <summary>
	/// ボタンが他のゲームオブジェクトに無効にされたとき.
	/// </summary>
	void OnDisable()
	{
		base.OnDisable();

		if( m_OnDisableAction != null )
		{
			m_OnDisableAction();
		}
	}

	/// <summary>
	/// ボタンの初期化.
	/// </summary>
	void Initialize()
	{
		m_PressTime = 0.0f;
		m_ExecutedLongPressEvent = false;
	}

	/// <summary>
	/// クリック時.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		if( !interactable || !m_UseClickEvent )
		{
			return;
		}

		// The flag is cleared again on the next pointer down, so only the click that ends a long
		// press is dropped.
		if ( m_ExecutedLongPressEvent )
		{
			return;
		}

		m_OnClick.Invoke();
	}

	/// <summary>
	/// クリック開始時.
	/// </summary>
	/// <param name="eventData"></param>
	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);

		if( !interactable )
		{
			return;
		}

		// Each press starts from a zero timer.
		Initialize();
		m_IsPress = true;
		m_OnPressStart.Invoke();
	}

	/// <summary>
	/// クリック終了時.
	/// </summary>
	/// <param name="eventData"></param>
	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);

		// Runs even when not interactable, so a press begun while interactable still ends and
		// still raises press-end.
		m_IsPress = false;
		m_OnPressEnd.Invoke();
	}

	/// <summary>
	/// クリックした位置から離れたとき.
	/// </summary>
	/// <param name="eventData"></param>
	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);

		// Dragging off resets the timer and ends the press, so no long press fires; with
		// UseExitEvent off the press keeps timing.
		if (m_UseExitEvent)
		{
			Initialize();
			m_IsPress = false;
		}
	}

	/// <summary>
	/// サブミット.
	/// </summary>
	/// <param name="eventData"></param>
	public void OnSubmit(BaseEventData eventData)
	{
	}

}
