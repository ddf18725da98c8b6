/*
 * Shows a city shop with the city name, level, a status message and a price-increase marker. The
 * item list loads into a scroll view. SetCustomParam clears and then caches the open parameter and
 * the user's route data. OnOpenAnimEnd uses both to load the list once the open animation ends.
 * The scroll receives SetPlaying and IsPlaying as callbacks, so it can mark an effect as playing
 * and query that flag. Open and OnForeground clear the flag. Close triggers a tutorial check.
 */
using UnityEngine;
using UnityEngine.UI;

public class CityShopWindow : MenuDialogBaseEx
{
    [SerializeField]
    private CityShopItemScroll m_Scroll;
    [SerializeField]
    private Text    m_MessageText;
    [SerializeField]
    private Text    m_CityNameText;
    [SerializeField]
    private Text    m_CityLevelText;
    [SerializeField]
    private GameObject m_TwicePriceObject;
    /// <summary>
    /// Holds the open parameter from SetCustomParam until OnOpenAnimEnd loads the list.
    /// </summary>
    private OpenParameter m_OpenParam;
    private UserBoardRouteData m_RouteData;
    /// <summary>
    /// Becomes true after the first successful load and is never cleared, so the list loads at most
    /// once per instance.
    /// </summary>
    private bool m_IsOpenEnd;   //窓開閉アニメ終了フラグ

    /// <summary>
    /// Set through the SetPlaying callback and cleared on Open and OnForeground.
    /// </summary>
    private bool m_IsPlaying; // 演出中フラグ

    public class OpenParameter
    {
        public MasterData.MasterCityData    CityData;
        public NWShopLineup.LineupInfo[]    LineupData;
        public bool                         CanBuy = true;
    }

	public override void Open(object arg)
	{
        base.Open( arg );

        m_IsPlaying = false;
	}

	public override object Close()
	{
        base.Close();

        // ■チュートリアル用　都市管理ウィンドウが閉じられたら起動するタイミングで再生
        TutorialManager.CheckAndPlayTutorial( TutorialDefs.TimingType.CloseCityWindow );

		return null;
	}

	public override void OnForeground()
	{
		base.OnForeground();

        m_IsPlaying = false;
	}

	public override void OnOpenAnimEnd()
	{
        // Skips repeat calls, including base.OnOpenAnimEnd, once the list has loaded.
        if ( m_IsOpenEnd )
        {
            return;
        }

		base.OnOpenAnimEnd();

        // If SetCustomParam stopped early, nothing loads and m_IsOpenEnd stays false.
        if ( m_OpenParam == null || m_RouteData == null )
        {
            return;
        }

		// Passes the city's own Id and the user's current route Level, along with the two
		// callbacks that share m_IsPlaying.
		m_Scroll.LoadData(
            m_OpenParam.CityData,
            m_OpenParam.LineupData,
            m_OpenParam.CityData.Id,
            m_RouteData.Level,
            m_OpenParam.CanBuy,
            SetPlaying,
            IsPlaying
        );

        m_IsOpenEnd = true;
	}

	public override void OnShow()
	{
		base.OnShow();
	}

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam( arg );

        // Both caches are cleared first, so a failed lookup here never leaves data from an earlier
        // open to be loaded.
        m_OpenParam = null;
        m_RouteData = null;

		OpenParameter openParameter = arg as OpenParameter;
		if ( openParameter == null || openParameter.CityData == null )
        {
			return;
        }

        // Stored before the route lookup. If that lookup fails, m_RouteData stays null and
        // OnOpenAnimEnd loads nothing.
        m_OpenParam = openParameter;

        // 都市データの取得
        GridPanel stationGrid = App.SingletonMonoBehaviour<FieldMapController>.Instance.SearchStationGrid(openParameter.CityData.Id);
        if ( stationGrid == null )
		{
            return;
		}

        // ユーザーの都市データを取得
        UserBoardRouteData userRouteData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.FindRouteData(stationGrid.Data.routeId);
        if ( userRouteData == null )
		{
            return;
		}

        m_RouteData = userRouteData;
        if (m_CityNameText != null)
        {
            m_CityNameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CityName, openParameter.CityData.NameId);
        }
        if (m_CityLevelText != null)
        {
            string levelFormat = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 100001);
            // Uses the same level format text as the rank-up window, filled with the route's
            // Level.
            m_CityLevelText.text = string.Format(levelFormat, userRouteData.Level);
        }
        if ( m_MessageText != null )
        {
            // The message shown depends on the BoardItemManager's shop-closed state.
            if (App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsShopClosedItem)
            {
                m_MessageText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 401002);
            }
            else
            {
                m_MessageText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 401001);
            }
        }

        // 値上げキャンペーンＯＮの場合
        if (m_TwicePriceObject != null)
        {
            // The marker is active exactly when the inflation state is on and hidden otherwise, so
            // it is correct on every open.
            if (App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsInflationItem)
            {
                m_TwicePriceObject.SetActive(true);
            }
            else
            {
                m_TwicePriceObject.SetActive(false);
            }
        }
	}

    /// <summary>
    /// Passed to the scroll as a callback so purchase effects can raise the shared flag.
    /// </summary>
    public void SetPlaying()
    {
        m_IsPlaying = true;
    }

    public bool IsPlaying()
    {
        return m_IsPlaying;
    }

	//ボタン
	public void OnCloseButton()
	{
		// Unlike the arrival windows, this dialog closes only from this button.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
	}

    /// スクロールしたら慣性ＯＮ
    public void OnScroll()
    {
        // Inertia is turned on at the first scroll and never turned off here.
        if ( m_Scroll != null && !m_Scroll.CachedScrollrect.inertia )
        {
            m_Scroll.CachedScrollrect.inertia = true;
        }
    }
}
