/*
 * Fills one notice row with a status label, a start–end time range and goal city names taken from
 * one day's schedule. Setup checks its inputs, asks CheckMultiDestStatus for READY, OPEN or END,
 * and picks a master text by that result. CheckMultiDestStatus also writes the period label as a
 * side effect, so that label is filled only when a schedule is present and its times parse. City
 * names are then written into m_ElemInfoList slot by slot. Awake stores each background image's
 * starting color in m_ColorMemory, and Setup does nothing until that array exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MultiDestNoticeItemInfo : MonoBehaviour
{
	/// <summary>
	/// 開催状況
	/// </summary>
	public enum MultiDestOpenStatus
    {
		/// <summary>
		/// READY is also the result CheckMultiDestStatus returns when the times cannot be parsed or
		/// are unset, so a bad schedule reads as not yet started.
		/// </summary>
		READY = 0,	// 開催前
		OPEN,	// 期間中
		END,	// 終了
	}

	/// <summary>
	/// ロックの表示
	/// </summary>
	[Serializable]
	private class LockDisplay
	{
		public GameObject	Root;	// ロック表示ルート
		public Text			Message;// ロック表示文言
	}

    [SerializeField]
    private UnityEngine.UI.Text m_StatusText = null;

    [SerializeField]
    private Text m_PeriodText = null;

    [SerializeField]
    private Image[] m_ChangeBackGrounds;

    /// <summary>
    /// Parallel to m_ChangeBackGrounds: index i holds the color image i had at Awake. It is filled
    /// only in Awake, and Setup returns early while it is null.
    /// </summary>
    private Color[] m_ColorMemory;

    [SerializeField]
    private MultiDestNoticeItemElem[] m_ElemInfoList;

    private void Awake()
    {
        if (m_ChangeBackGrounds != null)
        {
            // Sized from the serialized array so the indexes line up; each entry's color is read,
            // so every slot of m_ChangeBackGrounds needs an assigned Image.
            m_ColorMemory = new Color[m_ChangeBackGrounds.Length];
            for (int i = 0; i < m_ChangeBackGrounds.Length; i++)
            {
                m_ColorMemory[i] = m_ChangeBackGrounds[i].color;
            }
        }
    }

    public void Setup(MultiDestNoticeItemData data)
    {
        // Any missing reference makes Setup return before it touches the UI, so the labels keep
        // whatever they showed before.
        if (data == null || m_StatusText == null || m_PeriodText == null || m_ElemInfoList == null || m_ColorMemory == null || m_ChangeBackGrounds == null)
        {
            return;
        }
        // A schedule without goal_city is rejected because the city loop indexes that array; a
        // null schedule is accepted and shows the pre-start text with no city names.
        if (data.TodaySchedule != null && data.TodaySchedule.goal_city == null)
        {
            return;
        }

        if (data.TodaySchedule != null)
        {
            // END, OPEN and everything else (READY) each map to their own Home text id; a null
            // schedule uses the same text as READY.
            MultiDestOpenStatus status = CheckMultiDestStatus(data.TodaySchedule);
            if (status == MultiDestOpenStatus.END)
            {
                m_StatusText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 301015).Text;
            }
            else if (status == MultiDestOpenStatus.OPEN)
            {
                m_StatusText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 301014).Text;
            }
            else
            {
                m_StatusText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 301013).Text;
            }
        }
        else
        {
            m_StatusText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 301013).Text;
        }

        // The loop runs over the smaller of the slot count and the goal_city count: with 3 slots
        // and 2 cities, slots 0 and 1 get names and slot 2 keeps its old text.
        for (int i = 0; i < m_ElemInfoList.Length; i++)
        {
            //取得した地点数だけを表示
            if (data.TodaySchedule == null || i >= data.TodaySchedule.goal_city.Length)
            {
                break;
            }

            int cityId = 0;
            // city_id arrives as a string; an id that is not numeric or parses to 0 is skipped,
            // and that slot is left untouched.
            if (int.TryParse(data.TodaySchedule.goal_city[i].city_id, out cityId) && (cityId != 0))
            {
                // Names are looked up only while a FieldMapController instance exists; without one
                // every slot is left as it was.
                if (App.SingletonMonoBehaviour<FieldMapController>.Instance != null)
                {
                    MasterData.MasterCityData masterCity = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData(cityId);
                    if (masterCity != null)
                    {
                        string cityName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CityName, masterCity.NameId);
                        if (m_ElemInfoList[i].CityName != null)
                        {
                            m_ElemInfoList[i].CityName.text = cityName;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
	/// マルチデスティネーションが開催されているかを判定します
	/// </summary>
    private MultiDestOpenStatus CheckMultiDestStatus(NWMultiGoalTodaySchedule.TodaySchedule todaySchedule)
    {
        // Builds today's start and end by putting the in-game date, in yyyy/MM/dd form, in front
        // of the schedule's start_time and end_time strings.
        MultiDestOpenStatus openStatus = MultiDestOpenStatus.READY;

        DateTime dtStart;
        DateTime dtEnd;
        DateTime nowTime = App.SingletonMonoBehaviour<InGameDateTime>.Instance.now;
        // Only the date comes from now, so both times fall on the same day; an end_time earlier
        // than start_time puts dtEnd before dtStart, and the result goes straight from READY to
        // END.
        string start = nowTime.ToString("yyyy/MM/dd ") + todaySchedule.start_time;
        string end = nowTime.ToString("yyyy/MM/dd ") + todaySchedule.end_time;
        Debug.Log("Start: " + start + " End: " + end + " Now: " + nowTime.ToString());

        //判定変換
        bool isTimeRead = DateTime.TryParse(start, out dtStart);
        bool isTimeRead2 = DateTime.TryParse(end, out dtEnd);
        // If either string fails to parse, READY is returned and the period label is not written.
        if (!isTimeRead || !isTimeRead2)
        {
            //時間変換の失敗の場合
            return openStatus;
        }

        if (m_PeriodText != null)
        {
            // The period label is written before the checks below, so it shows even when the
            // default-value check returns early.
            string BeginTime = dtStart.ToString("HH:mm");
            string EndTime = dtEnd.ToString("HH:mm");
            m_PeriodText.text = BeginTime + "〜" + EndTime;
        }

        //初期値チェック
        DateTime buff;
        buff = new DateTime();
        // new DateTime() is the zero value; a start, end or clock equal to it is treated as unset
        // and yields READY.
        if (dtStart.CompareTo(buff) == 0 || dtEnd.CompareTo(buff) == 0 || nowTime.CompareTo(buff) == 0)
        {
            //値の定義チェック
            return openStatus;
        }

        // Example: start 10:00, end 12:00. At 09:59 ret < 0 gives READY; at 11:00 ret ≥ 0 and ret2
        // < 0, so it is inside the window; at 12:00 ret2 is 0, giving END, so the end time itself
        // counts as ended.
        int ret = DateTime.Compare(nowTime, dtStart);
        if (ret < 0)
        {
            //開始時刻以前（2つめの引数の方が大きい）
            openStatus = MultiDestOpenStatus.READY;
        }
        else if (ret >= 0)
        {
            int ret2 = DateTime.Compare(nowTime, dtEnd);
            if (ret2 < 0)
            {
                //終了時刻より手前（2つめの引数の方が大きい）
                if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsNowScheduleGoalIn())
                {
                    //クリアしていなければOPEN
                    openStatus = MultiDestOpenStatus.OPEN;
                }
                else
                {
                    if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsGoalCityCorrect(todaySchedule.goal_city) == true)
                    {
                        openStatus = MultiDestOpenStatus.END;
                    }
                    else
                    {
                        openStatus = MultiDestOpenStatus.OPEN;
                    }
                }
            }
            else
            {
                //終了時刻を過ぎている
                openStatus = MultiDestOpenStatus.END;
            }
        }
        return openStatus;
    }
}
