/*
 * Runs a stack of menu dialogs, kept as a list whose last entry is the foreground dialog.
 * OpenDialog stores the open parameters and starts a coroutine that waits a frame and then gets
 * the dialog object in one of three ways: a dialog already in the scene, a new copy of a prefab,
 * or a loaded resource. StartDialog then adds the dialog to the list and opens it. Every frame,
 * Update advances each entry's state machine and removes entries that have ended. It then shows
 * the new topmost dialog again, or hides the dialog root and camera and fires the close callbacks
 * once the list is empty. Initialize runs lazily on the first Update and builds the id-to-dialog
 * dictionary that FindDialog reads.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// ---------------------------------------------------------------
// UI のメニューダイアログ管理
// ---------------------------------------------------------------
public class MenuDialogManager : App.SingletonMonoBehaviour<MenuDialogManager> {

	[SerializeField]
	private GameObject m_GachaPrefab	= null;

	// DialogRoot 特有のカメラ
	[SerializeField]
	private Camera[] m_CameraList = null;

	// DialogRoot 特有のキャンバススケーラー
	[SerializeField]
	private UnityEngine.UI.CanvasScaler[] m_CanvasScalerList = null;

	/// <summary>
	/// Parent for prefab and resource dialogs that are not system dialogs, and the place Initialize
	/// searches for dialogs already in the scene. It is switched on in StartDialog and off whenever
	/// the open list becomes empty.
	/// </summary>
	[SerializeField]
	private GameObject m_DialogRoot = null ;				// ダイアログ表示用ルート

	[SerializeField]
	private GameObject m_BackgroundObject = null ;			// ダイアログバックグラウンド (ここを使用する場合は常にタッチをブロックする)

	[SerializeField]
	private GameObject m_InputBlockObject = null ;			// ダイアログがオープン・クローズ中インプットブロック (ここに表示して使用すると切り替わり時はタッチブロックされない)

	[SerializeField]
	private GameObject m_ShortBackgroundObject = null ;		// ダイアログバックグラウンド (ここを使用する場合はBGOFF指定の時にタッチをブロックしない)

	[SerializeField]
	private GameObject m_TouchMaskObject = null;			// ダイアログオブジェクトを読み込んでいる間タッチをブロックするマスクオブジェクト

	/// <summary>
	/// An entry is registered in Initialize and found by FindDialogPrefabByName only if its name is
	/// the prefix plus an enum name. For ids in the game range, FindDialogPrefab reads it directly
	/// at index id minus 2, so the order of those entries matters.
	/// </summary>
	[SerializeField]
	public GameObject[] m_MenuDialogPrefabList = null;		// 非常駐ダイアログプレハブたち

	// ダイアログオープン時のパラメータ
	public class DialogOpenParameter {
		public MenuDialogId		DialogId;							// ダイアログID
		public OnDialogClose	OnDialogClose = null;				// ダイアログClose時コールバック
		public object			AnyOpenParameter = null;			// 任意のOpen時パラメータ
		/// <summary>
		/// When this is false, or when the dialog shows a sub-title bar, DialogOpen creates the
		/// short background (or the touch mask) and keeps it hidden instead of showing the full
		/// background.
		/// </summary>
		public bool				IsBackgroundShow = true;			// 背景を表示するか
	};

	// キャンバス種別
	public enum CanvasType {
		Dialog,
		Kind,
	};

	// ダイアログの開閉リクエスト発生時のコールバック
	public delegate void OnDialogClose( object result );
	/// <summary>
	/// Invoked by OpenDialog only while the open list is empty. Handlers are only ever added in
	/// this class.
	/// </summary>
	private  	Action		OnOpenCallback;
	/// <summary>
	/// Invoked when the open list becomes empty, either after removal in Update or in
	/// DestroyDialog.
	/// </summary>
	private event	Action		OnCloseCallback;
	
	[HideInInspector]
	public bool		m_IsPurchasing = false;
	
	protected readonly string m_MenuDialogNamePrefix = "MenuDialog";

	protected bool									m_IsInitialize	= false;
	/// <summary>
	/// Filled by Initialize. Ids whose prefabs are in m_MenuDialogPrefabList map to null, so
	/// FindDialog falls through to creating them; scene dialogs map to their component.
	/// Dictionary.Add throws on a repeated key, so each id may come from only one source.
	/// </summary>
	protected Dictionary< MenuDialogId, MenuDialogBehaviour >	m_DialogDict	= null;
	
	// 開くダイアログの情報
	protected List< DialogOpenParameter >		m_CurrentDialogOpenParameterList	= new List< DialogOpenParameter >();

	/// <summary>
	/// Set to true whenever the dialog for the current open was instantiated rather than found in
	/// the scene. StartDialog copies it into the new entry so that DialogEnd destroys only
	/// instantiated dialogs. The coroutine resets it to false before each lookup.
	/// </summary>
	protected bool								m_IsCurrentDialogCloseDestroy		= false;

	// ダイアログを開く状態 (オープンクローズ処理中は複数ダイアログが同時に表示される)

	protected enum State {
		/// <summary>
		/// Normal path: Open, then Show, then Show_Loop, then Hide, then Close, then End. A dialog
		/// covered by a newer one goes from Show to Show_ForWait to Show_Wait, or from Show_Loop to
		/// Show_Wait. A dialog hidden without a close request stops in Hide_Wait. Both waiting
		/// states return through DialogShow when Update finds the entry on top again.
		/// </summary>
		Open,					// Open アニメーション中
		Show,					// Open アニメ完了
		Show_ForWait,			// Show前に次ダイアログ表示（こちらはアニメーション中に誰にもぶつからず消滅を確認して Show)
		Show_Loop,				// 開いている状態
		Show_Wait,				// 別のダイアログから閉じる通知を受ける状態（何もしない）
		Hide,					// Close アニメーション中
		Hide_Wait,				// 閉じてる状態だよ
		Close,					// Close アニメ完了
		End,					// 閉じた状態 (ダイアログ開閉コンテナから削除されている)
	};
	
	/// <summary>
	/// One entry per open dialog. The entry owns the background object it creates, and it owns the
	/// dialog object only when m_IsDestroy is set.
	/// </summary>
	protected class DialogOpenData {
		public	DialogOpenParameter		m_Parameter;		// ダイアログオープン時情報
		public	MenuDialogBehaviour		m_Dialog;			// ダイアログ
		public	GameObject				m_Background;		// バックグラウンドオブジェクト
		/// <summary>
		/// Checked when the Hide animation ends: true leads to Close and the close callback, false
		/// parks the entry in Hide_Wait so it can be shown again later.
		/// </summary>
		public	bool					m_IsClose;			// クローズリクエストが出ているか(ダイアログ終了やダイアログのOpen、HideなどStateの変更に依存するもの)
		public	bool					m_IsDestroy;		// Close時に削除するか (ダイアログ切り替え時は)
		public	State					m_State	= State.End;	// ダイアログ状態

		public DialogOpenData(DialogOpenParameter param, MenuDialogBehaviour dialog, bool closeDestroy ) {
			m_Parameter = param ;
			m_Dialog	= dialog ;
			m_IsDestroy	= closeDestroy ;
			m_State		= State.End ;
		}
		
		/// <summary>
		/// Update calls this once per frame, and DialogOpen calls it once right away. That
		/// immediate call turns Open into Show through DialogShow in the same frame. If the dialog
		/// object is gone in any active state, the entry goes straight to End.
		/// </summary>
		public void DialogUpdate() {
			
			// 状態別更新処理
			switch ( m_State ) {
			case State.Open:
				DialogShow();
				break;
			case State.Show:
				// 表示アニメーション終了を待つ
				if ( m_Dialog == null ) {
					DialogEnd();
				}
				else
				{
					// The entry enters Show_Loop, and OnOpenAnimEnd is called, only after both the
					// transition and the open animation have stopped.
					if (MenuTransition.IsMenuTransitionPlay(m_Dialog.gameObject) == false &&
					   MenuTransition.IsMenuTransitionAnimationPlay(m_Dialog.gameObject, MenuTransition.AnimePlayType.Open) == false)
					{
						m_Dialog.OnOpenAnimEnd();
						m_State = State.Show_Loop;
					}
				}
				break;
			case State.Show_ForWait:
				// 表示アニメーション終了を待つ
				if ( m_Dialog == null ) {
					DialogEnd();
				}
				else
				{
					if (MenuTransition.IsMenuTransitionPlay(m_Dialog.gameObject) == false &&
					  MenuTransition.IsMenuTransitionAnimationPlay(m_Dialog.gameObject, MenuTransition.AnimePlayType.Open) == false)
					{
						// A dialog that was still opening when a newer one covered it parks in
						// Show_Wait without OnOpenAnimEnd. OnUpdate is not called again until it
						// returns to the top.
						m_State = State.Show_Wait;
					}
				}
				break;
			case State.Show_Loop:
				// ダイアログ開いてます状態
				if ( m_Dialog == null ) {
					DialogEnd();
				}
				else
				{
					m_Dialog.OnUpdate();
				}
				break;
			case State.Show_Wait:
				// 表示中だけど、次ダイアログから戻ってきた場合
				break;
			case State.Hide:
				// 閉じるアニメーション終了を待つ
				if ( m_Dialog == null ) {
					DialogEnd();
				}
				else
				{
					if (MenuTransition.IsMenuTransitionPlay(m_Dialog.gameObject) == false &&
						MenuTransition.IsMenuTransitionAnimationPlay(m_Dialog.gameObject, MenuTransition.AnimePlayType.Close) == false)
					{
						// ただ見えなくしてるだけで Dialog 閉じるのはまだ待つ
						if ( m_Dialog != null )
						{
							// Only deactivated, not destroyed, so that a Hide_Wait entry can be
							// reactivated by DialogShow when the dialog above it closes.
							m_Dialog.gameObject.SetActive(false);
						}

						if ( m_Background != null ) {
							m_Background.SetActive(false);
						}

						// 閉じる要求が出ていたら Close、出ていない場合はウエイトへ (次のダイアログへ)
						if ( m_IsClose ) {
							m_State = State.Close;
						}
						else {
							m_State = State.Hide_Wait;
						}
					}
				}
				break;
			case State.Close:
				if ( m_Dialog == null ) {
					DialogEnd();
				}
				else
				{
					// Ok状態でクローズ要求
					var result = m_Dialog.Close();
					m_Dialog.gameObject.SetActive(false);

					// 終了時コールバック呼び出し
					if ( m_Parameter.OnDialogClose != null ) {
						DebugCommon.Log("Dialog close!!" );
						m_Parameter.OnDialogClose( result );
					}
				
					DialogEnd();
				}
				break;
			}
		}
		
		// ダイアログを開く
		public void DialogOpen() {
			m_Dialog.gameObject.SetActive(true);
			m_IsClose = false;

			// 背景表示するかどうかの判断
			bool isHaikeiOn = m_Parameter.IsBackgroundShow;
			if ( m_Dialog.IsSubTitleBarShow ) {
				// サブタイトルバー表示の場合は、
				isHaikeiOn = false;
			}

			if ( ( isHaikeiOn ) ) {
				// 背景生成
				var prefab = MenuDialogManager.Instance.DialogBackground;
				m_Background = MenuUtility.CreateObject( prefab, m_Dialog.transform.parent );
				m_Background.transform.SetAsFirstSibling();
				m_Background.SetActive(true); 
			} else {
				var prefab = MenuDialogManager.Instance.DialogShortBackground;
				// ショートバージョンが設定されていない場合は TouchMask-Obj を使用する
				if ( prefab == null ) {
					// If no short background prefab is set, the touch mask prefab is copied
					// instead.
					prefab = MenuDialogManager.Instance.DialogTouchMaskObject;
				}
				m_Background = MenuUtility.CreateObject( prefab, m_Dialog.transform.parent );
				m_Background.transform.SetAsFirstSibling();

				// それを非表示に
				m_Background.SetActive(false); 
			}
			
			// 背景アニメ
			MenuTransition.MenuTransitionPlay( m_Background.gameObject, MenuTransition.AnimePlayType.Open, 0.0f, 1.0f );

			// 背景は最下位に移動
			m_Background.transform.SetAsLastSibling();
			// The background is moved last here and the dialog is moved last after Open, so the
			// background ends up directly behind this dialog and in front of older ones. A
			// background that is not shown stays inactive; DialogShow may turn it on only after
			// Hide_Wait.
			if ( isHaikeiOn == false ) {
				m_Background.SetActive(false);
			}

			// Open を呼び出し
			m_Dialog.Open( m_Parameter.AnyOpenParameter);

			// ダイアログは最下位へ移動
			m_Dialog.transform.SetAsLastSibling();
			
			// Open中に
			m_State = State.Open;
			
			// Open処理の即時実行
			DialogUpdate();
		}
		
		// ダイアログ表示(Openからアニメーション終了後呼ばれる)
		public void DialogShow() {
			// A dialog already closing (its close asked for while the one above it was closing) goes on to its end.
			if ( m_IsClose ) {
				return;
			}
			// Reached first from Open, and later when Update finds the entry on top again: from
			// Hide_Wait after it was hidden, or from Show_Wait after it was covered. In any other
			// state the entry only drops to Show. For example, a Show_Loop entry goes back to Show
			// and calls OnOpenAnimEnd again once its animations are idle.
			if ( m_State == State.Open || m_State == State.Hide_Wait  || m_State == State.Show_Wait ) {	// Open と Hide からのアニメーション終了からのみ呼ばれる
				
				if ( m_Dialog != null ) {
					m_Dialog.gameObject.SetActive(true);
				}
				// Only Hide_Wait deactivated the background, so only that path turns it back on,
				// and only under the same rule DialogOpen used.
				if ( m_State == State.Hide_Wait && m_Background != null && m_Parameter.IsBackgroundShow && m_Dialog.IsSubTitleBarShow == false ) {
					m_Background.SetActive(true);
					MenuTransition.MenuTransitionPlay( m_Background.gameObject, MenuTransition.AnimePlayType.Open, 0.0f, 1.0f );
				}
				// A Show_Wait dialog never played its close animation, so it returns without
				// playing the open animation again.
				if ( m_State != State.Show_Wait ) {
					MenuTransition.MenuOpenCloseAnimationPlay( m_Dialog.gameObject, MenuTransition.AnimePlayType.Open, 0.0f, 1.0f );
					MenuTransition.MenuTransitionPlay( m_Dialog.gameObject, MenuTransition.AnimePlayType.Open, 0.0f, 1.0f );
				}
				
				// Open からの場合はダイアログの中身にパラメータを設定
				if ( m_State == State.Hide_Wait || m_State == State.Show_Wait ) {
					// OnForeground is called when returning from either waiting state. If a close
					// was requested meanwhile, OnShow is skipped and the state is left unchanged.
					m_Dialog.OnForeground();

					// Hide からの抜けの場合 Close リクエストが出ていたらスルー
					if (m_IsClose) {
						return;
					}
				}
				m_Dialog.OnShow();
			}
			m_State = State.Show;
		}
		
		// ダイアログを隠す
		public void DialogHide() {
			DebugCommon.Log("HideDialog = "+m_Parameter.DialogId);
			if ( m_Dialog != null ) {
				MenuTransition.MenuOpenCloseAnimationPlay(m_Dialog.gameObject, MenuTransition.AnimePlayType.Close, 0.0f, 1.0f);
				MenuTransition.MenuTransitionPlay(m_Dialog.gameObject, MenuTransition.AnimePlayType.Close, 0.0f, 1.0f);
				if ( m_Background != null ) {
					MenuTransition.MenuTransitionPlay( m_Background.gameObject, MenuTransition.AnimePlayType.Close, 0.0f, 1.0f);
				}
				m_Dialog.OnHide( null );
				// If the dialog object is null, neither the animations nor the state change
				// happen.
				m_State = State.Hide;
			}
		}
		
		// ダイアログを閉じるリクエスト
		public void DialogClose() {
			UnityEngine.Debug.Log("CloseDialog = "+m_Parameter.DialogId );
			
			// アニメーション開始に関係なく、close方向に再生させておく
			if ( m_Dialog != null ) {
				// 閉じる要求フラグを立てる
				m_IsClose = true;
				// m_IsClose is set before the hide so that the Hide state ends in Close and fires
				// the close callback rather than parking in Hide_Wait.
				DialogHide();
			}
		}

		// AndroidBackで送られてきた処理呼び出し
		public void ExecuteAndroidBackButton() {
			if ( m_Dialog != null ) {
				m_Dialog.OnAndroidBackButton();
			}
		}

		// ダイアログを終了する
		public void DialogEnd() {
			// Only instantiated dialogs are destroyed. Scene dialogs stay deactivated so that
			// FindDialog can reuse them. The background is always destroyed because it belongs to
			// this single open.
			if ( m_IsDestroy ) {
				// 動的生成のダイアログは削除
				if ( m_Dialog != null ) {
					GameObject.Destroy(m_Dialog.gameObject);
				}
				else {
					// 消し方にミスがあると、ディクショナリアクセスで null で参照されているダイアログへのアクセスに失敗する.
					UnityEngine.Debug.LogWarning("Dialog null");
				}
			}
			
			if ( m_Background != null ) {
				GameObject.Destroy(m_Background.gameObject);
			}
			
			// End makes Update remove this entry from the list on its next pass.
			m_State	= State.End;
		}
	};
	
	// ダイアログオープン状態
	protected List< DialogOpenData > m_DialogOpenDataList = new List< DialogOpenData >();

    // ダイアログを開いているかどうか
    public bool IsOpen {
        get {
            return m_DialogOpenDataList.Count > 0;
        }
    }

	// ダイアログの共通のバックグラウンド
	public GameObject	DialogBackground {	get { return m_BackgroundObject; }	}
	
	// ダイアログのインプットブロック
	public GameObject	DialogInputBlock {	get { return m_InputBlockObject; }	}
	
	// ダイアログオブジェクトを読み込んでいる間のタッチマスク
	public GameObject	DialogTouchMaskObject {	get { return m_TouchMaskObject; }	}

	public GameObject	DialogShortBackground {	get { return m_ShortBackgroundObject; }	}

	// オープン時に呼ばれるコールバックを追加
	public void	SetOpenCallback( Action onOpenCallback ) {
		// Handlers are combined with +=, so adding the same handler twice makes it run twice.
		OnOpenCallback += onOpenCallback;
	}

	// クローズ時に呼ばれるコールバックを追加
	public void	SetCloseCallback( Action onCloseCallback ) {
		OnCloseCallback += onCloseCallback;
	}
	

	protected override void OnAwake() {
		m_IsInitialize	= false; 
	}


	// GachaScene.プレハブを生成、配置する.
	public void CreateGachaScene() {
		// Makes a copy of m_GachaPrefab under the dialog root, with unit scale, and activates it.
		var gachaSceneObject = UnityEngine.Object.Instantiate(m_GachaPrefab);
		gachaSceneObject.transform.SetParent(m_DialogRoot.transform);
		gachaSceneObject.transform.localScale = Vector3.one;
		gachaSceneObject.gameObject.SetActive(true);
 	}

	// Update
	void Update() {
		// アクティブになったら初期化
		if ( m_IsInitialize == false ) {
			// Initialization happens on the first Update instead of in OnAwake.
			Initialize();
		}

		// ダイアログ状態の更新
		foreach ( var dialogData in m_DialogOpenDataList ) {
			// Every entry advances before any are removed, so entries that end this frame are
			// removed in the same frame.
			dialogData.DialogUpdate();
		}
		
		// 終了しているものをリストから除外
		bool bRemoveExec	= false;
		// The count is taken before removal, so the root and camera are switched off only on the
		// frame the list goes from non-empty to empty.
		int listCount = m_DialogOpenDataList.Count;
		// The loop walks backwards so that removing an entry does not skip the one after it.
		for ( int i=m_DialogOpenDataList.Count-1; i>=0; i-- ) {
			DialogOpenData data = m_DialogOpenDataList[i];
			if ( data.m_State == State.End ) {
				DebugCommon.Log("Remove dialog="+data.m_Parameter.DialogId);
				m_DialogOpenDataList.Remove( data );
				bRemoveExec = true;
			}
		}
		
		// ダイアログの削除が実行されていたら
		if ( bRemoveExec ) {
			// 最後尾のダイアログをアクティブへ (残り0個時も呼ばれるのでコールバック分岐に注意)
			if (m_DialogOpenDataList.Count > 0) {
				// The new top entry is shown again. For example, in a list [A in Show_Wait, B in
				// End], B is removed and A returns without an animation, getting OnForeground and
				// then OnShow.
				m_DialogOpenDataList[m_DialogOpenDataList.Count-1].DialogShow();
			}
			else {
				// すべてのダイアログが閉じた時にコールバック
				if (OnCloseCallback != null) {
					OnCloseCallback();
				}
			}
		}
		
        // ダイアログ全削除の判断.
		if ( listCount > 0 && m_DialogOpenDataList.Count == 0 ) {
            m_DialogRoot.SetActive(false);
            SetCanvasDialogEnable(false);
		}
	}

    /// <summary>
    /// ダイアログ描画用カメラとスケーラーの表示・非表示を切り替える
    /// </summary>
    public void SetCanvasDialogEnable(bool enable)
    {
        // 0番目のラインは描画カメラが割り当てられているもの
        if (m_CameraList[0] != null)
        {
            // The camera at index 0 and the scaler at index CanvasType.Dialog are the ones
            // switched. Both arrays must have those indexes even when the entries are null.
            m_CameraList[0].gameObject.SetActive(enable);
        }

        // スケーラーも制御.
        if (m_CanvasScalerList[(int)CanvasType.Dialog] != null)
        {
            m_CanvasScalerList[(int)CanvasType.Dialog].gameObject.SetActive(enable);
        }
    }

	// ダイアログを開く (タッチブロック有のBG付)
	public void OpenDialog( MenuDialogId dialogId, OnDialogClose onDialogClose=null, object arg=null, bool isbackgroundShow=true ) {

        // 何もダイアログが開かれていない場合に、コールバック呼び出し
        if (m_DialogOpenDataList.Count == 0 && OnOpenCallback != null) {
			// The count only includes dialogs already started. A second OpenDialog before the
			// first coroutine reaches StartDialog therefore fires this callback again.
			OnOpenCallback();
		}

        UnityEngine.Debug.Log("Dialog Open = "+dialogId);

        var param = new DialogOpenParameter();
		param.DialogId				= dialogId ;
		param.OnDialogClose			= onDialogClose ;
		param.AnyOpenParameter		= arg;
		param.IsBackgroundShow		= isbackgroundShow;

		// StartDialog finds this parameter by id with List.Find, which returns the first match.
		// Two pending opens of the same id therefore use their parameters in the order they were
		// added.
		m_CurrentDialogOpenParameterList.Add(param);

		// ダイアログオープン呼び出し
		StartCoroutine( DialogOpenCoroutine( dialogId ) );
	}

	// ダイアログを開く(隠れている一つ後ろのダイアログを消す、バッグボタン使う系に使用、バッグボタン使う系は基本ダイアログが一つしか開いていない)
	public void OpenDialog_CurrentDialogHide( MenuDialogId dialogId, OnDialogClose onDialogClose=null, object arg=null, bool isbackgroundShow=true )
	{
		// 一つ前のダイアログを隠す
		if ( m_DialogOpenDataList.Count > 0 ) {
			var dialogData = m_DialogOpenDataList[m_DialogOpenDataList.Count - 1];
			// The previous top entry has no close request, so it stops in Hide_Wait and is shown
			// again when the new dialog closes.
			dialogData.DialogHide();
		}

		// ダイアログオープン
		OpenDialog( dialogId, onDialogClose, arg, isbackgroundShow );
	}

	// カレントダイアログを閉じる (BACKキーなどから呼び出したいとき用 BG無しダイアログの場合は外から見えないタッチマスクも作らない)
	public void	CloseDialog() {
		// ダイアログを閉じる
		if ( m_DialogOpenDataList.Count > 0 ) {
			var dialogData = m_DialogOpenDataList[m_DialogOpenDataList.Count-1];
            // Only the topmost dialog is closed. Nothing happens if the list is empty.
            dialogData.DialogClose();
		}
	}

	// カレントダイアログにAndroidのバックボタンを通知する
	public void ExecAndroidBackButton()
	{
		if (m_DialogOpenDataList.Count > 0)
		{
			var dialogData = m_DialogOpenDataList[m_DialogOpenDataList.Count - 1];
			// The back button goes only to the topmost dialog's OnAndroidBackButton.
			dialogData.ExecuteAndroidBackButton();
		}
	}

	// 指定したダイアログを取って閉じる
	public void	CloseDialog( MenuDialogBehaviour dialog ) {
		foreach( var dialogData in m_DialogOpenDataList ) {
			// Only the first entry holding this dialog is closed.
			if ( dialogData.m_Dialog==dialog ) {
				dialogData.DialogClose();
				break;
			}
		}
	}

	// IDを指定して閉じる
	public void	CloseDialog( MenuDialogId id ) {
		foreach( var dialogData in m_DialogOpenDataList ) {
			// Searches from the oldest entry, so when an id is open more than once the lowest one
			// closes.
			if ( dialogData.m_Parameter.DialogId == id ) {
				dialogData.DialogClose();
				break;
			}
		}

	}

	// アニメ無しで強制削除
	public void	DestroyDialog( MenuDialogId id ) {
		// Removes the entry at once, with no animation and no OnDialogClose call. It destroys the
		// dialog object whatever m_IsDestroy says, and it does not show the dialog underneath
		// again. The root is hidden and OnCloseCallback fires before the objects are destroyed.
		DialogOpenData tmp	= null;
		foreach( var dialogData in m_DialogOpenDataList ) {
			if ( dialogData.m_Parameter.DialogId == id ) {
				tmp = dialogData;
				break;
			}
		}

		// 見つからなかった
		if ( tmp == null) {
			return ;
		}

		// ダイアログ全体リストから削除
		m_DialogOpenDataList.Remove(tmp);
		if ( m_DialogOpenDataList.Count == 0 ) {
			m_DialogRoot.SetActive(false);
			SetCanvasDialogEnable(false);
			if (OnCloseCallback != null) {
				OnCloseCallback();
			}
		}

		// 背景を削除
		GameObject.Destroy(tmp.m_Background.gameObject);

		// ダイアログを削除
		GameObject.Destroy(tmp.m_Dialog.gameObject);

		// ダイアログ削除
		tmp = null;
	}

	/// <summary>
	/// ダイアログを一括削除する.
	/// </summary>
	public  void	DestroyAllDialog() {
		// ダイアログを閉じる
		foreach( var dialogData in m_DialogOpenDataList ) {
			// Each entry is deactivated and ended, but stays in the list until the next Update
			// removes it. That pass hides the root and fires OnCloseCallback, with no
			// OnDialogClose calls.
			if ( dialogData.m_Dialog != null ) {
				dialogData.m_Dialog.gameObject.SetActive(false);
			}
			dialogData.DialogEnd();
		}
	}

	// すべて閉じる
	public void CloseAllDialog( Action endCallback ) {
		StartCoroutine( CloseAllDialogCoroutine(endCallback) );
	}

	private IEnumerator CloseAllDialogCoroutine( Action endCallback ) {
		// すべて閉じる
		for ( int i=m_DialogOpenDataList.Count-1; i>=0; i-- ) {
			var dialogData = m_DialogOpenDataList[i];
			// Dialogs close from the top down, one at a time. Each wait lasts until the entry
			// reaches End or loses its dialog object, and Update shows the next entry again before
			// it is closed in turn.
			dialogData.DialogClose();

			// 完全に Dialog が消えるまで待つ
			while ( dialogData != null && dialogData.m_Dialog != null && dialogData.m_State != State.End ) {
				yield return null;
			}
		}
		// endCallback runs one frame after the last close is seen to have finished.
		yield return null;

		// 終了コールバック
		if ( endCallback != null ) {
			endCallback();
		}
	}

	// 初期化
	protected void Initialize() {
		// Enum.GetNames and Enum.GetValues return items in the same value order, so index j in one
		// matches index j in the other.
		m_DialogDict = new Dictionary< MenuDialogId, MenuDialogBehaviour >();
		Array dialogEnums = Enum.GetValues( typeof(MenuDialogId) );
		String[] dialogNames = Enum.GetNames( typeof(MenuDialogId) );

		// 非常駐ダイアログ名検索
		for (int i = 0; i < m_MenuDialogPrefabList.Length; i++)
		{
			for (int j = 0; j < dialogNames.Length; j++)
			{
				// トップネーム付き
				string srcSideName = m_MenuDialogNamePrefix + dialogNames[j];

				if (m_MenuDialogPrefabList[i] != null && m_MenuDialogPrefabList[i].name.Equals(srcSideName))
				{
					// Dialogs from the prefab list are registered with a null value, which tells
					// FindDialog to create them from the prefab.
					m_DialogDict.Add((MenuDialogId)(int)dialogEnums.GetValue(j), null);
				}
			}
		}

		// ダイアログ走査
		var menuDialogList = m_DialogRoot.GetComponentsInChildren<MenuDialogBehaviour>(true);
		foreach ( var menuDialog in menuDialogList ) {
			// Dialog名検索
			int index = 0;
			// A scene dialog matches an id if its object name equals either the bare enum name or
			// the prefix plus that name. The first match ends the search.
			foreach( var name in dialogNames) {
				bool isFind = false;
				if (menuDialog.name.Equals(name) ) {
					isFind = true;
				}
				else
				{
					// トップネーム付き
					string srcSideName = m_MenuDialogNamePrefix + name;
					if ( menuDialog.name.Equals( srcSideName )) {
						isFind = true;
					}
				}


				if (isFind) {
					// 辞書登録
					MenuDialogId menuDialogId = (MenuDialogId)(int)dialogEnums.GetValue(index);
					m_DialogDict.Add( menuDialogId , menuDialog);
					break;
				}
				index++;
			}
			
			// Every scanned dialog is deactivated, whether or not it matched, so nothing shows
			// until it is opened.
			menuDialog.gameObject.SetActive(false);
		}
		
		// 背景を隠しておく
		if ( m_BackgroundObject != null ) {
			m_BackgroundObject.SetActive(false);
		}

		if (m_TouchMaskObject != null) {
			m_TouchMaskObject.SetActive(false);
		}

        // The dialog camera and scaler start switched off, and StartDialog switches them on.
        SetCanvasDialogEnable(false);

		m_IsInitialize	= true; 
	}

    /// <summary>
    /// ダイアログを検索する 見つからなかった場合はプレハブから生成する.
    /// </summary>
    protected MenuDialogBehaviour FindDialog(MenuDialogId dialogId)
    {
        MenuDialogBehaviour result = null;
        // TryGetValue leaves the result null both for ids that are missing and for prefab-list
        // ids, so both cases fall through to prefab creation.
        m_DialogDict.TryGetValue(dialogId, out result);

        // 見つからなかった
        if (result == null)
        {
            // prefab から作成
            GameObject prefab = FindDialogPrefab(dialogId);

			if (prefab != null) {
                // Marks this open as instantiated so that DialogEnd destroys the copy.
                m_IsCurrentDialogCloseDestroy = true;
                GameObject dialogObject = MenuUtility.CreateObject(prefab, null);
                result = dialogObject.GetComponent<MenuDialogBehaviour>();


				// システムキャンバス向けダイアログはシステムキャンバスを親に設定
				if ( dialogId <= MenuDialogId.SystemDialogLast &&
					MenuSysManager.Instance != null) {
					// Dialogs with ids up to SystemDialogLast go under the system canvas when
					// MenuSysManager exists and gives a canvas. Otherwise they keep no parent,
					// since the else below belongs only to the outer test.
					var parentCanvas = MenuSysManager.Instance.GetCanvas( MenuSysManager.CanvasTypes.System );
					if (parentCanvas != null) {
						result.transform.SetParent(parentCanvas.transform, false);
						result.transform.SetAsLastSibling();
					}
				}
				else {
					result.transform.SetParent(m_DialogRoot.transform, false);	// このDialogList.GameObject をダイアログの親に設定
				}

				var rt = result.transform as RectTransform;
				if (rt != null)
				{
					rt.anchoredPosition = Vector3.zero;
				}

				result.transform.localScale = Vector3.one;	// ルート、生成したダイアログのローカルスケールをリセットする.

				var scripts = result.GetComponentsInChildren<UIFitScreenScale>();
				foreach(var script in scripts)
				{
					// Each UIFitScreenScale under the copy is fitted after it is parented and
					// scaled, while it is still active.
					script.FitScreenExec();
				}

				// 確実にdisableの状態で返答する.
				result.gameObject.SetActive(false);
            }
        }

        // Returns null when neither the dictionary nor a prefab gives a dialog. The coroutine then
        // tries the resource path.
        return result;
    }

	// DialogIdからDialogPrefabを取得する
	protected GameObject FindDialogPrefab( MenuDialogId dialogId ) {
		// None never has a prefab. Other ids are sorted by range: system ids through
		// MenuSysManager, game ids through the list index, and two fixed numeric ranges by name
		// lookup.
		if ( dialogId == MenuDialogId.None ) {
			return null;
		}

		// システムキャンバス向けダイアログ
		else if ( dialogId <= MenuDialogId.SystemDialogLast &&
				MenuSysManager.Instance != null) {
			// リソースだけゲット
			return MenuSysManager.Instance.GetDialogPrefab( (int)dialogId );
		}
		// 非常駐ダイアログ
		else if ( MenuDialogId.SystemDialogLast < dialogId && dialogId <= MenuDialogId.GameDialogLast ) {
			// リソースだけゲット
			return m_MenuDialogPrefabList[ (int)dialogId - 2 ];
		}

		// 非常駐スキルダイアログ
		else if (128 <= (int)dialogId && (int)dialogId < 133)
		{
			// リソースだけゲット
			return FindDialogPrefabByName(dialogId);
		}

		// 非常駐レアメタル関連ダイアログ
		else if (133 <= (int)dialogId && (int)dialogId < 135)
		{
			// リソースだけゲット
			return FindDialogPrefabByName(dialogId);
		}

		// Ids outside every range get no prefab, which sends the open on to the resource load.
		return null;
	}
	// 名前から非常駐ダイアログプレハブを取得する
	private GameObject FindDialogPrefabByName( MenuDialogId dialogId ) {
		// The lookup name is the prefix plus the enum name, the same pattern Initialize uses.
		string prefabName = m_MenuDialogNamePrefix + Enum.GetName( typeof(MenuDialogId), dialogId );
		foreach ( var prefab in m_MenuDialogPrefabList ) {
			if ( prefab != null && prefab.name.Equals( prefabName ) ) {
				return prefab;
			}
		}
		return null;
	}
    /// <summary>
    /// ダイアログを始める.
    /// </summary>
    protected void StartDialog(MenuDialogBehaviour dialog, MenuDialogId dialogId)
    {
        // The dialog is moved to the front, and the dialog camera, scaler and root are all
        // switched on before the entry is added.
        dialog.transform.SetAsLastSibling();
        SetCanvasDialogEnable(true);

        m_DialogRoot.SetActive(true);

        // このダイアログ用の情報を探索
        var dialogOpenParameter = m_CurrentDialogOpenParameterList.Find(x => x.DialogId == dialogId);

        // 開いているダイアログがある場合は、直前のダイアログを Show_ForWait に変更
        if (m_DialogOpenDataList.Count > 0)
        {
            // The previous top entry is parked according to its state: Show becomes Show_ForWait
            // and Show_Loop becomes Show_Wait. Any other state, such as Hide after
            // OpenDialog_CurrentDialogHide, is left alone.
            DialogOpenData dialogData = m_DialogOpenDataList[m_DialogOpenDataList.Count - 1];
            if (dialogData.m_State == State.Show)
            {
                dialogData.m_State = State.Show_ForWait;
            }
            else
            if (dialogData.m_State == State.Show_Loop)
            {
                dialogData.m_State = State.Show_Wait;
            }
        }

        // The flag decides whether DialogEnd will destroy this dialog object.
        var data = new DialogOpenData(dialogOpenParameter, dialog, m_IsCurrentDialogCloseDestroy);
        m_DialogOpenDataList.Add(data);

        if (m_TouchMaskObject != null)
        {
            // The loading touch mask is removed once the dialog is placed, and before DialogOpen
            // creates its own background.
            m_TouchMaskObject.SetActive(false);
        }

        data.DialogOpen();

        // The parameter is removed after use, so the next pending open of the same id gets its own
        // parameter.
        m_CurrentDialogOpenParameterList.Remove(dialogOpenParameter);
    }

    /// <summary>
    /// ダイアログオープンのコルーチン.
    /// </summary>
    protected IEnumerator DialogOpenCoroutine(MenuDialogId dialogId)
    {
        // The touch mask blocks input from the open request until the dialog is placed. The first
        // yield means no dialog appears in the same frame as OpenDialog.
        m_IsCurrentDialogCloseDestroy = false;

        if (m_TouchMaskObject != null)
        {
            m_TouchMaskObject.SetActive(true);
        }

        yield return null;

        // ダイアログを開く
        m_IsCurrentDialogCloseDestroy = false;
        var dialog = FindDialog(dialogId);

        // ダイアログがあるなら表示
        if (dialog != null)
        {
            StartDialog(dialog, dialogId);
            yield break;
        }

        string dailogName = string.Empty;
        dailogName = "Menu/Dialog/MenuDialog" + Enum.GetName(typeof(MenuDialogId), dialogId);
        UnityEngine.Debug.Log("GetResource = " + dailogName);
        // The resource path is "Menu/Dialog/MenuDialog" followed by the enum name.
        var req = ResourceManager.Instance.LoadBuildInResouce(ResourceCategory.MasterData, string.Empty, dailogName);

        //Wait loading resource
        while (!req.isDone)
        {
            // The coroutine polls the request once per frame until it finishes.
            yield return null;
        }
        var gameObject = ResourceManager.Instance.GetResource(dailogName) as GameObject;
        if (gameObject != null)
        {
            // A dialog loaded this way is always a new copy, so it is destroyed when it ends.
            m_IsCurrentDialogCloseDestroy = true;
			GameObject dialogObject;
			// システムキャンバス向けダイアログはシステムキャンバスの子供として入れる
			if ( dialogId <= MenuDialogId.SystemDialogLast &&
				MenuSysManager.Instance != null) {

				var canvas = MenuSysManager.Instance.GetCanvas(MenuSysManager.CanvasTypes.System);

				// A system dialog loaded from resources goes under the system canvas, using the
				// same id test as FindDialog.
				dialogObject = MenuUtility.CreateObject(gameObject, canvas.transform);
			}
			else {
				dialogObject = MenuUtility.CreateObject(gameObject, m_DialogRoot.transform);
			}
			dialog = dialogObject.GetComponent<MenuDialogBehaviour>();
			StartDialog(dialog, dialogId);
        }
        else
        {
            // If loading fails, the mask is hidden and the pending parameter is dropped. Nothing
            // opens and no close callback runs.
            if (m_TouchMaskObject != null)
            {
                m_TouchMaskObject.SetActive(false);
            }
            m_CurrentDialogOpenParameterList.Remove(m_CurrentDialogOpenParameterList.Find(x => x.DialogId == dialogId));
        }
    }

	// DialogRootの描画カメラを外に公開する
	public Camera	GetDialogCamera() {
		// Returns the camera at index 0, the same one SetCanvasDialogEnable switches.
		if (m_CameraList[0] == null) {
			return null;
		}
		return m_CameraList[0];
	}
	
	// ダイアログを開いているか検索する
	public bool	IsFindDialog( MenuDialogId dialogId ) {
		// Only dialogs already started count; opens still waiting in the coroutine do not.
		for(int i=0; i<m_DialogOpenDataList.Count; i++) {
			if (m_DialogOpenDataList[i].m_Parameter.DialogId == dialogId ) {
				return true;
			}
		}
		return false;
	}

	// 開いている一番手前のダイアログIDを取得する
	public MenuDialogId GetForgroundDialogId() {
		if ( m_DialogOpenDataList.Count > 0 ) {
			// The last entry is the foreground dialog. None is returned when the list is empty.
			return m_DialogOpenDataList[m_DialogOpenDataList.Count-1].m_Parameter.DialogId;
		}

		return MenuDialogId.None;
	}

    // ダイアログカメラのスケーラを取得
    public UnityEngine.UI.CanvasScaler GetCanvasDialogScaler(CanvasType canvasType) {
		// The argument is used as an index into the scaler array without a bounds check.
		if ( m_CanvasScalerList[(int)canvasType] != null ) {
			return m_CanvasScalerList[(int)canvasType];
		}
		return null;
	}
	
	// 駅伝応援ポイント取得フロー開始
	public void	StartEkidenCheerPointFlow() {
		var profile = UserDataManager.Instance.Profile;
		// The flow runs as a coroutine on this object, so it stops if this object is disabled or
		// destroyed.
		StartCoroutine( profile.GetEkidenCheerPointFlow() );
	}
}
