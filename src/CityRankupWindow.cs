/*
 * Shows a city's rank-up as a before and after pair, each with a rank label and a bonus display.
 * SetCustomParam resolves the city master data, station grid and route data, and returns early if
 * any is missing. The "before" side uses the route level minus one and the "after" side uses the
 * level itself. When a goal-arrival response is given, the bonus displays use its current and next
 * rewards instead. Open starts Flow, which plays a message and closes the dialog.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CityRankupWindow : MenuDialogBaseEx
{
    [SerializeField]
    private Text m_BeforeRankText;
    [SerializeField]
    private Text m_AfterRankText;
    [SerializeField]
    private BonusInfoDisplay m_BeforeBonusDisplay;
    [SerializeField]
    private BonusInfoDisplay m_AfterBonusDisplay;




    public class OpenParameter
    {
        public int CityId;
        public int NumTurn;
        public NetworkRequestGoalArrival.Response GoalArrivalResponse;
    }
    
	public override void Open(object arg)
	{
        base.Open( arg );
		StartCoroutine( Flow() );
	}

	public override object Close()
	{
        base.Close();

		// Unlike the arrival windows, closing neither pays off the bonus displays nor refreshes
		// the header.
		return null;
	}

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam( arg );
		
		OpenParameter openParameter = arg as OpenParameter;
		if ( openParameter == null )
        {
			return;
        }

		// 都市のマスターデータ取得
        MasterData.MasterCityData cityData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData( openParameter.CityId );
        if ( cityData == null )
		{
            return;
		}

        // 都市データの取得
        GridPanel stationGrid = App.SingletonMonoBehaviour<FieldMapController>.Instance.SearchStationGrid(openParameter.CityId);
        if ( stationGrid == null )
		{
            return;
		}

        // ユーザーの都市データを取得
        UserBoardRouteData userRouteData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.FindRouteData( stationGrid.Data.routeId );
        if ( userRouteData == null )
		{
            return;
		}

        // 都市の名前
        string cityName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CityName, cityData.NameId);
        // Level 4 gives "before" 3 and "after" 4, and Level 1 gives "before" 0.
        int prevBallCount = userRouteData.Level - 1;
        int nextBallCount = userRouteData.Level;

        // 都市ランクアップ
        string formatText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 100001);
        if (m_BeforeRankText != null)
        {
            // Each label is the city name, a space, then the shared format text filled with that
            // side's ball count.
            m_BeforeRankText.text = cityName + " " + string.Format(formatText, prevBallCount);
        }
        if (m_AfterRankText != null)
        {
            m_AfterRankText.text = cityName + " " + string.Format(formatText, nextBallCount);
        }

        // 王冠ボーナス
        if (m_BeforeBonusDisplay != null)
		{
			// With a response, "before" shows GoalReward and "after" shows NextGoalReward, both
			// with turn 0. The ball counts are used only for the labels.
			if( openParameter.GoalArrivalResponse != null )
			{
                m_BeforeBonusDisplay.Setup(cityData, openParameter.GoalArrivalResponse.GoalReward, 0, true );
			}
			else
			{
                // The final flag is false here, while the arrival window passes true.
                m_BeforeBonusDisplay.Setup(cityData, prevBallCount, openParameter.NumTurn, true, false);
			}
		}
        if (m_AfterBonusDisplay != null)
		{
			if( openParameter.GoalArrivalResponse != null )
			{
                m_AfterBonusDisplay.Setup(cityData, openParameter.GoalArrivalResponse.NextGoalReward, 0, true );
			}
			else
			{
                m_AfterBonusDisplay.Setup(cityData, nextBallCount, openParameter.NumTurn, true, false);
			}
		}
	}

	//通信後
	public IEnumerator Flow()
	{
        //会長の台詞出力
        MasterData.MasterCharacterMessageData messageData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCharacterMessageData( 300301 );
        // The dialog closes only after this message coroutine completes.
        yield return StartCoroutine( App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.ChangeMessage( messageData, true ) );

		//ダイアログを閉じる
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
	}

	//ボタン
	public void OnCloseButton()
	{
	}
}
