/*
 * Sends the end-of-turn request to the server and, on success, copies the returned user state into
 * the local profile and board data. A caller builds it with the world id, the last map id and the
 * moved-to map id, then calls Request, which hands the parameters and the base-class success and
 * failure callbacks to the shared NWTurnEnd instance. Perther or ErrorPerther then fill the data
 * read through response, and Destroy releases the NWTurnEnd instance. Perther also reconciles
 * panel effects with the server list, rebuilds the ekiden route array and logs analytics events
 * for goals the profile marks as reached, clearing those marks afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using App;
using MasterData;

public class NetworkRequestTurnEnd : NetworkRequestBase
{
	/// <summary>
	/// Built once in the constructor and sent unchanged by Request.
	/// </summary>
	private NWTurnEnd.SendData m_Param = null;
	/// <summary>
	/// Stays null until Perther or ErrorPerther runs, so response returns null before either
	/// callback.
	/// </summary>
	private Response m_ResponseData = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NetworkRequestTurnEnd(int world_id, int lastMapId, int moveMapId, int newGoalId = 0, int newTicketWarp = 0)
    {
        Debug.Log("call:TurnEnd.Constructor");

        // newGoalId and newTicketWarp are 0 when the caller omits them.
        m_Param = new NWTurnEnd.SendData(world_id, lastMapId, moveMapId, newGoalId, newTicketWarp);

        m_Suicide = true;
    }

    /// <summary>
    /// リクエスト
    /// </summary>
    public override void Request()
    {
        Debug.Log("call:TurnEnd.Request");

        NWTurnEnd nwClass = NetWorkHelper.Instance.GetNWClass<NWTurnEnd>();
        // When GetNWClass returns null, nothing is sent and neither callback is triggered from
        // this call.
        if (nwClass != null)
        {
            nwClass.Connect(
                m_Param,
                m_OnNetworkSuccess,
                m_OnNetworkFail
            );
        }

        // Stored even when null, so Destroy can tell whether a network instance was obtained and
        // needs releasing.
        m_NWObj = nwClass;

    }


    /// <summary>
    /// 通信成功時処理
    /// </summary>
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:TurnEnd.Perther");

        // Requires networkBase to be the NWTurnEnd instance, because every read below goes through
        // nwClass.
        NWTurnEnd nwClass = networkBase as NWTurnEnd;

        m_ResponseData = new Response();

        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;
        // user_info reaches callers through response and is also copied field by field into the
        // profile below.
        m_ResponseData.user_info = nwClass.user_info;

        //移動回数
        UserDataManager.Instance.Profile.m_MaxMove = nwClass.user_info.movable_count_max;
        UserDataManager.Instance.Profile.InitialMoveNum(nwClass.user_info.movable_count_remain);

        // 仮にゴールドをプロフィールに保存
        UserDataManager.Instance.Profile.m_Coin = nwClass.user_info.kitty_coins_num;
        UserDataManager.Instance.Profile.m_Apple = nwClass.user_info.apples_num;
        UserDataManager.Instance.Profile.m_MaxApple = nwClass.user_info.apples_num_max;
        UserDataManager.Instance.Profile.m_Gem = nwClass.user_info.kitty_gems_num;

        //グランプリ・パネル効果
        int[] itemIDs = BoardItemManager.Instance.GetEffectItems();
        // First pass: each effect item the board currently holds that the server no longer lists
        // is updated with 0 remaining turns, keeping its current user type. For example, local
        // items 5 and 8 with a server entry only for 8 zero out item 5.
        for (int i = 0; i < itemIDs.Length; i++)
        {
            int j = 0;
            for (j = 0; j < nwClass.effect_info.Length; j++)
            {
                if (itemIDs[i] == nwClass.effect_info[j].item_id)
                {
                    break;
                }
            }
            // j equals effect_info.Length only when the inner loop found no matching item_id.
            if (j == nwClass.effect_info.Length)
            {
                BoardItemManager.Instance.UpdatePanelEffectFromAPI(itemIDs[i], BoardItemManager.Instance.GetEffectItemUser(itemIDs[i]), 0);
            }
        }
        // Second pass applies every server entry with its user type and remaining turns, so listed
        // items are refreshed whether or not they were active locally.
        for (int j = 0; j < nwClass.effect_info.Length; j++)
        {
            BoardItemManager.Instance.UpdatePanelEffectFromAPI(nwClass.effect_info[j].item_id, (BoardItemManager.ItemUserType)nwClass.effect_info[j].use_type, nwClass.effect_info[j].remained_turn);
        }

        //複数ゴール
        UserDataManager.Instance.Board.MultiDistinationsServerState = nwClass.multi_distination_state;

        //よしよし数
        UserDataManager.Instance.Profile.m_GoodPoint = nwClass.good_count;

        // Runs before the badges are set, so a badge the server no longer reports does not carry
        // over; the gacha badge keeps whatever NotificationStatusClear left when gacha_free is
        // null.
        UserDataManager.Instance.Profile.NotificationStatusClear();

        //プレゼント数
        UserDataManager.Instance.Profile.m_NotificationFlag[(int)MenuDefs.GlobalMenuType.MailBox]
            = nwClass.batch_info.present;
        //フレンド
        UserDataManager.Instance.Profile.m_NotificationFlag[(int)MenuDefs.GlobalMenuType.Friend]
            = nwClass.batch_info.friend;
        //ガチャ無料
        if (nwClass.batch_info.gacha_free != null)
        {
            int sum = 0;
            // The gacha badge is the sum of the free counts; for example, entries with free 1, 0
            // and 2 give 3.
            for (int i = 0; i < nwClass.batch_info.gacha_free.Length; i++)
            {
                sum += nwClass.batch_info.gacha_free[i].free;
            }
            UserDataManager.Instance.Profile.m_NotificationFlag[(int)MenuDefs.GlobalMenuType.Gacha]
                = sum;
        }

        //アナリティクスにログ
        MasterCityData masterCityData;

        //ノーマルゴール到着
        masterCityData = MasterDataManager.Instance.GetMasterCityData(UserDataManager.Instance.Profile.m_ArrivedNormalGoalId);
        // Logged only when the stored normal-goal id resolves to master city data, and the id is
        // reset to 0 after logging.
        if (masterCityData != null)
        {
            Analytics.CustomEvent("ArrivedCity", new Dictionary<string, object>
            {
                { "CityMasterID", masterCityData.Id },
                { "CityLevel", masterCityData.Rank },
                { "UserLevel", UserDataManager.Instance.Profile.m_UserLevel }
            });

            UserDataManager.Instance.Profile.m_ArrivedNormalGoalId = 0;
        }

        //複数ゴール
        masterCityData = MasterDataManager.Instance.GetMasterCityData(UserDataManager.Instance.Profile.m_ArrivedMultiGoalId);
        if (masterCityData != null)
        {
            NWMultiGoalTodaySchedule.TodaySchedule[] tempMultiTodaySchedule = UserDataManager.Instance.Board.MultiSchedule;

            //現在時刻と照らし合わて、時間内の複数ゴールを探す。
            int baseIndex = 0;
            //1つしか表示されていないイベントは、読み込んだindexは必ず0となり、表示されていない2つめのゴールに向けて、
            //1つめのゴールに到着した場合に、間違ったクリア時間を送信していまう場合があるので、一度全チェックを入れた上で、
            //終了済みのイベントを探す。
            for (baseIndex = tempMultiTodaySchedule.Length - 1; 0 < baseIndex; baseIndex--)
            {
                // Scans from the last schedule entry down to index 1 and stops at the first entry
                // whose status is END. If none is END, the loop ends with baseIndex 0, which is
                // not checked. For example, three entries where only index 1 is END give baseIndex
                // 1.
                if (CheckMultiDestStatus(tempMultiTodaySchedule[baseIndex]) == MultiDestNoticeItemInfo.MultiDestOpenStatus.END)
                {
                    break;
                }
            }

            DateTime parsedDate;
            // Parses start_time on its own, without the in-game date prefix that
            // CheckMultiDestStatus adds; if parsing fails, parsedDate keeps its default value.
            DateTime.TryParse(tempMultiTodaySchedule[baseIndex].start_time, out parsedDate);

            TimeSpan timeSpan = InGameDateTime.Instance.now.Subtract(parsedDate);
            // Only the Hours and Minutes parts of the span are used; for example, 1 h 25 min after
            // the start gives 85.
            int clearTime = timeSpan.Hours * 60 + timeSpan.Minutes;

            // EventTime is 1-based, so baseIndex 1 reports 2.
            Analytics.CustomEvent("ArrivedCityMulti", new Dictionary<string, object>
            {
                { "CityMasterID", masterCityData.Id },
                { "CityLevel", masterCityData.Rank },
                { "EventTime", baseIndex + 1 },
                { "ClearTime", clearTime }
            });

            // Reset after logging, as with the normal-goal id.
            UserDataManager.Instance.Profile.m_ArrivedMultiGoalId = 0;
        }

        //駅伝ルートリスト
        if (nwClass.ekiden_chara_route_list.Length > 0)
        {
            // The array is sized to the server list. An empty list gets two slots, which stay null
            // because the loop below does not run.
            UserDataManager.Instance.Board.EkidnRouteDatas = new UserBoardEkidenFlagData[nwClass.ekiden_chara_route_list.Length];
        }
        else
        {
            UserDataManager.Instance.Board.EkidnRouteDatas = new UserBoardEkidenFlagData[2];
        }
        for (int i = 0; i < nwClass.ekiden_chara_route_list.Length; i++)
        {
            if (i >= UserDataManager.Instance.Board.EkidnRouteDatas.Length)
            {
                break;
            }
            UserDataManager.Instance.Board.EkidnRouteDatas[i] = new UserBoardEkidenFlagData();
            // int.Parse throws a FormatException if the server sends a non-numeric id.
            UserDataManager.Instance.Board.EkidnRouteDatas[i].CharacterId = int.Parse(nwClass.ekiden_chara_route_list[i].character_id);
            UserDataManager.Instance.Board.EkidnRouteDatas[i].RouteId = int.Parse(nwClass.ekiden_chara_route_list[i].route_id);
        }
    }


    /// <summary>
    /// 通信失敗時処理
    /// </summary>
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:TurnEnd.ErrorPerther");

        // On failure, user_info stays null and no profile or board state is touched.
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }




    /// <summary>
    /// 破棄
    /// </summary>
    public override void Destroy()
    {
        Debug.Log("call:TurnEnd.Destroy");

        // m_NWObj is null when Request was never called or GetNWClass returned null, so there is
        // nothing to release.
        if ( m_NWObj == null ) 
        {
            return;
        }

        NetWorkHelper.Instance.DelNWClass<NWTurnEnd>();
    }

    /// <summary>
    /// Classifies one schedule entry as READY, OPEN or END against the in-game clock. Both time
    /// strings are prefixed with today's in-game date. With start "12:00" and end "13:00", 11:50
    /// gives READY and 13:00 or later gives END. At 12:30 the result is END only when the player is
    /// not at a schedule goal and IsGoalCityCorrect accepts the entry's goal city; otherwise it is
    /// OPEN.
    /// </summary>
    private MultiDestNoticeItemInfo.MultiDestOpenStatus CheckMultiDestStatus(NWMultiGoalTodaySchedule.TodaySchedule todaySchedule)
    {
        MultiDestNoticeItemInfo.MultiDestOpenStatus res = MultiDestNoticeItemInfo.MultiDestOpenStatus.READY;

        DateTime start;
        DateTime end;
        DateTime now = InGameDateTime.Instance.now;
        string startDate = now.ToString("yyyy/MM/dd ") + todaySchedule.start_time;
        string endDate = now.ToString("yyyy/MM/dd ") + todaySchedule.end_time;

        Debug.Log("Start: " + startDate + " End: " + endDate + " Now: " + now.ToString());

        if (!DateTime.TryParse(startDate, out start) || !DateTime.TryParse(endDate, out end))
        {
            return res;
        }
        DateTime errorDate = new DateTime();
        // A parse that yields the default DateTime, or a default in-game clock, is treated like a
        // parse failure and returns READY.
        if (start.CompareTo(errorDate) == 0 || end.CompareTo(errorDate) == 0 || now.CompareTo(errorDate) == 0)
        {
            return res;
        }
        int startComp = DateTime.Compare(now, start);
        if (startComp < 0)
        {
            res = MultiDestNoticeItemInfo.MultiDestOpenStatus.READY;
        }
        else if (0 <= startComp)
        {
            int endComp = DateTime.Compare(now, end);
            if (endComp < 0)
            {
                if (!UserDataManager.Instance.Board.IsNowScheduleGoalIn())
                {
                    //複数ゴールに未到着
                    if (UserDataManager.Instance.Board.IsGoalCityCorrect(todaySchedule.goal_city))
                    {
                        //が時刻内であれば終了(逃しイベント)
                        res = MultiDestNoticeItemInfo.MultiDestOpenStatus.END;
                    }
                    else
                    {
                        //が時刻内であれば開放
                        res = MultiDestNoticeItemInfo.MultiDestOpenStatus.OPEN;
                    }
                }
                else
                {
                    //複数ゴールに到着中のため開放扱いにする
                    res = MultiDestNoticeItemInfo.MultiDestOpenStatus.OPEN;
                }
            }
            else
            {
                res = MultiDestNoticeItemInfo.MultiDestOpenStatus.END;
            }
        }

        return res;
    }
    /// <summary>
    /// レスポンスデータ
    /// </summary>
    public Response response
    {
        get
        {
            return m_ResponseData;
        }
    }


    /// <summary>
    /// レスポンスデータ
    /// </summary>
    public class Response : NetworkRequestBase.Response
    {
        //ユーザー情報
        public NWTurnEnd.UserInfo user_info;
    }
}
