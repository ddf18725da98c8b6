/*
 * A circular menu whose rotation angle is driven by a hidden ScrollRect: scrolling maps the scroll
 * position onto an angle between the configured limits, and every UIRingMenuChild and UIBillboard
 * underneath is refreshed from it. Open, Close, SetSelectedState and SetSelectEndState only set
 * targets and a state. Update then eases the angle and local position toward those targets and
 * moves the state on: Open to Opened, Close to Closed, SelectCentering to Selected, and SelectEnd
 * back to Opened. When a selected child has m_RingMenuNext, that menu is opened with this one as
 * its parent, and a short click on it can end the parent's selection. Initialize must run before
 * Open, so both Awake and Update call it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 円形メニュークラス.<br />
/// UnityEngine.UI.ScrollRect版を使用.<br />
/// 
/// </summary>
public class UIRingMenu : MonoBehaviour
{
	/// <summary>
	/// 自動で次の値まで移動する際に指定する速さ
	/// </summary>
	protected const float AutoNextSpeed = 192.0f;

	// 次のメニュー開始位置オフセット角度
	public const float BaseAngleOffset = -90.0f;

	// メニューアニメ時間1
	public const float OpenAnimeTime = 0.125f;

	// メニューアニメ時間2
	public const float CloseAnimeTime = 0.125f;

	// メニューアニメ時間3
	public const float SelectedAnimeTime = 0.33f;

	// 仮想スクロール用の制御RectTransform
	[SerializeField]
	public ScrollRect m_ScrollRect;

	// 仮想スクロールの拡大率
	[SerializeField]
	private float m_ScrollRectMag = 1.0f;

	// 回転制御オブジェクト
	[SerializeField]
	private GameObject m_RotationRoot;

	// 背景オブジェクト
	[SerializeField]
	private Image m_Background;

	// 制御初期角度
	[SerializeField]
	public float m_StartAngle;

	/// <summary>
	/// 回転角度の制限.
	/// </summary>
	[System.Serializable]
	public class AngleLimit
	{
		/// <summary>
		/// Angles in degrees: OpenBase clamps the opening angle into Min..Max, and the scroll maps
		/// its top to Min and spans the absolute difference between the two.
		/// </summary>
		public float Min;
		public float Max;
	}

	// 回転角度の制限
	[SerializeField]
	public AngleLimit m_LimitAngle;

	// 開く際の回転角度の制限
	[SerializeField]
	public AngleLimit m_LimitOpenAngle;

	// 閉じる際に行うクリック判定を無効とみなす移動距離閾値
	[SerializeField]
	public float m_ClickDisableDragDistance = 32.0f;

	/// <summary>
	/// 子が選択された際に中央に揃える機能を有効にするか.
	/// </summary>
	[SerializeField]
	private bool m_IsSelectedCentering = false;

	// 子の距離
	[SerializeField]
	public float m_ChildDistance = 200.0f;

	// 開く際の子の距離
	[SerializeField]
	public float m_ChildOpenDistance = 200.0f;

	// 子選択時の位置オフセット
	[SerializeField]
	public Vector3 m_SelectedLocalPositionOffset = Vector3.zero;

	// 子選択時の拡大率
	[SerializeField]
	public float m_SelectedScale = 1.0f;

	// 子未選択時の縮小率
	[SerializeField]
	public float m_DeselectedScale = 1.0f;

	// クリックでメニューを閉じることを可とする
	[SerializeField]
	public bool m_IsClickClose = false;

	// 閉じた際に非アクティブとする
	[SerializeField]
	public bool m_IsClosedHide = false;

	/// <summary>
	/// 子の角度の計算値をリンクする(trueだと角度計算が連動する).
	/// </summary>
	[SerializeField]
	public bool m_IsChildAngleLink = true;

	/// <summary>
	/// 次のメニュー開始位置を子の選択位置とする.
	/// </summary>
	[SerializeField]
	private bool m_IsNextMenuOpenPositionClickChild = false;

	/// <summary>
	/// 開くアニメの種類.
	/// </summary>
	public enum OpenAnimeType
	{
		SlideOpen,
		FrameIn,
	}

	/// <summary>
	/// メニューの状態.
	/// </summary>
	protected enum State
	{
		Open,       // 開く
		Opened,     // 開いた
		Close,      // 閉じる
		Closed,     // 閉じた

		SelectCentering,	// 選択中央移動中
		Selected,			// 選択
		SelectEnd,			// 選択終了
	}

	// メニュー状態
	protected State m_State = State.Close;

	// 初期化処理されたか
	protected bool m_IsInitialize;

	// 初期位置
	protected Vector3 m_OriginalLocalPosition;

	// 親輪メニュー
	protected UIRingMenu m_ParentRingMenu;

	// 仮想スクロールの基本サイズ
	protected float m_ScrollBaseY = 100.0f;

	// 制御用EventEventTrigger
	protected EventTrigger m_EventTrigger;

	/// <summary>
	/// メニュー開いた際のイベント.
	/// </summary>
	[System.Serializable]
	public class RingMenuOpenEvent : UnityEvent<UIRingMenuChild[]>
	{
	}; // RingMenuOpenEvent

	/// <summary>
	/// メニュー閉じた際のイベント.
	/// </summary>
	[System.Serializable]
	public class RingMenuCloseEvent : UnityEvent
	{
	}; // RingMenuCloseEvent

	/// <summary>
	/// メニュー子の選択イベント.
	/// </summary>
	[System.Serializable]
	public class RingMenuSelectedEvent : UnityEvent<UIRingMenuChild>
	{
	}; // RingMenuSelectedEvent

	/// <summary>
	/// メニュー子の非選択イベント.
	/// </summary>
	[System.Serializable]
	public class RingMenuDeselectedEvent : UnityEvent<UIRingMenuChild>
	{
	}; // RingMenuDeselectedEvent

	// メニュー開いた際のイベント
	[SerializeField]
	public RingMenuOpenEvent onOpened;

	// メニュー閉じた際のイベント
	[SerializeField]
	public RingMenuCloseEvent onClosed;

	// メニュー子の選択イベント
	[SerializeField]
	public RingMenuSelectedEvent onChildSelected;

	// メニュー子の非選択イベント
	[SerializeField]
	public RingMenuDeselectedEvent onChildDeselected;

	// 初期位置
	protected Vector3 m_InitLocalPosition;

	// 初期回転
	protected Quaternion m_InitRotate;

	// 現在の角度
	protected float m_CurrentAngle = 0.0f;

	// 移動先角度
	protected float m_ToAngle = 0.0f;

	// 角度の移動スピード
	protected float m_AngleMoveSpeed = 0.0f;

	// 位置移行アニメ
	protected bool m_IsLocalPositionMove = false;

	// 移動元
	protected Vector3 m_LocalPositionMoveFrom;

	// 移動先
	protected Vector3 m_LocalPositionMoveTo;

	// 移動時間経過
	protected float m_LocalPositionMoveTimer = 0.0f;

	// 移動時間
	protected float m_LocalPositionMoveTimeMax = 0.0f;

	// 移動前の遅延時間
	protected float m_LocalPositionMoveDelay = 0.0f;

	// 選択中の子
	protected UIRingMenuChild m_SelectedChild;

	// 派生先メニュー
	protected UIRingMenu m_NextMenu;

	// ポインターの押下判定
	protected bool m_IsPointerDown = false;

	// ポインターの押下位置
	protected Vector2 m_PointerDownPosition = Vector2.zero;

	// 閉じた際に強制的に非アクティブとする
	protected bool m_IsForceCloseHide = false;

	// キャンバスのスケール値
	protected float m_CanvasScale = 1.0f;

	// 次のメニューの開始位置
	protected Vector3 m_NextMenuOpenPosition = Vector3.zero;

	/// <summary>
	/// 開いているか.
	/// </summary>
	public bool IsOpened
	{
		// Only the plain Opened state counts, so while a child is being selected or the menu is
		// animating, this is false and click-to-close is ignored.
		get
		{
			return ( m_State == State.Opened );
		}
	}

	/// <summary>
	/// 選択されているか.
	/// </summary>
	public bool IsSelected
	{
		// Becomes true only once centering has finished, any next menu has been opened and
		// onChildSelected has fired.
		get
		{
			return ( m_State == State.Selected );
		}
	}

	/// <summary>
	/// 制御中の角度を取得.
	/// </summary>
	public float CurrentAngle
	{
		get
		{
			return m_CurrentAngle;
		}
	}

	/// <summary>
	/// 位置.
	/// </summary>
	public Vector3 OriginalPosition
	{
		get
		{
			return m_OriginalLocalPosition;
		}
	}

	/// <summary>
	/// 開始関数.
	/// 
	/// 制御処理の初期化
	/// </summary>
	void Awake()
	{
		// Initialize is guarded by m_IsInitialize, so whichever of Awake or Update reaches it
		// first does the work exactly once.
		this.Initialize();
	}

	/// <summary>
	/// 開始関数.
	/// </summary>
	void Start()
	{
	}

	/// <summary>
	/// 更新関数.
	/// </summary>
	void Update()
	{
		if ( !m_IsInitialize )
		{
			// On the frame that initializes, no animation or state handling runs.
			this.Initialize();
			return;
		}

		//	角度の自動制御を行う
		if ( App.Math.AlmostEquals( m_ToAngle, m_CurrentAngle, 1.0f ) == false )
		{
			// Moves the angle at a constant speed toward m_ToAngle and snaps when it passes it; at
			// 192 degrees per second and 60 frames per second that is 3.2 degrees a frame, so 0 to
			// 90 takes about 0.47 s.
			bool IsEnd = false;
			// While closing, the speed is 192 × 8 = 1536 degrees per second; m_AngleMoveSpeed is
			// only raised to this value here and is reset to zero on arrival.
			float AnimeSpeed = (m_State == State.Close)? (AutoNextSpeed * 8.0f) : AutoNextSpeed;
			if( m_AngleMoveSpeed < AnimeSpeed )
			{
				m_AngleMoveSpeed = AnimeSpeed;
			}

			//	値が大きくなる方向。
			if ( m_ToAngle > m_CurrentAngle )
			{
				//	増やす
				m_CurrentAngle += m_AngleMoveSpeed * UnityEngine.Time.deltaTime;

				//	移動情報が超えていないか？
				if ( m_ToAngle <= m_CurrentAngle )
				{
					IsEnd = true;
				}
			}
			//	値が小さくなる方向。
			else
			{
				//	減らす
				m_CurrentAngle -= m_AngleMoveSpeed * UnityEngine.Time.deltaTime;

				//	移動情報が超えていないか？
				if ( m_ToAngle >= m_CurrentAngle )
				{
					IsEnd = true;
				}
			}

			//	確実に値に合わせる
			if ( IsEnd )
			{
				// Overshoot is clamped away so later frames see an exact match and stop rotating.
				m_CurrentAngle = m_ToAngle;
				m_AngleMoveSpeed = 0.0f;
			}

			//	回転更新
			this.UpdateRotation();
		}

		//	位置の自動制御を行う
		if ( m_IsLocalPositionMove )
		{
			// The delay set by SetMove is counted down first; the interpolation timer starts only
			// once it reaches zero.
			if ( m_LocalPositionMoveDelay > 0.0f )
			{
				m_LocalPositionMoveDelay -= UnityEngine.Time.deltaTime;
			}
			else
			{
				m_LocalPositionMoveTimer += UnityEngine.Time.deltaTime;
				if ( m_LocalPositionMoveTimeMax > m_LocalPositionMoveTimer )
				{
					// Linear interpolation: moving from x 0 to x 100 over 0.125 s gives x 50 when
					// the timer reaches 0.0625 s.
					this.transform.localPosition = ( ( m_LocalPositionMoveTo - m_LocalPositionMoveFrom ) * m_LocalPositionMoveTimer / m_LocalPositionMoveTimeMax ) + m_LocalPositionMoveFrom;
				}
				else
				{
					this.transform.localPosition = m_LocalPositionMoveTo;

					m_IsLocalPositionMove = false;
				}
			}
		}

		//	状態に応じて終了を判定
		if ( ( m_State == State.Open || m_State == State.Close ) )
		{
			// Only active children are checked; with none, the animation counts as finished and
			// the state changes as soon as the position move ends.
			bool IsEndAnime = true;
			UIRingMenuChild[] RingMenuChildList = this.transform.GetComponentsInChildren<UIRingMenuChild>();
			foreach ( UIRingMenuChild RingMenuChild in RingMenuChildList )
			{
				if ( RingMenuChild.isAnimeEnded == false )
				{
					IsEndAnime = false;
				}
			}

			//	終了したので状態を移行する
			if ( ( IsEndAnime == true ) && ( m_IsLocalPositionMove == false ) )
			{
				if ( m_State == State.Open )
				{
					// The scroll object is turned back on here once the open animation is done.
					m_ScrollRect.gameObject.SetActive( true );

					m_State = State.Opened;
				}
				else
				{
					// m_IsForceCloseHide is set when a parent closes this menu as its next menu,
					// so it hides even if m_IsClosedHide is false.
					if ( m_IsForceCloseHide || m_IsClosedHide )
					{
						this.gameObject.SetActive( false );
						m_IsForceCloseHide = false;
					}
					m_State = State.Closed;
				}
			}
		}
		else if ( m_State == State.Closed )
		{
			// A closed menu skips all further state handling, though angle and position easing
			// above still run.
			return;
		}
		else if ( m_State == State.SelectCentering )
		{
			// The same one degree tolerance as the rotation code is used here, because the rotation
			// code stops turning once the current angle is within it.
			if ( App.Math.AlmostEquals( m_ToAngle, m_CurrentAngle, 1.0f ) )
			{
				// When centering is off, m_ToAngle is normally already at the current angle, so
				// this branch runs on the next Update.
				if ( m_SelectedChild.m_RingMenuNext != null )
				{
					//	次のメニューがあればゲームオブジェクトをアクティブへ指定
					m_SelectedChild.m_RingMenuNext.gameObject.SetActive( true );

					//	親メニューを更新
					m_SelectedChild.m_RingMenuNext.SetParentRingMenu( this );

					if ( m_IsNextMenuOpenPositionClickChild == true )
					{
						m_SelectedChild.m_RingMenuNext.Open( m_NextMenuOpenPosition, m_SelectedChild.m_RingMenuNext.m_StartAngle );
					}
					else
					{
						// The next menu opens at its own start angle plus this menu's current
						// angle plus the child's angle, for example 0 + 30 + 45 = 75, before
						// OpenBase clamps it.
						m_SelectedChild.m_RingMenuNext.Open( m_SelectedChild.m_RingMenuNext.m_StartAngle + m_CurrentAngle + m_SelectedChild.m_Angle );
					}
					m_NextMenu = m_SelectedChild.m_RingMenuNext;
				}

				//	アニメーションの終了を待ったので、イベントを送信する
				if( onChildSelected != null )
				{
					// The event is sent only after centering, so listeners see the menu at rest.
					onChildSelected.Invoke( m_SelectedChild );
				}

				m_State = State.Selected;
			}
		}
		else if ( m_State == State.SelectEnd )
		{
			if ( ( m_IsLocalPositionMove == false ) && ( m_SelectedChild == null ) )
			{
				// Waits for the move back to m_InitLocalPosition, then returns every child,
				// inactive ones included, to Normal and reopens scrolling.
				UIRingMenuChild[] childList = this.transform.GetComponentsInChildren<UIRingMenuChild>( true );
				foreach ( UIRingMenuChild child in childList )
				{
					child.SetSelectStatus( UIRingMenuChild.SelectStatus.Normal );
				}

				m_ScrollRect.gameObject.SetActive( true );

				m_State = State.Opened;
			}
		}
	}

	/// <summary>
	/// ポインター押下時のトリガーイベント
	/// </summary>
	public void OnRingMenuPointerDown( BaseEventData baseEventData )
	{
		// クリック時の値を抽出
		Vector2 sizeDelta = iPhoneScreen.GetTouchScaler();
		// The down position is stored already scaled by iPhoneScreen.GetTouchScaler so that
		// pointer-up can compare it in the same units.
		PointerEventData PointerData = baseEventData as PointerEventData;
		Vector2 ClickPosition = PointerData.position;
		ClickPosition.x *= sizeDelta.x;
		ClickPosition.y *= sizeDelta.y;
		m_PointerDownPosition = ClickPosition;
		m_IsPointerDown = true;
		Debug.Log( "OnRingMenuPointerDown=" + ClickPosition );
	}

	/// <summary>
	/// ポインター解放時のトリガーイベント
	/// </summary>
	public void OnRingMenuPointerUp( BaseEventData baseEventData )
	{
		// クリック時の値を抽出
		PointerEventData PointerData = baseEventData as PointerEventData;
		Vector2 ClickPosition = PointerData.position;
		Debug.Log( "OnRingMenuPointerUp=" + ClickPosition + ": this.IsOpened=" + this.IsOpened + " : this.m_IsClickClose=" + this.m_IsClickClose );

		// 開いている状態でかつクリック判定内で押下がされている
		if ( m_IsPointerDown == true )
		{
			// Only a press that began on this menu and is released while it is Opened with
			// m_IsClickClose set is treated as a close click.
			if ( ( this.IsOpened == true ) && ( m_IsClickClose == true ) )
			{
				Vector2 sizeDelta = iPhoneScreen.GetTouchScaler();
				ClickPosition.x *= sizeDelta.x;
				ClickPosition.y *= sizeDelta.y;
				// A press at (100, 100) released at (120, 115) gives 25, within the default 32, so
				// it closes; a longer drag is taken as a scroll.
				float Mag = Vector2.Distance( ClickPosition, m_PointerDownPosition );
				if ( Mag <= m_ClickDisableDragDistance )
				{
					if ( m_ParentRingMenu != null )
					{
						// Tells the parent menu to drop its selection so it returns to Opened once
						// this menu starts closing.
						m_ParentRingMenu.SetSelectEndState( null );
					}
					this.Close();
				}
			}
		}

		m_IsPointerDown = false;
	}

	/// <summary>
	/// スクロール値が変わった時
	/// </summary>
	protected void OnScrollRectValueChange( Vector2 value )
	{
		//	スクロールの値を抽出
		float ScrollValue = 1.0f - value.y;
		// value.y of 1 is the scroll top and maps to Min; with limits -45 to 45 and value.y 0.25,
		// the angle is 0.75 × 90 − 45 = 22.5.
		float Span = Mathf.Abs( m_LimitAngle.Max - m_LimitAngle.Min );
		float Val = 0.0f;
		Val = ( Span * ScrollValue ) + m_LimitAngle.Min;
		m_ToAngle = Val;
		// Setting both the current and target angles keeps the easing in Update from pulling
		// against the user's scroll.
		m_CurrentAngle = m_ToAngle;

		//	回転を更新する
		this.UpdateRotation();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize()
	{
		if ( m_IsInitialize )
		{
			return;
		}

		//	Canvasのスケール値を算出
		m_CanvasScale = Screen.height / iPhoneScreen.BaseScreenSizeY();

		//	仮想スクロールオブジェクトのイベント登録
		if ( m_ScrollRect != null )
		{
			//	元の値を格納
			Vector2 contentSizeDelta = m_ScrollRect.content.sizeDelta;
			// The unscaled content height is kept so that Close can restore it after
			// InitScrollPosition has enlarged it.
			m_ScrollBaseY = contentSizeDelta.y;

			//	ScrollRect のOnValueChangedを追加する。
			m_ScrollRect.onValueChanged.AddListener( this.OnScrollRectValueChange );
		}

		// EventTriggerの登録を行う
		EventTrigger et = this.gameObject.GetComponent<EventTrigger>();
		if ( et == null )
		{
			// The pointer-up and pointer-down entries go on whichever EventTrigger was found or
			// added.
			et = m_ScrollRect.gameObject.AddComponent<EventTrigger>();
		}
		if ( et != null )
		{
			EventTrigger.Entry Entry = new EventTrigger.Entry();
			Entry.eventID = EventTriggerType.PointerUp;
			Entry.callback.AddListener( ( eventData ) => this.OnRingMenuPointerUp( eventData ) );
			et.triggers.Add( Entry );

			Entry = new EventTrigger.Entry();
			Entry.eventID = EventTriggerType.PointerDown;
			Entry.callback.AddListener( ( eventData ) => this.OnRingMenuPointerDown( eventData ) );
			et.triggers.Add( Entry );
		}

		//	子要素の初期化処理を行う
		UIRingMenuChild[] childList = this.transform.GetComponentsInChildren<UIRingMenuChild>( true );
		foreach ( UIRingMenuChild child in childList )
		{
			child.Initialize();
		}

		//	現在の制御を初期角度に合わせる
		m_ToAngle = m_CurrentAngle = m_StartAngle;

		//	初期位置を格納
		m_OriginalLocalPosition = this.transform.localPosition;
		// The position recorded here stays fixed; m_InitLocalPosition is overwritten on every
		// open.
		m_IsInitialize = true;
		m_State = State.Closed;
	}

	/// <summary>
	/// リングメニュー開く処理.
	/// </summary>
	/// <param name="openAngle">開く際の指定角度.</param>
	public void Open( float openAngle )
	{
		this.OpenBase( m_OriginalLocalPosition, openAngle );
	}

	/// <summary>
	/// リングメニュー開く処理.
	/// </summary>
	/// <param name="openPosition">中心位置.</param>
	/// <param name="openAngle">開く際の指定角度.</param>
	public void Open( Vector3 openPosition, float openAngle )
	{
		this.OpenBase( openPosition, openAngle );
	}

	/// <summary>
	/// リングメニュー開く処理(基本処理).
	/// </summary>
	/// <param name="openAngle">開く際の指定角度.</param>
	protected void OpenBase( Vector3 openPosition, float openAngle )
	{
		//	設定された値を制限に合わせる
		AngleLimit limitAngle = ( m_LimitOpenAngle.Min != m_LimitOpenAngle.Max )? m_LimitOpenAngle : m_LimitAngle;
		// The opening limit is used only when its Min and Max differ. LackAngle is how far the
		// request fell outside that limit, passed to children; with limits 0 to 90, 120 opens at
		// 90 with LackAngle 30, and −10 opens at 0 with LackAngle −10.
		float LackAngle = openAngle;
		if ( openAngle < limitAngle.Min )
		{
			openAngle = limitAngle.Min;
		}
		if ( openAngle > limitAngle.Max )
		{
			openAngle = limitAngle.Max;
		}
		LackAngle = LackAngle - openAngle;

		//	開く角度を指定
		m_ToAngle = m_CurrentAngle = openAngle;

		//	仮想スクロール部分を有効化
		m_ScrollRect.gameObject.SetActive( true );
		m_ScrollRect.enabled = true;

		//	初期回転を格納
		m_InitRotate = m_RotationRoot.transform.localRotation;
		UIRingMenuChild[] childList = this.transform.GetComponentsInChildren<UIRingMenuChild>( true );
		float AnimeTime = UIRingMenu.OpenAnimeTime;
		// If the open and normal child distances are within 1 of each other, children use a
		// shorter 0.1 s animation.
		if ( Mathf.Abs( m_ChildDistance - m_ChildOpenDistance ) < 1.0f )
		{
			AnimeTime = 0.1f;
		}
		foreach ( UIRingMenuChild child in childList )
		{
			child.Open( AnimeTime, LackAngle );
		}

		//	初期位置を格納
		this.transform.localPosition = m_InitLocalPosition = openPosition;
		//	開く際にメニュー移動
		this.SetMove( openPosition, UIRingMenu.OpenAnimeTime, UIRingMenu.OpenAnimeTime );

		//	新しい値で回転情報を更新する
		this.UpdateRotation();

		//	イベントを送信する
		if( onOpened != null )
		{
			onOpened.Invoke( childList );
		}

		//	スクロール位置を中央へ寄せる＞スクロールの大きさを変更する
		this.InitScrollPosition();

		//	背景が指定されていれば背景の表示を行う
		if ( m_Background != null )
		{
			m_Background.GetComponent<UIRingMenuBackground>().Show();
		}

		// The SetMove above starts and ends at openPosition, so it moves nothing. It still keeps
		// m_IsLocalPositionMove set through its 0.125 s delay and 0.125 s duration, so Update
		// stays in Open for at least about 0.25 s.
		m_State = State.Open;
	}

	/// <summary>
	/// リングメニュー閉じる処理.
	/// </summary>
	public void Close( bool isForceClosehide=false )
	{
		// Only a menu already in Close returns early; Closed and every other state run the full
		// close.
		if ( m_State == State.Close )
		{
			return;
		}

		//	次のメニューがアクティブだったら閉じる
		if ( m_SelectedChild != null )
		{
			if ( m_SelectedChild.m_RingMenuNext != null )
			{
				Debug.Log( "m_RingMenuNext.Close(true) = " + m_SelectedChild.m_RingMenuNext.name );
				// A nested menu is closed with forced hiding, so it deactivates once its own close
				// animation ends.
				m_SelectedChild.m_RingMenuNext.Close( true );
			}
		}

		UIRingMenuChild[] childList = this.transform.GetComponentsInChildren<UIRingMenuChild>( true );
		foreach ( UIRingMenuChild child in childList )
		{
			child.Close();
		}

		//	イベントを送信する
		if( onClosed != null )
		{
			onClosed.Invoke();
		}

		// スクロール速度を停止する
		m_ScrollRect.velocity = Vector2.zero;

		//	仮想スクロール部分を無効化
		m_ScrollRect.enabled = false;
		//	仮想スクロール用のサイズを移行
		Vector2 contentSizeDelta = m_ScrollRect.content.sizeDelta;
		// Restores the content height recorded in Initialize, undoing the enlargement made by
		// InitScrollPosition.
		contentSizeDelta.y = m_ScrollBaseY;
		m_ScrollRect.content.sizeDelta = contentSizeDelta;
		// The scroll object stays inactive until Update reaches Opened again.
		m_ScrollRect.gameObject.SetActive( false );

		//	背景が指定されていれば背景の非表示を行う
		if ( m_Background != null )
		{
			m_Background.GetComponent<UIRingMenuBackground>().Hide();
		}

		m_State = State.Close;
	}

	/// <summary>
	/// 指定した子メニューを開く.
	/// </summary>
	public void OpenChild( string childName )
	{
		// A null or empty name, or one matching no child, leaves the menu unchanged.
		if ( string.IsNullOrEmpty( childName ) == true )
		{
			return;
		}

		UIRingMenuChild openChild = null;
		UIRingMenuChild[] childList = this.transform.GetComponentsInChildren<UIRingMenuChild>( true );
		foreach ( UIRingMenuChild child in childList )	//	子の一つ一つに対しての処理
		{
			// Matches the first child, inactive ones included, whose GameObject name equals
			// childName exactly.
			if ( childName.Equals( child.name ) == true )
			{
				openChild = child;
				break;
			}
		}

		//	子があれば指定を行う
		if ( openChild != null )
		{
			this.SetSelectedState( openChild );
		}
	}

	//
	// 選択処理
	//
	/// <summary>
	/// 選択状態へ移行する.
	/// </summary>
	public void SetSelectedState( UIRingMenuChild selectChild )
	{
		Debug.Log( "SetSelectedState = " + selectChild.name );
		UIRingMenuChild[] childList = this.transform.GetComponentsInChildren<UIRingMenuChild>( true );
		foreach ( UIRingMenuChild child in childList )
		{
			// Every child is first marked Deselected so that only the chosen one ends up Selected.
			child.SetSelectStatus( UIRingMenuChild.SelectStatus.Deselected );
		}
		selectChild.SetSelectStatus( UIRingMenuChild.SelectStatus.Selected );

		//	メニュー移動を実施
		this.SetMove( m_InitLocalPosition + m_SelectedLocalPositionOffset, UIRingMenu.SelectedAnimeTime, 0.0f );

		//	選択中の子を格納
		m_SelectedChild = selectChild;

		//	選択中の子より新しい生成位置を指定
		if ( m_IsNextMenuOpenPositionClickChild == true )
		{
			m_NextMenuOpenPosition = selectChild.transform.localPosition + m_OriginalLocalPosition + m_SelectedLocalPositionOffset;
		}

		//	指定された子の位置に制御値を移動させる
		if ( m_IsSelectedCentering == true )
		{
			// DeltaAngle gives the shortest signed turn, so the target can leave −180..180. With
			// the current angle at 170 and the child at 160, the target −160 gives a delta of 30
			// and m_ToAngle becomes 200.
			float MoveVal = Mathf.DeltaAngle( m_CurrentAngle, -selectChild.m_Angle );
			m_ToAngle = m_CurrentAngle + MoveVal;
		}

		// Update finishes the selection once the angle settles, even if the position move is still
		// running.
		m_State = State.SelectCentering;
	}

	/// <summary>
	/// 選択終了状態へ移行する.
	/// </summary>
	public void SetSelectEndState( UIRingMenuChild selectChild )
	{
		//	派生先が開いていたら閉じる
		if ( m_NextMenu != null )
		{
			// m_NextMenu is not cleared here, so each later end-of-selection closes it again.
			m_NextMenu.Close( false );
		}

		//	メニュー移動を実施
		this.SetMove( m_InitLocalPosition, UIRingMenu.SelectedAnimeTime, 0.0f );

		//	イベントを送信する
		if( onChildDeselected != null )
		{
			onChildDeselected.Invoke( m_SelectedChild );
		}

		//	指定された子が同じだったら選択を解除する
		if ( selectChild == null || m_SelectedChild.Equals( selectChild ) )
		{
			// A null argument or the same child ends the selection; Update then returns to Opened
			// after the move back.
			m_SelectedChild = null;
			m_State = State.SelectEnd;
		}
		else
		{
			// A different child switches the selection directly without passing through Opened.
			m_SelectedChild = selectChild;
			this.SetSelectedState( m_SelectedChild );
		}
	}

	/// <summary>
	/// スクロール位置を初期化する.
	/// </summary>
	protected void InitScrollPosition()
	{
		//	スクロールの表示サイズを考慮して仮想スクロール用のサイズを調整する
		Vector2 contentSizeDelta = m_ScrollRect.content.sizeDelta;
		// Enlarges the content by the angle span times m_ScrollRectMag and the touch scale. With
		// span 90 and both factors at 1, the height grows by 90; a current angle halfway through
		// the range with pivot.y 0.5 puts the content at y 0.
		float Span = Mathf.Abs( m_LimitAngle.Max - m_LimitAngle.Min );
		float ScrollEx = Span * m_ScrollRectMag * iPhoneScreen.GetTouchScaler().y;
		contentSizeDelta.y = m_ScrollBaseY + ScrollEx;
		m_ScrollRect.content.sizeDelta = contentSizeDelta;

		//	初期位置に近い値を取るべく現在回転の位置に合わせた値を算出
		Vector3 pos = m_ScrollRect.content.transform.localPosition;
		float Val = m_CurrentAngle - m_LimitAngle.Min;
		float ScrollVal = Val / Span;
		// The term using pivot.y shifts the content so that its position lines up with the current
		// angle for any pivot.
		pos.y = ( ScrollEx * ScrollVal ) - ( ScrollEx * ( 1 - m_ScrollRect.content.pivot.y ) );
		m_ScrollRect.content.transform.localPosition = pos;
	}

	/// <summary>
	/// 回転値を更新する.
	/// </summary>
	protected void UpdateRotation()
	{
		//	子の位置更新
		UIRingMenuChild[] childList = this.transform.GetComponentsInChildren<UIRingMenuChild>( true );
		// Children are refreshed inactive ones included, while billboards below are gathered only
		// from active objects.
		foreach ( UIRingMenuChild child in childList )
		{
			child.UpdatePosition();
		}

		//	ビルボード位置更新
		UIBillboard[] Billboards = this.GetComponentsInChildren<UIBillboard>();
		foreach ( UIBillboard Child in Billboards )
		{
			Child.UpdateRotation();
		}
	}

	/// <summary>
	/// 移動設定.
	/// </summary>
	protected void SetMove( Vector3 toLocalPosition, float maxtime, float delay=0.0f )
	{
		// The start is the current local position, so calling this during a move restarts smoothly
		// from where the menu is.
		m_IsLocalPositionMove = true;
		m_LocalPositionMoveTimeMax = maxtime;
		m_LocalPositionMoveFrom = this.transform.localPosition;
		m_LocalPositionMoveTo = toLocalPosition;
		m_LocalPositionMoveTimer = 0.0f;
		m_LocalPositionMoveDelay = delay;
	}

	/// <summary>
	/// 親リングメニュー設定.
	/// </summary>
	protected void SetParentRingMenu( UIRingMenu parent )
	{
		// Set only from the parent's SelectCentering step; pointer-up uses it to end the parent's
		// selection.
		m_ParentRingMenu = parent;
	}
}
