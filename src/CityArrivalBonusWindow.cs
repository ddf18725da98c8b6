/*
 * Shows the dialog for arriving at a city and the bonus earned there. SetCustomParam looks up the
 * city's master data, its station grid and the user's route data, in that order. It stops at the
 * first missing piece, leaving every text and the bonus display unchanged. It then fills in the
 * city name, a fixed arrival message and the bonus display. Open starts Flow, which plays a
 * character message and closes the dialog itself once the message coroutine ends. Close pays off
 * the bonus display and refreshes the header's user data.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CityArrivalBonusWindow : MenuDialogBaseEx
{
    [SerializeField]
    private Text m_CityNameText;
    [SerializeField]
    private Text m_ArrivalBonusText;
    [SerializeField]
    private BonusInfoDisplay m_BonusInfoDisplay;

    public class OpenParameter
    {
        public int CityId;
        public int NumTurn;
        public NetworkRequestGoalArrival.Response GoalArrivalData;
        /// <summary>
        /// Defaults to true. When true, the displayed count is one below the route's CalcLevel: for
        /// example, CalcLevel 3 gives 2.
        /// </summary>
        public bool IsLevelUp = true;
    }

    public override void Open(object arg)
    {
        base.Open(arg);
        // Closing is driven only by Flow, because OnCloseButton does nothing.
        StartCoroutine(Flow());
    }

    public override object Close()
    {
        base.Close();

        if (m_BonusInfoDisplay != null)
        {
            // Runs after base.Close, and only when a display is assigned.
            m_BonusInfoDisplay.PayOff();
        }

        //ヘッダ表示を更新
        HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
        if ( header != null )
        {
			header.UpdateUserDataDisplay(AreaDefs.Region.Non);
        }

        // The dialog returns no close result.
        return null;
    }

    protected override void SetCustomParam(object arg)
    {
        base.SetCustomParam(arg);

        // An argument of any other type leaves the dialog's texts as they are in the prefab.
        OpenParameter openParameter = arg as OpenParameter;
        if (openParameter == null)
        {
            return;
        }

        // 都市のマスターデータ取得
        MasterData.MasterCityData cityData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData(openParameter.CityId);
        if (cityData == null)
        {
            return;
        }

        // 都市データの取得
        GridPanel stationGrid = App.SingletonMonoBehaviour<FieldMapController>.Instance.SearchStationGrid(openParameter.CityId);
        // Each failed lookup returns early, so a city without a station grid or route data shows
        // no name or bonus.
        if (stationGrid == null)
        {
            return;
        }

        // ユーザーの都市データを取得
        UserBoardRouteData userRouteData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.FindRouteData(stationGrid.Data.routeId);
        if ( userRouteData == null )
        {
            return;
        }

        // 都市名
        if (m_CityNameText != null)
        {
            m_CityNameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CityName, cityData.NameId);
        }

        // 到着メッセージ
        if (m_ArrivalBonusText != null)
        {
            m_ArrivalBonusText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 201001);
        }

        // 玉の数を取得
        int ballCount = userRouteData.CalcLevel - (openParameter.IsLevelUp ? 1 : 0);

        // 玉の数だけ設定と置き換え
        if (m_BonusInfoDisplay != null)
        {
            // A server response takes priority: its reward and early-bonus turn are shown, and the
            // level-derived count and NumTurn are ignored.
            if (openParameter.GoalArrivalData != null)
            {
                m_BonusInfoDisplay.Setup(
                    cityData,
                    openParameter.GoalArrivalData.GoalReward,
                    openParameter.GoalArrivalData.EarlyBonusTurn,
                    true
                );
            }
            else
            {
                // Used when no response is given. The count comes from CalcLevel minus the
                // level-up adjustment, and the turn count comes from the caller.
                m_BonusInfoDisplay.Setup(cityData, ballCount, openParameter.NumTurn, true, true);
            }
        }
    }

    //通信後
    public IEnumerator Flow()
    {
        //会長の台詞出力
        MasterData.MasterCharacterMessageData messageData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCharacterMessageData(300201);
        // Waits until the message coroutine finishes before closing.
        yield return StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.ChangeMessage(messageData, true));

        //ダイアログを閉じる
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }

    //ボタン
    public void OnCloseButton()
    {
    }
}
