/*
 * Holds per-item state for a scroll list: the data object, the GameObject currently showing it,
 * visibility and a virtual position kept apart from the real transform. The Set*Listener methods
 * wire the item's child buttons to a plain click, multi-select click or long-press callback, each
 * receiving this item. OnClickExec dispatches a click by hand, with multi-select taking
 * precedence.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// スクロール内コンテンツ情報保持クラス
/// </summary>
public class UIValiableScrollRectContent
{
	protected const float ClickFalseDistance = 32f;					//ドラッグ時間以上で移動量がこの距離以上でタッチフォールフラグをtrueに変更
	protected const float ClickFalseTime = 0.5f;					//ドラッグ時に移動量がこの距離以下でタッチフォールフラグをtrueに変更
	protected const float ClickFalseInertiaPower = 128f;

	public int Index;
	//UIValiableScrollComponentから設定するデータ
	public object Document;												//コンテンツドキュメント
	public GameObject ContentGameObject;								//コンテンツGameObject
	public int UseContentGameObjectNo;									//前のフレームで使用していたオブジェクトのインデックス
	public bool IsVisible;												//viweportの内部にあるか
	public Vector3 VirtualLocalPosition;								//UIValiableScrollComponentが管理する仮想のローカル座標
	//コンテンツ生成時のクリックイベントの登録に使用する
	protected UIValiableScroll.OnClickContentDelegate OnClickContent;
	public delegate void OnClickContentMultiSelectDelegate(UIValiableScrollRectContent thisObj);
	protected OnClickContentMultiSelectDelegate OnClickContentMultiSelect;
	protected UIValiableScroll.OnLongPressContentDelegate OnLongPressContent;

	public int Flags;
	public bool IsInitialize;
	/// <summary>
	/// Gates the plain click lambda and OnClickExec; the multi-select lambda and long-press path do
	/// not check it.
	/// </summary>
	public bool IsClickEnable = true;

	protected UIValiableScroll m_ParentScroll;

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
	}

	/// <summary>
	/// 位置を設定
	/// </summary>
	/// <param name="x">This x value.</param>
	/// <param name="y">This y value.</param>
	public void SetVirtualPosition(float x, float y)
	{
		// Z is always zeroed, so only x and y of the virtual position carry meaning.
		this.VirtualLocalPosition = new Vector3(x, y, 0f);
	}

	/// <summary>
	/// UIValiableScrollRectが管理するコンポーネントに登録
	/// </summary>
	/// <param name="listener">Listener.</param>
	public void SetClickListener(UIValiableScroll.OnClickContentDelegate listener)
	{
		this.OnClickContent = listener;
		// Looked up only here, so m_ParentScroll stays null until this method runs.
		m_ParentScroll = ContentGameObject.GetComponentInParent<UIValiableScroll>();

		// Passing true includes inactive buttons, unlike the other two registration methods, which
		// only see active ones.
		Button[] allButton = this.ContentGameObject.GetComponentsInChildren<Button>(true);
		foreach (var button in allButton)
		{
			// With a null listener the buttons keep whatever listeners they already had.
			if (OnClickContent != null)
			{
				Debug.Log("UIValiableScroll RemoveAllListeners=" + button.name);
				// Clearing first keeps repeated calls from stacking several callbacks on one
				// button.
				button.onClick.RemoveAllListeners();
				button.onClick.AddListener(() =>
				{
					// Both conditions are read at click time, so toggling IsClickEnable later
					// takes effect without re-registering.
					if (IsClickEnable == true && OnClickContent != null)
					{
						OnClickContent(this);
					}
				});
			}
		}
	}

	/// <summary>
	/// UIValiableScrollRectMultiSelectが管理するコンポーネントに登録
	/// </summary>
	/// <param name="listener">Listener.</param>
	public void SetMultiSelectClickListener(OnClickContentMultiSelectDelegate listener)
	{
		this.OnClickContentMultiSelect = listener;
		// A null listener is still stored, which turns off the multi-select branch in OnClickExec,
		// but the buttons are left untouched.
		if (this.OnClickContentMultiSelect == null)
		{
			return;
		}
		Button[] allButton = this.ContentGameObject.GetComponentsInChildren<Button>();
		foreach (var button in allButton)
		{
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(() =>
			{
				if (OnClickContentMultiSelect != null)
				{
					OnClickContentMultiSelect(this);
				}
			});
		}
	}

	/// <summary>
	/// UIValiableLongPressedScrollRectが管理コンポーネントにコールバック登録
	/// </summary>
	/// <param name="listener"></param>
	public void SetLongPressListener(UIValiableScroll.OnLongPressContentDelegate listener)
	{
		OnLongPressContent = listener;

		if (OnLongPressContent == null)
		{
			return;
		}

		Button[] allButton = ContentGameObject.GetComponentsInChildren<Button>();
		foreach (Button button in allButton)
		{
			// Reuses an existing trigger or adds one, so each button ends up with a single trigger
			// component.
			UICustomTouchInputEventTrigger inputEventTrigger = button.gameObject.GetComponent<UICustomTouchInputEventTrigger>();
			if (inputEventTrigger == null)
			{
				inputEventTrigger = button.gameObject.AddComponent<UICustomTouchInputEventTrigger>();
			}
			// Replacing rather than appending keeps one OnLongPress handler per button across
			// repeated calls.
			inputEventTrigger.onLongPress.RemoveAllListeners();
			inputEventTrigger.onLongPress.AddListener(OnLongPress);
		}
	}

	/// <summary>
	/// 長押し時コールバック
	/// </summary>
	/// <param name="baseEventData"></param>
	protected void OnLongPress(BaseEventData baseEventData)
	{
		if (OnLongPressContent != null)
		{
			OnLongPressContent(this);
		}
	}

	/// <summary>
	/// クリック実行
	/// </summary>
	protected void OnClickExec()
	{
		if (IsClickEnable == false)
		{
			return;
		}

		//マルチセレクト
		if (OnClickContentMultiSelect != null)
		{
			// When the multi-select callback is set, the plain click callback and the press
			// animation are both skipped.
			OnClickContentMultiSelect(this);
			return;
		}

		OnClickContent(this);
		// Every active child button that has an Animator is put into its "Pressed" state; buttons
		// without one are skipped.
		Button[] allButton = ContentGameObject.GetComponentsInChildren<Button>();
		foreach (var button in allButton)
		{
			var animator = button.GetComponent<Animator>();
			if (animator == null)
			{
				continue;
			}
			animator.Play("Pressed");
		}
	}

	/// <summary>
	/// onClickと競合を避けるためにEventTrigger追加
	/// </summary>
	/// <param name="button">Button.</param>
	protected void AddClickEventTrigger(Button button)
	{
		// Disabling the Button stops its own click handling, and an EventTrigger is ensured in its
		// place; no entries are added here.
		button.enabled = false;
		EventTrigger clickEventTrigger = button.GetComponent<EventTrigger>();
		if (clickEventTrigger == null)
		{
			clickEventTrigger = button.gameObject.AddComponent<EventTrigger>();
		}
	}

	/// <summary>
	/// 指定で渡されたEventTriggerに未登録の場合のみ動的に追加をする
	/// </summary>
	/// <param name="eventTrigger">Event trigger.</param>
	/// <param name="eventType">Event type.</param>
	/// <param name="action">Action.</param>
	protected void AddNotExistEventTrigger(EventTrigger eventTrigger, EventTriggerType eventType, UnityEngine.Events.UnityAction<BaseEventData> action)
	{
		// Builds a fresh entry for eventType whose callback list holds only action.
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = eventType;
		entry.callback = new EventTrigger.TriggerEvent();
		entry.callback.AddListener(action);
		if (eventTrigger.triggers.Contains(entry) == false)
		{
			eventTrigger.triggers.Add(entry);
		}
	}
}
