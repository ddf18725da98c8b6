/*
 * Shows the dialog for arriving at a city as a multi-goal finisher, with its ranking-based
 * bonuses. SetCustomParam needs four lookups to succeed: city master data, the city's multi-goal
 * bonus master data, the station grid and the user's route data. It then fills in the name and
 * arrival message, picks the president message ID and sets up the multi-bonus display with the
 * caller's bonus list, ranking and multiplier. Open starts Flow, which reads that stored message
 * ID, plays the message and closes the dialog. The ID must therefore be set before Flow runs.
 * Close pays off the display and refreshes the header.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// ----------------------------------------------------------------------------
// CityArrivalMultiBonusWindow
//----------------------------------------------------------------------------
public class CityArrivalMultiBonusWindow : MenuDialogBaseEx
{
    [SerializeField]
    private Text m_CityNameText;
    [SerializeField]
    private Text m_ArrivalBonusText;
    [SerializeField]
    private BonusInfoMultiDisplay m_BonusInfoDisplay;

    /// <summary>
    /// Written by SetCustomParam and read by Flow. If SetCustomParam returns early, the field keeps
    /// its earlier value, which is 0 on first use.
    /// </summary>
    private int m_PresidentMessageId;

    public class OpenParameter
    {
        public int CityId;
        public int RankingNo;
        public int MultipleBonus;
        /// <summary>
        /// Starts as an empty array, so Setup gets an empty list rather than null unless a caller
        /// assigns null.
        /// </summary>
        public NWMultiGoalTodaySchedule.BonusList[] Bonus = new NWMultiGoalTodaySchedule.BonusList[] { };
    }

    /// <summary>
    /// Pairs one reward entry with a flag telling whether it was given as a present.
    /// </summary>
    public class Reward
    {
        public NWMultiGoalArrival.RewardInfo Info;
        public bool IsPresent;

        public Reward( NWMultiGoalArrival.RewardInfo info, bool isPresent )
        {
            Info = info;
            IsPresent = isPresent;
        }
    }

    public override void Open(object arg)
    {
        base.Open(arg);
        // Flow closes the dialog after the message; OnCloseButton does nothing.
        StartCoroutine(Flow());
    }

    public override object Close()
    {
        base.Close();

        if (m_BonusInfoDisplay != null)
        {
            // Runs after base.Close, so cleanup happens on every close path.
            m_BonusInfoDisplay.PayOff();
        }

        //ヘッダ表示を更新
        HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
        if (header != null)
        {
            header.UpdateUserDataDisplay(AreaDefs.Region.Non);
        }

        return null;
    }

    protected override void SetCustomParam(object arg)
    {
        base.SetCustomParam(arg);

        OpenParameter openParameter = arg as OpenParameter;
        // Any other argument type leaves the dialog untouched and the message ID unchanged.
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

        // 都市のマルチゴールボーナスマスターデータ取得
        MasterData.MasterCityMultiBonusData cityBonus = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityMultiBonusData(cityData.MultiBonusId);
        // The city must have multi-goal bonus master data, or the dialog is left empty.
        if (cityBonus == null)
        {
            return;
        }

        // 都市データの取得
        GridPanel stationGrid = App.SingletonMonoBehaviour<FieldMapController>.Instance.SearchStationGrid(openParameter.CityId);
        if (stationGrid == null)
        {
            return;
        }

        // ユーザーの都市データを取得
        UserBoardRouteData userRouteData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.FindRouteData(stationGrid.Data.routeId);
        if (userRouteData == null)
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
            m_ArrivalBonusText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 301005);
        }

        // Separates rankings 0 to 2 from every other value, including negative ones.
        if (0 <= openParameter.RankingNo && openParameter.RankingNo < 3)
        {
            m_PresidentMessageId = 300101;
        }
        else
        {
            m_PresidentMessageId = 300101;
        }


        // 玉の数だけ設定と置き換え
        if (m_BonusInfoDisplay != null)
        {
            // Unlike the single-goal window, this passes the full CalcLevel with no minus-one
            // adjustment, plus the ranking and the bonus multiplier.
            m_BonusInfoDisplay.Setup(
                openParameter.Bonus,
                cityData,
                userRouteData.CalcLevel,
                openParameter.RankingNo,
                openParameter.MultipleBonus,
                false,
                true
            );
        }
    }

    //通信後
    private IEnumerator Flow()
    {
        //会長の台詞出力
        MasterData.MasterCharacterMessageData messageData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCharacterMessageData(m_PresidentMessageId);
        // Looks up the message by the ID chosen during SetCustomParam.
        yield return StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.ChangeMessage(messageData, true));

        //ダイアログを閉じる
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }

    //ボタン
    public void OnCloseButton()
    {
    }
}
