/*
 * Wraps event-related server requests as static coroutines for a caller to run. Each method
 * submits one request object to NetworkManager and polls RequestIsDone once per frame. It then
 * passes the typed response to the callback as a plain object, so the callback must cast it back
 * to the matching Response type. A handle of 0 skips both the wait and the callback, so a caller
 * cannot count on being called back.
 */
using UnityEngine;
using System.Collections;

public class LimitedEventAPI : MonoBehaviour
{
    /// <summary>
    /// 取得可能ポイント報酬一覧
    /// </summary>
    /// <param name="eventId">イベントID</param>
    public static IEnumerator CallPointRewardListGet(int eventId, System.Action<object> callback)
    {
        // When Request returns 0, the polling and the callback are skipped and only the final
        // yield runs.
        int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestEventPointRewardListGet(eventId));
        if (handle != 0)
        {
            while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
            {
                // Waits one frame per check until the request completes.
                yield return null;
            }
            NetworkRequestEventPointRewardListGet res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestEventPointRewardListGet;
            // The callback receives null when the stored object is not of this request type or
            // carries no response, so it must handle null.
            NetworkRequestEventPointRewardListGet.Response resPoint = (res != null) ? res.response : null;
            if (callback != null)
            {
                callback(resPoint);
            }
            // The handle is released only after the callback has returned.
            App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
        }

        // This extra yield delays the end of the coroutine by one frame, on the handle-0 path as
        // well.
        yield return null;
    }

    /// <summary>
    /// 取得可能ランキング報酬一覧
    /// </summary>
    /// <param name="eventId">イベントID</param>
    public static IEnumerator CallRankingRewardListGet(int eventId, System.Action<object> callback)
    {
        // Same pattern as CallPointRewardListGet, with the ranking reward list request.
        int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestEventRankingRewardListGet(eventId));
        if (handle != 0)
        {
            while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
            {
                yield return null;
            }
            NetworkRequestEventRankingRewardListGet res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestEventRankingRewardListGet;
            NetworkRequestEventRankingRewardListGet.Response resPoint = (res != null) ? res.response : null;
            if (callback != null)
            {
                callback(resPoint);
            }
            App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
        }

        yield return null;
    }


    /// <summary>
    /// 取得可能駅伝イベント報酬一覧
    /// </summary>
    /// <param name="ekidenId">駅伝ID</param>
    public static IEnumerator CallEkidenRewardListGet(int ekidenId, System.Action<object> callback)
    {
        // Takes the ekiden id rather than an event id and sends the ekiden reward request.
        int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestEventEkidenRewardGet(ekidenId));
        if (handle != 0)
        {
            while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
            {
                yield return null;
            }
            NetworkRequestEventEkidenRewardGet res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestEventEkidenRewardGet;
            NetworkRequestEventEkidenRewardGet.Response resPoint = (res != null) ? res.response : null;
            if (callback != null)
            {
                callback(resPoint);
            }
            App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
        }

        yield return null;
    }

    /// <summary>
    /// ランキングページ一覧ゲット
    /// </summary>
    /// <param name="eventId">イベントID</param>
    public static IEnumerator CallRankingPageDataGet(int eventId, int pageNum, System.Action<object> callback)
    {
        // Forwards the page number with the event id. The callback receives that page's response.
        int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestEventRankingPageGet(eventId, pageNum));
        if (handle != 0)
        {
            while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
            {
                yield return null;
            }
            NetworkRequestEventRankingPageGet res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestEventRankingPageGet;
            NetworkRequestEventRankingPageGet.Response resPageData = (res != null) ? res.response : null;
            if (callback != null)
            {
                callback(resPageData);
            }
            App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
        }

        yield return null;
    }



    /// <summary>
    /// ランキング報酬獲得要求
    /// </summary>
    /// <param name="eventId">イベントID</param>
    public static IEnumerator CallRankingRewardGet(int eventId, System.Action<object> callback)
    {
        // Sends the ranking reward claim request. The callback gets the claim response or null.
        int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestEventRankingRewardGet(eventId));
        if (handle != 0)
        {
            while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
            {
                yield return null;
            }
            NetworkRequestEventRankingRewardGet res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestEventRankingRewardGet;
            NetworkRequestEventRankingRewardGet.Response resPageData = (res != null) ? res.response : null;
            if (callback != null)
            {
                callback(resPageData);
            }
        }

        yield return null;
    }

    /// <summary>
    /// 週間ランキング　データ要求
    /// </summary>
    /// <param name="rankingId">ランキングID</param>
    public static IEnumerator CallWeekRankingGet(int rankingId, int isLast, int pageNum, System.Action<object> callback)
    {
        // The id is shifted by one before sending; for example rankingId 0 is sent as 1. isLast
        // and pageNum are passed through unchanged.
        int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestWeekRankingList(rankingId + 1, isLast, pageNum));
        if (handle != 0)
        {
            while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
            {
                yield return null;
            }
            NetworkRequestWeekRankingList res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestWeekRankingList;
            NetworkRequestWeekRankingList.Response resPageData = (res != null) ? res.response : null;
            if (callback != null)
            {
                callback(resPageData);
            }
        }

        yield return null;
    }

}
