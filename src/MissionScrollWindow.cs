/*
 * Shows a dialog that lists missions by category, with one scroll view for Campaign and another
 * for every other category. SetCustomParam runs the achievement check, registers
 * OnFinishMissionRegist with MissionManager, caches the tabs, resets the item list and then picks
 * the first tab. ChangeTabCategory builds item data from the user mission lists, merging Main and
 * Character, and starts ChangeScrollItems to swap and fill the scroll views. m_IsChange stays true
 * from the start of a switch until that coroutine finishes, and input is blocked while it is set.
 * The report callback is cleared before a report, a tab change or closing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ミッション一覧ウィンドウ.
/// </summary>
public class MissionScrollWindow : MenuDialogBase
{
	/// <summary>
	/// スクロールさせるコントローラ.
	/// </summary>
	[SerializeField]
	private MissionScrollControler m_ScrollControler = null;

	/// <summary>
	/// 開催中のスクロールさせるコントローラ.
	/// </summary>
	[SerializeField]
	private MissionScrollControler m_ScrollControlerCampaign = null;

	/// <summary>
	///  ミッションの種類表示に付随するNewマーク.
	/// </summary>
	[SerializeField]
	private Image[] m_NoticeMarks = null;

	/// <summary>
	/// 詳細ボタン.
	/// </summary>
	[SerializeField]
	private Button m_DetailButton;

	/// <summary>
	/// リストに表示させるアイテム情報群.
	/// </summary>
	private System.Collections.Generic.List<MissionScrollItemData> m_ItemDataList = null;

	/// <summary>
	///	表示を切り替えようとして初期化が終わるまでの状態かどうか.
	/// </summary>
	private bool m_IsChange = false;

	/// <summary>
	///	開くたびにメイン連動の初回のみクエスタンイベントを起こすため(ストーリーからクエストを開く時に毎回出ないように、クエスト以外から開く時に1回出したい。)
	/// </summary>
	private bool m_IsNeedMove = false;


	/// <summary>
	/// 現在選択されている種類.
	/// </summary>
	private MissionDefs.Category m_SelectCategory = MissionDefs.Category.Daily;

	/// <summary>
	/// メイン連動にかかわる、一番上の重要かつ未読のIDを格納.
	/// </summary>
	private int m_MainMissionId = -1;

	/// <summary>
	/// メニューから開く際に入ってくる開くべきタブ.
	/// </summary>
	private MissionDefs.Category m_OpenCategory = MissionDefs.Category.Daily;

	/// <summary>
	/// Root whose MenuTab children are cached in m_MenuTabList; ChangeTabCategory treats their
	/// order as index 0 Daily, 1 Main or Character, 2 Event and 3 Campaign.
	/// </summary>
	[SerializeField]
	private GameObject m_TabRoot = null;
	private MenuTab[] m_MenuTabList;

	/// <summary>
	/// Passed as the Open argument; SetCustomParam reads it.
	/// </summary>
	public class OpenParameter : DialogParameter.OpenParameter
	{
		/// <summary>
		/// When false and no tutorial is running, the window opens on Main whatever OpenCategory
		/// holds.
		/// </summary>
		public bool IsNeedMove = false;
		/// <summary>
		/// メニューから開く際に入ってくる開くべきタブ.
		/// </summary>
		public MissionDefs.Category OpenCategory = MissionDefs.Category.Daily;

		public OpenParameter() : base(string.Empty,string.Empty,null,null,TextAnchor.UpperCenter)
		{
		}
	}

	public class CloseParameter : DialogParameter.CloseParameter
	{
		public CloseParameter() : base()
		{
		}
	}

	// Use this for initialization
	protected override void Initialize()
	{
		base.Initialize();
	}

	/// <summary>
	/// 開く.
	/// </summary>
	public override void Open(object arg)
	{
		// Both scroll bars go back to 0, so reopening the window starts at the top of either list.
		base.Open(arg);

		// 初期のスクロールバー位置を設定
		if( m_ScrollControler != null )
		{
			m_ScrollControler.SetScrollbarValue( 0 );
		}

		if( m_ScrollControlerCampaign != null )
		{
			m_ScrollControlerCampaign.SetScrollbarValue( 0 );
		}
	}

	/// <summary>
	/// 閉じる.
	/// </summary>
	public override object Close()
	{
		base.Close();

		// The close-mission-window tutorial check runs only after the base close.
		TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.CloseMissionWindow);

		return null;
	}

	protected override void SetCustomParam(object arg)
	{	
		base.SetCustomParam(arg);

		// Any other argument type returns here, so no achievement check, callback registration,
		// tab caching or list setup happens, and the fields keep their previous values.
		OpenParameter openParam = arg as OpenParameter;
		if (openParam == null)
		{
			return;
		}

		// キャラの切り抜きは未実装なので、今はメイン
		m_OpenCategory = openParam.OpenCategory == MissionDefs.Category.Character ? MissionDefs.Category.Main : openParam.OpenCategory;
		// A requested Character category has already been turned into Main on the line above.
		m_IsNeedMove = openParam.IsNeedMove;

		// ミッションの達成をチェック
		Debug.Log("Open Mission Window...AchievementCheck");
		// Runs before any list is built, so newly achieved missions show up in the first list.
		App.SingletonMonoBehaviour<MissionManager>.Instance.AchievementCheck();

		// 別のウィンドウからミッション達成報告コールされた時のために、コールバック登録
		App.SingletonMonoBehaviour<MissionManager>.Instance.FinishMissionRegistCallback = OnFinishMissionRegist;

		// タブ取得
		if( m_TabRoot != null )
		{
			// Cached only for the tab colour switch at the end of ChangeTabCategory.
			m_MenuTabList = m_TabRoot.GetComponentsInChildren<MenuTab>();
		}

		// 表示の初期化
		SetupDisplay();

		// A running tutorial forces Main; otherwise IsNeedMove decides. For example, OpenCategory
		// Event with IsNeedMove true opens Event, and the same request with IsNeedMove false opens
		// Main.
		if( App.SingletonMonoBehaviour<TutorialManager>.Instance != null && App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() )
		{
			ChangeTabCategory( MissionDefs.Category.Main, true );
		}
		else
		{
			if( m_IsNeedMove )
			{
				ChangeTabCategory( m_OpenCategory, true );
			}
			else
			{
				ChangeTabCategory( MissionDefs.Category.Main, true );
			}
		}
	}

	/// <summary>
	/// Androidのバックボタンが押されたときの処理.
	/// </summary>
	public override void OnAndroidBackButton()
	{
		// Back is ignored while a tab switch is still loading its scroll view.
		if( m_IsChange == false )
		{
			OnClick_Button_Close();
		}
	}

	/// <summary>
	/// 表示の初期化.
	/// </summary>
	private void SetupDisplay()
	{
		// A fresh list each time the window is set up; ChangeTabCategory and OnFinishMissionRegist
		// clear and refill this same list.
		m_ItemDataList = new System.Collections.Generic.List<MissionScrollItemData>();

		// Newマーク更新
		NotReadMarkUpdate();
	}

	/// <summary>
	/// Newマーク更新
	/// </summary>
	private void NotReadMarkUpdate()
	{
		// The loop index is read as a category value. A mark is lit when that category has an
		// unseen notice or a reward that can be claimed.
		for( int i = 0; i < m_NoticeMarks.Length; i++ )
		{
			// キャラのミッションは通知に含まないから、メインにNoticeManagerでの通知が無かったとしても、キャラにあれば通知してOKを押させる。
			if( (int)MissionDefs.Category.Character == i )
			{
				// 一つ上の要素で通知をOKだったときは通知済みにならない？　（NoticeCheckがtrueを返さない。）initializeから入りなおして対処しているらしいが、念のため防ぎとく。
				if( m_NoticeMarks[ 0 ].gameObject.activeSelf ){
					// At the Character index the Character mark itself is never set. Instead, mark
					// 0 is kept if already lit, or else lit from Character's notice or reward
					// state, so mark 0 covers both its own category and Character.
					continue;
				}

				// キャラのNewマークを消した時だけ、メインを消したら、キャラは完了だがメインが未完了だった場合、メインのNewマーク見えなくなっちゃう。
				m_NoticeMarks[ 0 ].gameObject.SetActive( App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.NoticeCheck( MissionDefs.Category.Character ) || App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.CanRewardCheck( MissionDefs.Category.Character ) );
			}
			else
			{
				// Every other index drives its own mark from its own category.
				m_NoticeMarks[ i ].gameObject.SetActive(App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.NoticeCheck((MissionDefs.Category)i) || App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.CanRewardCheck((MissionDefs.Category)i));
			}
		}
	}

	/// <summary>
	/// 種類の変更.
	/// </summary>
	private void ChangeTabCategory(MissionDefs.Category category, bool useSort = false)
	{
		// Cleared by ChangeScrollItems once the new list is loaded; OnClickTab and the back button
		// check it.
		m_IsChange = true;

		// ボタンSE鳴らす
		SoundUtil.PlaySeCursor();

		// 右の数字だけロジックで選択状態にしているため、ui上は手動で選択状態にしてあげる。中のタブに何の数字が表示されているかを数えた方が確実だが、、、
		MenuTab[] menuTabs = GetComponentsInChildren<MenuTab>();
		// Searches every MenuTab below this window, not only those under m_TabRoot, and calls
		// ClickAction on each one whose name matches the category's button name.
		if( menuTabs != null && menuTabs.Length > 0 )
		{
			string targetButtonName = GetCategoryToButtonName( category );
			for( int i = 0; i < menuTabs.Length; i++ )
			{
				if( menuTabs[ i ].name == targetButtonName )
				{
					menuTabs[ i ].ClickAction();
				}
			}
		}

		// The new category's mark is hidden right after selection, whatever NotReadMarkUpdate set.
		m_SelectCategory = category;

		// 選んだリストのNewマーク消しとく。
		m_NoticeMarks[ (int)m_SelectCategory ].gameObject.SetActive( false );

		MissionScrollItemData[] missionScrollInfos = null;
		UserMissionData.UserMissionInfo[] displayInfo = null;
		// Event and Campaign read the time-based display list; every other category reads the
		// plain one.
		if( category == MissionDefs.Category.Event )
		{
			displayInfo = App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.GetCurrentDisplayListTimeUsed( category );
		}
		else if( category == MissionDefs.Category.Campaign )
		{
			displayInfo = App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.GetCurrentDisplayListTimeUsed( category );
		}
		else
		{
			displayInfo = App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.GetCurrentDisplayList(category);
		}

		// ストーリーの時は、キャラとストーリーを結合する（追加する）とこ。キャラクエスト用のタブが出来るまでの代用。
		System.Collections.Generic.List<UserMissionData.UserMissionInfo> displayInfoList = new System.Collections.Generic.List<UserMissionData.UserMissionInfo>();
		// Copied into a list so the other category's missions can be appended.
		for( int i = 0; i < displayInfo.Length; i++ ){
			displayInfoList.Add( displayInfo[ i ] );
		}

		// メインとキャラクターは互いのリストも結合する
		if( category == MissionDefs.Category.Main || category == MissionDefs.Category.Character )
		{
			// The selected category's missions come first and the other's follow: Main then
			// Character, or Character then Main.
			UserMissionData.UserMissionInfo[] charaDisplayInfo = null;
			if( category == MissionDefs.Category.Main )
			{
				charaDisplayInfo = App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.GetCurrentDisplayList( MissionDefs.Category.Character );
			}
			else
			{
				charaDisplayInfo = App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.GetCurrentDisplayList( MissionDefs.Category.Main );
			}
			for( int i = 0; i < charaDisplayInfo.Length; i++ ){
				displayInfoList.Add( charaDisplayInfo[ i ] );
			}
		}
		if( displayInfoList != null )
		{
			// Each item gets the detail and report handlers, so clicks on an item come back to
			// this window.
			m_ItemDataList.Clear();
			int displayInfoLength = displayInfoList.Count;
			for( int i = 0; i < displayInfoLength; i++ )
			{
				m_ItemDataList.Add( new MissionScrollItemData( displayInfoList[ i ], OnClick_Item_Detail, OnClick_Item_Report ) );
			}

			missionScrollInfos = m_ItemDataList.ToArray();
		}
		
		// The list is loaded later by the coroutine, after one frame's wait; the talk check below
		// runs at once.
		StartCoroutine( ChangeScrollItems( missionScrollInfos, useSort, category ) );

		// メイン連動
		int missionId = -1;
		// Picks the first item in list order that is High importance and new; missionId stays -1
		// if none matches.
		foreach( var it in missionScrollInfos )
		{
			if(it.m_MissionInfo.MasterData.Importance == MissionDefs.Importance.High && it.m_MissionInfo.IsNew )
			{
				missionId = it.m_MissionInfo.MasterData.Id;
				break;
			}
		}
		// The talk plays only when this id differs from the last one, and -1 counts as an id.
		// During a tutorial the talk is skipped but the id is still stored, so that mission will
		// not trigger the talk later.
		if(missionId != m_MainMissionId)
		{
			if( !App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() )
			{
				StartCoroutine( App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayMissionTalk( missionId ) );
			}
			m_MainMissionId = missionId;
		}

		// 見た目のタブ切り替え　冒頭の処理では、内部状態の数字しか変わらず、カテゴリは内部状態だけのため、
		if( m_MenuTabList != null )
		{
			// Recolours the cached tab for the category, and skips it when fewer tabs exist than
			// the index needs.
			switch( category )
			{
				case MissionDefs.Category.Daily:
				{
					if( m_MenuTabList.Length > 0 )
					{
						m_MenuTabList[ 0 ].ClickColorChangeAction();
					}

					break;
				}
				case MissionDefs.Category.Main:
				case MissionDefs.Category.Character:
				{
					if( m_MenuTabList.Length > 1 )
					{
						m_MenuTabList[ 1 ].ClickColorChangeAction();
					}

					break;
				}
				case MissionDefs.Category.Event:
				{
					if( m_MenuTabList.Length > 2 )
					{
						m_MenuTabList[ 2 ].ClickColorChangeAction();
					}

					break;
				}
				case MissionDefs.Category.Campaign:
				{
					if( m_MenuTabList.Length > 3 )
					{
						m_MenuTabList[ 3 ].ClickColorChangeAction();
					}

					break;
				}
			}
		}
	}

	/// <summary>
	/// スクロールアイテムを変更する.
	/// </summary>
	private IEnumerator ChangeScrollItems( MissionScrollItemData[] itemDataList, bool useSort, MissionDefs.Category category )
	{
		// For Campaign, the other view is first loaded with an empty array and then hidden, so its
		// old rows do not flash when it is shown again. The campaign view is then shown, reset to
		// the top and filled one frame later.
		if( category == MissionDefs.Category.Campaign )
		{
			// 初期のスクロールバー位置を設定
			if( m_ScrollControler != null )
			{
				// 最初にスクロールに中身のない状態を入れて、削除してからスクロールを非アクティブにする。
				// そうしないと、ミッションウィンドウを再度有効にすると前回読み込んだスクロールの中身が一瞬だけ表示される。
				MissionScrollItemData[] missionScrollInfos = new MissionScrollItemData[ 0 ];
				m_ScrollControler.LoadData( missionScrollInfos, false );

				m_ScrollControler.gameObject.SetActive( false );
			}

			if( m_ScrollControlerCampaign != null )
			{
				m_ScrollControlerCampaign.gameObject.SetActive( true );

				m_ScrollControlerCampaign.SetScrollbarValue( 0 );
				yield return null;
				m_ScrollControlerCampaign.LoadData( itemDataList, useSort );

				if( m_DetailButton != null )
				{
					// The detail button appears only when the campaign list has at least one item.
					if( itemDataList != null && itemDataList.Length > 0 )
					{
						m_DetailButton.gameObject.SetActive( true );
					}
					else
					{
						m_DetailButton.gameObject.SetActive( false );
					}
				}
			}

			// Cleared even when the campaign controller is missing, so input is not blocked for
			// good.
			m_IsChange = false;
		}
		else
		{
			// 初期のスクロールバー位置を設定
			if( m_ScrollControlerCampaign != null )
			{
				// 最初にスクロールに中身のない状態を入れて、削除してからスクロールを非アクティブにする。
				// そうしないと、ミッションウィンドウを再度有効にすると前回読み込んだスクロールの中身が一瞬だけ表示される。
				MissionScrollItemData[] missionScrollInfos = new MissionScrollItemData[ 0 ];
				// The mirror case for every other category: the campaign view is emptied and
				// hidden first.
				m_ScrollControlerCampaign.LoadData( missionScrollInfos, false );

				m_ScrollControlerCampaign.gameObject.SetActive( false );
			}

			if( m_ScrollControler != null )
			{
				m_ScrollControler.gameObject.SetActive( true );

				m_ScrollControler.SetScrollbarValue( 0 );
				yield return null;
				m_ScrollControler.LoadData( itemDataList, useSort );

				if( m_DetailButton != null )
				{
					// The detail button is hidden for every category except Campaign.
					m_DetailButton.gameObject.SetActive( false );
				}
			}
			m_IsChange = false;
		}
	}

	/// <summary>
	/// ミッション報告ウィンドウを呼び出す.
	/// </summary>
	private IEnumerator CallReportDialog(int missionId)
	{
		// 多重呼び出し防止のため、呼び出し前にコールバックを解除しておく。
		App.SingletonMonoBehaviour<MissionManager>.Instance.FinishMissionRegistCallback = null;

		// Set by the close callback of the report dialog; the loop below waits on it one frame at
		// a time. FinishMissionRegistCallback is cleared before the dialog opens, so a report
		// finished in that dialog does not reload this list.
		bool isClose = false;

		MissionReportWindow.OpenParameter customParam = new MissionReportWindow.OpenParameter();
		customParam.UserMissionId = missionId;
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);
		MenuDialogManager.OnDialogClose endCallback = (object arg) => { isClose = true; };
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.MissionReport, endCallback, openParam);

		while (!isClose)
		{
			yield return null;
		}

		DebugCommon.Log( "owattayo!" );
	}

	/// <summary>
	/// カテゴリを渡してボタン名に変換する.
	/// </summary>
	string GetCategoryToButtonName( MissionDefs.Category category )
	{
		// Maps a category to the tab GameObject name; any other value gives an empty string.
		switch( category )
		{
			case MissionDefs.Category.Main:
				return "Story";
			case MissionDefs.Category.Daily:
				return "Daily";
			case MissionDefs.Category.Character:
				return "Character";
			case MissionDefs.Category.Event:
				return "Event";
			case MissionDefs.Category.Campaign:
				return "Campaign";
		}

		return string.Empty;
	}

	// イベントリスナ
	public void OnClick_Button_Close()
	{
		// 画面遷移連打防止処理
		if (GameSceneController.Instance != null)
		{
			// A repeat tap is dropped while isTouch is set; otherwise the tap is recorded. Without
			// a GameSceneController there is no guard.
			if (GameSceneController.Instance.isTouch == true)
			{
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}


		// 報告ウィンドウを開く際にセットしていたコールバックがあれば削除
		App.SingletonMonoBehaviour<MissionManager>.Instance.FinishMissionRegistCallback = null;

		// ウィンドウを開いている間に、新しいフラグで通知したとき用　　通知済みにしていない未読のものを通知済みにしてあげて抜ける
		App.SingletonMonoBehaviour<MissionManager>.Instance.ResetNoticeViaChangeMissionTab( m_SelectCategory );

		// ミッションのバッジ表示を更新
		App.SingletonMonoBehaviour<MissionManager>.Instance.UpdateMissionBadge();

		// The marks are recomputed after the notices are reset and the badge updated, so they
		// match the reset state before the dialog closes.
		NotReadMarkUpdate();

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	/// <summary>
	/// カテゴリ切り替えタブのクリックイベント.
	/// </summary>
	public void OnClickTab( int index )
	{
		// 画面遷移連打防止処理
		if( GameSceneController.Instance != null )
		{
			if( GameSceneController.Instance.isTouch == true )
			{
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		// The tap guard above runs first, so a tap on the tab already selected still marks a touch
		// but changes nothing.
		MissionDefs.Category category = (MissionDefs.Category)index;
		if (category != m_SelectCategory )
		{
			// 変更処理中は押させない
			if( m_IsChange )
			{
				return;
			}

			// 報告ウィンドウを開く際にセットしていたコールバックがあれば削除
			App.SingletonMonoBehaviour<MissionManager>.Instance.FinishMissionRegistCallback = null;

			// ウィンドウを開いている間に、新しいフラグで通知したとき用　　通知済みにしていない未読のものを通知済みにしてあげて抜ける
			App.SingletonMonoBehaviour<MissionManager>.Instance.ResetNoticeViaChangeMissionTab( m_SelectCategory );

			// ミッションのバッジ表示を更新
			App.SingletonMonoBehaviour<MissionManager>.Instance.UpdateMissionBadge();

			// The old category's notices are reset first, then the marks are refreshed, and then
			// the switch hides the new category's mark.
			NotReadMarkUpdate();
			ChangeTabCategory(category, true);
		}
	}

	/// <summary>
	/// アイテム詳細をクリックした時に呼ばれる関数.
	/// </summary>
	/// <param name="itemData">アイテム情報.</param>
	public void OnClick_Item_Detail(MissionScrollItemData itemData)
	{
		// Opens the detail dialog with this item's mission id and no close callback.
		MissionDetailWindow.OpenParameter customParam = new MissionDetailWindow.OpenParameter();
		customParam.MissionId = itemData.m_MissionInfo.Id;
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter );
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.MissionDetail, null, openParam );
	}

	/// <summary>
	/// アイテム報告をクリックした時に呼ばれる関数.
	/// </summary>
	/// <param name="itemData">アイテム情報.</param>
	public void OnClick_Item_Report(MissionScrollItemData itemData)
	{
		// コールバックは一旦消しておかないと後でコールされたら片方に二重に処理が入ってしまう。
		App.SingletonMonoBehaviour<MissionManager>.Instance.FinishMissionRegistCallback = null;

		// Refreshes the header's user data, because a report can change the values it shows.
		HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();

		// ヘッダーの方も最新のものに更新する
		if( header != null )
		{
			header.UpdateUserDataDisplay( AreaDefs.Region.Non );
		}

		// ミッションウィンドウのアイテム報告をする場合は内部でリロードしてしまう。
		ChangeTabCategory( m_SelectCategory, true );
	}

	/// <summary>
	/// スクロールした時の処理.
	/// </summary>
	public void OnScroll()
	{
		// カーソルが止まるまでスクロールをさせ続ける
		if( m_ScrollControler != null && m_ScrollControler.CachedScrollrect.inertia == false )
		{
			// Only the non-campaign scroll view gets its inertia switched back on.
			m_ScrollControler.CachedScrollrect.inertia = true;
		}
	}

	/// <summary>
	/// 現在開いているミッションウィンドウを更新させる.
	/// </summary>
	public void OnFinishMissionRegist()
	{
		MissionScrollItemData[] missionScrollInfos = null;

		// The selected category's list is read as in ChangeTabCategory: the time-limited list for
		// Event and Campaign, and Main and Character merged with each other.
		UserMissionData.UserMissionInfo[] displayInfo = ( m_SelectCategory == MissionDefs.Category.Event || m_SelectCategory == MissionDefs.Category.Campaign )
			? App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.GetCurrentDisplayListTimeUsed( m_SelectCategory )
			: App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.GetCurrentDisplayList( m_SelectCategory );
		// The merge takes place only when a base list was returned.
		if( displayInfo != null && ( m_SelectCategory == MissionDefs.Category.Main || m_SelectCategory == MissionDefs.Category.Character ) )
		{
			System.Collections.Generic.List<UserMissionData.UserMissionInfo> mergedList = new System.Collections.Generic.List<UserMissionData.UserMissionInfo>( displayInfo );
			mergedList.AddRange( App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.GetCurrentDisplayList( m_SelectCategory == MissionDefs.Category.Main ? MissionDefs.Category.Character : MissionDefs.Category.Main ) );
			displayInfo = mergedList.ToArray();
		}
		Debug.Log("OnFinishMissionRegist....now display category: " + m_SelectCategory.ToString() );
		// If SetupDisplay never ran, m_ItemDataList is null, nothing is rebuilt and
		// ChangeScrollItems gets a null array.
		if( displayInfo != null && m_ItemDataList != null )
		{
			m_ItemDataList.Clear();
			int displayInfoLength = displayInfo.Length;
			for( int i = 0; i < displayInfoLength; i++ )
			{
				m_ItemDataList.Add( new MissionScrollItemData( displayInfo[ i ], OnClick_Item_Detail, OnClick_Item_Report ) );
			}

			missionScrollInfos = m_ItemDataList.ToArray();
		}

		// Always sorts, and unlike ChangeTabCategory it does not set m_IsChange or play the
		// mission talk.
		StartCoroutine( ChangeScrollItems( missionScrollInfos, true, m_SelectCategory ) );
	}
	/// <summary>
	/// キャンペーン中の詳細
	/// </summary>
	public void OnClickCampaignDetailButton()
	{
		// 画面遷移連打防止処理
		if (GameSceneController.Instance != null)
		{
			if (GameSceneController.Instance.isTouch == true)
			{
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		// The page's title and URL both come from master text, with the URL built as the notice
		// base URL followed by a page name.
		WebViewDisplayWindow.OpenParameter customParam = new WebViewDisplayWindow.OpenParameter();
		// タイトルは「キャンペーン情報」
		customParam.TitleName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData( MasterDataManager.TextCategory.Home, 1700001 ).Text;
		// URLはお知らせのURL + キャンペーンページ名
		customParam.URL = NetWorkURL.GetURLNotice() + App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData( MasterDataManager.TextCategory.Home, 1000040 ).Text;
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter );
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.WebView, null, openParam );
		
	}
}
