/*
 * Runs the friend feature's server calls as coroutines and routes friend-specific errors to
 * dialogs. Each call builds a typed request, passes it to the NetworkManager singleton and gets
 * back an integer handle. A handle of 0 skips the exchange. Otherwise the coroutine polls
 * RequestIsDone once per frame, fetches the request object by handle, treats result_code 0 as
 * success and destroys the handle on both branches. Most calls show the Processing indicator from
 * MenuSysManager before sending and hide it on every exit path. FriendApiFailCallback sends a few
 * friend error statuses to friend dialogs and passes every other status to the shared
 * NetworkManager error handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// フレンドのAPIを叩く関数群け.
/// </summary>
public class FriendAPI
{
        /// <summary>
        /// CALLフレンドリクエストの共通エラー.
        /// </summary>
        public static void FriendApiFailCallback(NetWorkError.ErrorStatus status, string message, NetWorkBase networkBase)
        {
                // Each friend-specific case breaks out of the switch so control reaches the
                // DoneSet call below. The default case returns, so DoneSet is not called from here
                // for those statuses.
                switch(status)
                {
                        // Both statuses fall through to one dialog, so not finding the target and
                        // already being friends look the same to the player.
                        case NetWorkError.ErrorStatus.FRIEND_NOT_FIND:
                        case NetWorkError.ErrorStatus.ALREADY_FRIEND:
                                FriendInstantDialog.OpenFriendSearchError();
                                break;

                        // Either approval failure opens the same approve error dialog; the
                        // trailing comments give the Japanese meaning of each status.
                        case NetWorkError.ErrorStatus.FRIEND_NOT_FIND_APPROVE:                // 承認処理時に見つからなかった.
                        case NetWorkError.ErrorStatus.FRIEND_NOT_FIND_IN_HISTORY:        // 承認と見つからない場合.
                                FriendInstantDialog.OpenFirendApproveError();
                                break;

                        // The limit checks are split by whose list is full: this player's list
                        // here, the target's list in the next case.
                        case NetWorkError.ErrorStatus.FRIEND_MAX:                                        // 自分の友達上限.
                                FriendInstantDialog.OpenRequestErrorByMyFrinedMax();
                                break;
                        case NetWorkError.ErrorStatus.TARGET_FRIEND_MAX:                        // フレンド申請対象の友人リストがいっぱい.
                                FriendInstantDialog.OpenRequestErrorByOtherFriendMax();
                                break;
                        // Any status not listed above, including non-friend ones, goes to
                        // CommonErrorCall. The null and true arguments are passed through as they
                        // stand.
                        default:
                                NetworkManager networkMgr = App.SingletonMonoBehaviour<NetworkManager>.Instance;
                                networkMgr.CommonErrorCall(status, message, networkBase, null, true);
                                return;
                }
                // The friend dialogs above stand for the notice, so the request ends here (the shared handling ends the others).
                App.SingletonMonoBehaviour<NetworkManager>.Instance.DoneSet(networkBase);
        }
        
        /// <summary>
        /// フレンド申請.
        /// </summary>
        /// <returns></returns>
        public static IEnumerator CallFriendRequest(string userId, System.Action successAction = null, System.Action failureAction = null)
        {
                // Unlike most calls below, this one shows no Processing indicator and closes no
                // dialog on failure.
                NetworkManager networkMgr = App.SingletonMonoBehaviour<NetworkManager>.Instance;
                int handle = networkMgr.Request(new NetworkRequestFriendRequest(userId));
                // A handle of 0 means nothing was queued, so no callback runs and no notice opens;
                // the coroutine yields once at the end and finishes.
                if(handle != 0)
                {
                        // Yielding null resumes the coroutine next frame, so the wait costs one
                        // poll per frame until the request completes.
                        while(!networkMgr.RequestIsDone(handle))
                        {
                                yield return null;
                        }

                        // The "as" cast yields null if the stored object is of another type; the
                        // null check below then sends that case down the failure branch.
                        NetworkRequestFriendRequest res = (networkMgr.GetRequestObj(handle))as NetworkRequestFriendRequest;
                        // Order on success: the caller's action runs first, then the request-sent
                        // notice opens, then the mission count is raised, and the handle is freed
                        // last.
                        if(res != null && res.response.result_code == 0)
                        {
                                if(successAction != null)
                                {
                                        successAction();
                                }
                                FriendInstantDialog.OpenRequestEndNotice();

                                // The mission manager may be absent, in which case the count is
                                // skipped but the request still counts as a success for the
                                // caller.
                                MissionManager mission = App.SingletonMonoBehaviour<MissionManager>.Instance;
                                if(mission != null)
                                {
                                        // ミッションカウント
                                        mission.SetCount_Custom(7000505, 1);
                                }

                                // The handle is freed only after the response has been read and
                                // every follow-up has run.
                                networkMgr.Destroy(handle);
                        }
                        else
                        {
                                // On failure only the caller's failureAction runs; no dialog opens
                                // here.
                                if(failureAction != null)
                                {
                                        failureAction();
                                }
                                networkMgr.Destroy(handle);
                                // This extra yield delays the end of the coroutine by one more
                                // frame before the final yield below.
                                yield return null;
                        }
                }
                yield return null;
        }

        /// <summary>
        /// Withdraws a pending request to userId. The Processing indicator covers the exchange, and
        /// successCallback runs only when result_code is 0.
        /// </summary>
        public static IEnumerator CallFriendRequestCancel(string userId, System.Action successCallback = null)
        {
                // Either MenuSysManager or its indicator may be missing. indicator stays null in
                // that case, and every later Show or Hide is guarded by the same check.
                MenuIndicator indicator = null;
                MenuSysManager menuSys = App.SingletonMonoBehaviour<MenuSysManager>.Instance;
                if(menuSys != null)
                {
                        indicator = menuSys.GetIndicator();
                        if(indicator != null)
                        {
                                indicator.Show(MenuIndicator.Types.Processing);
                        }
                }
                NetworkManager networkMgr = App.SingletonMonoBehaviour<NetworkManager>.Instance;
                int handle = networkMgr.Request(new NetworkRequestFriendRequestCancel(userId));
                // With handle 0 control skips to the Hide below, so the indicator still clears
                // even though nothing was sent.
                if(handle != 0)
                {
                        while(!networkMgr.RequestIsDone(handle))
                        {
                                yield return null;
                        }

                        NetworkRequestFriendRequestCancel res = (networkMgr.GetRequestObj(handle))as NetworkRequestFriendRequestCancel;
                        // A null response object counts as a failure, just like a non-zero
                        // result_code.
                        if(res != null && res.response.result_code == 0)
                        {
                                if(successCallback != null)
                                {
                                        successCallback();
                                }
                                // The success branch leaves the indicator alone here; it is hidden
                                // by the shared block after the if.
                                networkMgr.Destroy(handle);
                        }
                        else
                        {
                                // On failure the handle is freed, the indicator hidden and the
                                // coroutine ended at once, skipping the trailing yield; no
                                // callback reports the failure.
                                networkMgr.Destroy(handle);
                                if(indicator != null)
                                {
                                        indicator.Hide(MenuIndicator.Types.Processing);
                                }
                                yield break;
                        }
                }
                // This block is reached on success or when no handle was issued, so each exit path
                // hides the indicator exactly once.
                if(indicator != null)
                {
                        indicator.Hide(MenuIndicator.Types.Processing);
                }
                yield return null;
        }

        /// <summary>
        /// CALLフレンドリクエストお断り.
        /// </summary>
        public static IEnumerator CallFriendRequestRefusal(string userId, System.Action successCallback = null)
        {
                // Same indicator setup as the cancel call; both the manager and the indicator are
                // optional.
                MenuIndicator indicator = null;
                MenuSysManager menuSys = App.SingletonMonoBehaviour<MenuSysManager>.Instance;
                if(menuSys != null)
                {
                        indicator = menuSys.GetIndicator();
                        if(indicator != null)
                        {
                                indicator.Show(MenuIndicator.Types.Processing);
                        }
                }
                
                NetworkManager networkMgr = App.SingletonMonoBehaviour<NetworkManager>.Instance;
                // Refuses the incoming request from userId. The sequence matches the cancel call
                // except for the request type.
                int handle = networkMgr.Request(new NetworkRequestFriendRequestRefusal(userId));
                if(handle != 0)
                {
                        // The indicator stays visible for the whole wait, since Hide runs only
                        // after completion.
                        while(!networkMgr.RequestIsDone(handle))
                        {
                                yield return null;
                        }

                        NetworkRequestFriendRequestRefusal res = (networkMgr.GetRequestObj(handle))as NetworkRequestFriendRequestRefusal;
                        // Only result_code 0 counts as success; any other code, or a missing
                        // object, takes the error branch.
                        if(res != null && res.response.result_code == 0)
                        {
                                if(successCallback != null)
                                {
                                        successCallback();
                                }
                                // The callback runs before Destroy, so it still sees the request
                                // alive under this handle if it looks it up.
                                networkMgr.Destroy(handle);
                        }
                        else
                        {
                                //エラー
                                networkMgr.Destroy(handle);
                                // Hidden here because the yield break below skips the shared Hide
                                // at the end.
                                if(indicator != null)
                                {
                                        indicator.Hide(MenuIndicator.Types.Processing);
                                }
                                yield break;
                        }
                }
                // Covers both the success branch and the handle-0 case.
                if(indicator != null)
                {
                        indicator.Hide(MenuIndicator.Types.Processing);
                }
                yield return null;
        }

        /// <summary>
        /// CALLフレンドリクエスト承認.
        /// </summary>
        public static IEnumerator CallFriendRequestAccept(string userId, System.Action successCallback = null, System.Action failureAction = null)
        {
                // The indicator is set up before the request so it covers the whole exchange.
                MenuIndicator indicator = null;
                MenuSysManager menuSys = App.SingletonMonoBehaviour<MenuSysManager>.Instance;
                if(menuSys != null)
                {
                        indicator = menuSys.GetIndicator();
                        if(indicator != null)
                        {
                                indicator.Show(MenuIndicator.Types.Processing);
                        }
                }

                NetworkManager networkMgr = App.SingletonMonoBehaviour<NetworkManager>.Instance;
                // Approves a pending request from userId. Unlike cancel and refusal, this call
                // also accepts a failureAction.
                int handle = networkMgr.Request(new NetworkRequestFriendRequestAccept(userId));
                if(handle != 0)
                {
                        // No timeout is applied; the loop ends only when NetworkManager reports
                        // the handle done.
                        while(!networkMgr.RequestIsDone(handle))
                        {
                                yield return null;
                        }

                        NetworkRequestFriendRequestAccept res = (networkMgr.GetRequestObj(handle))as NetworkRequestFriendRequestAccept;
                        // On success successCallback runs, then the handle is freed. The indicator
                        // is hidden after the if.
                        if(res != null && res.response.result_code == 0)
                        {
                                if(successCallback != null)
                                {
                                        successCallback();
                                }
                                networkMgr.Destroy(handle);
                        }
                        else
                        {
                                // failureAction runs before Destroy and before the indicator is
                                // hidden, so it executes while Processing is still on screen.
                                if(failureAction != null)
                                {
                                        failureAction();
                                }
                                networkMgr.Destroy(handle);
                                // The early exit below skips the shared Hide, so the indicator is
                                // cleared here instead.
                                if(indicator != null)
                                {
                                        indicator.Hide(MenuIndicator.Types.Processing);
                                }
                                yield break;
                        }
                }
                // Reached on success or when Request returned 0; in the handle-0 case neither
                // callback runs.
                if(indicator != null)
                {
                        indicator.Hide(MenuIndicator.Types.Processing);
                }
                yield return null;
        }

        /// <summary>
        /// CALLフレンド解除.
        /// </summary>
        /// <returns></returns>
        public static IEnumerator CallFriendRemoval(string userId, System.Action successAction = null)
        {
                // The indicator lookup tolerates a missing MenuSysManager; the removal request is
                // still sent.
                MenuIndicator indicator = null;
                MenuSysManager menuSys = App.SingletonMonoBehaviour<MenuSysManager>.Instance;
                if(menuSys != null)
                {
                        indicator = menuSys.GetIndicator();
                        if(indicator != null)
                        {
                                indicator.Show(MenuIndicator.Types.Processing);
                        }
                }

                NetworkManager networkMgr = App.SingletonMonoBehaviour<NetworkManager>.Instance;
                // Removes userId from the friend list. Only successAction reports the outcome, and
                // a failure ends silently after cleanup.
                int handle = networkMgr.Request(new NetworkRequestFriendRemoval(userId));
                if(handle != 0)
                {
                        // The loop yields one frame per iteration until the server exchange for
                        // this handle completes.
                        while(!networkMgr.RequestIsDone(handle))
                        {
                                yield return null;
                        }

                        NetworkRequestFriendRemoval res = (networkMgr.GetRequestObj(handle))as NetworkRequestFriendRemoval;
                        // A failed cast or a non-zero result_code both take the else branch.
                        if(res != null && res.response.result_code == 0)
                        {
                                if(successAction != null)
                                {
                                        successAction();
                                }
                                networkMgr.Destroy(handle);
                        }
                        else
                        {
                                // Failure path: free the handle, clear the indicator, then end the
                                // coroutine before the shared cleanup.
                                networkMgr.Destroy(handle);
                                if(indicator != null)
                                {
                                        indicator.Hide(MenuIndicator.Types.Processing);
                                }
                                yield break;
                        }
                }
                // Shared exit for success and for handle 0.
                if(indicator != null)
                {
                        indicator.Hide(MenuIndicator.Types.Processing);
                }
                yield return null;
        }

        /// <summary>
        /// フレンドプロフィールCALL.
        /// </summary>
        public static IEnumerator CallProfile(string userId
        , System.Action<bool> endCallback = null
        , System.Action successCallback = null)
        {
                // resData stays null if Request returns 0; the null check further down catches
                // that case.
                NetworkRequestUserProfileGet.Response resData = null;

                NetworkManager networkMgr = App.SingletonMonoBehaviour<NetworkManager>.Instance;
                // Fetches the profile of userId and shows it in the Profile dialog. No indicator
                // is used here.
                int handle = networkMgr.Request(new NetworkRequestUserProfileGet(userId));
                if(handle != 0)
                {
                        while(!networkMgr.RequestIsDone(handle))
                        {
                                yield return null;
                        }

                        NetworkRequestUserProfileGet res = (networkMgr.GetRequestObj(handle))as NetworkRequestUserProfileGet;
                        // The response object is kept and later handed to the dialog as UserData,
                        // so the dialog and the close handler share one instance.
                        if(res != null && res.response.result_code == 0)
                        {
                                resData = res.response;
                                networkMgr.Destroy(handle);
                        }
                        else
                        {
                                // On a failed request endCallback gets false, and successCallback
                                // is never called.
                                networkMgr.Destroy(handle);
                                if(endCallback != null)
                                {
                                        endCallback(false);
                                }
                                yield break;
                        }
                }

                // Covers the handle-0 path, where no response was read; the caller is again told
                // false.
                if(resData == null)
                {
                        if(endCallback != null)
                        {
                                endCallback(false);
                        }
                        yield break;
                }

                // The friend status is captured before the dialog opens so the close handler can
                // tell whether it changed during the dialog.
                int status = resData.FriendStatus;
                
                ProfileWindow.OpenParameter customParam = new ProfileWindow.OpenParameter();
                customParam.IsMyData = false;
                customParam.UserData = resData;
                // Title and message are empty strings; the content comes from the ProfileWindow
                // parameter.
                DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);

                // Runs when the Profile dialog closes, which is after this coroutine has already
                // finished.
                MenuDialogManager.OnDialogClose callback = delegate(object arg)
                {
                        if(endCallback != null)
                        {
                                // Compares the captured status with the value on the shared
                                // response at close time. If the dialog changed FriendStatus on
                                // that object, say from 0 to 3, isChange is true; if it stayed 0,
                                // isChange is false.
                                bool isChange = ! (status == resData.FriendStatus);
                                endCallback(isChange);
                        }
                        // successCallback runs after endCallback, and only on this dialog-close
                        // path.
                        if(successCallback != null)
                        {
                                successCallback();
                        }
                };
                // The coroutine yields once after opening and ends; results reach the caller only
                // through the close handler.
                App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.Profile, callback, openParam);
                yield return null;
        }

        /// <summary>
        /// フレンド検索CALL.
        /// </summary>
        public static IEnumerator CallFriendSearch(string userDisplayId, System.Action successCallback = null)
        {
                // Stays null when no handle is issued, which ends the coroutine without opening a
                // dialog.
                NetworkRequestFriendSearch.Response resData = null;
                NetworkManager networkMgr = App.SingletonMonoBehaviour<NetworkManager>.Instance;
                // Searches by display id, not user id, then shows the result in the same Profile
                // dialog as CallProfile.
                int handle = networkMgr.Request(new NetworkRequestFriendSearch(userDisplayId));
                if(handle != 0)
                {
                        while(!networkMgr.RequestIsDone(handle))
                        {
                                yield return null;
                        }

                        NetworkRequestFriendSearch res = (networkMgr.GetRequestObj(handle))as NetworkRequestFriendSearch;
                        // Failure here opens no dialog and calls no callback; the coroutine just
                        // ends.
                        if(res != null && res.response.result_code == 0)
                        {
                                resData = res.response;
                                networkMgr.Destroy(handle);
                        }
                        else
                        {
                                //エラー
                                networkMgr.Destroy(handle);
                                yield break;
                        }
                }

                if(resData == null)
                {
                        yield break;
                }

                // The Profile dialog expects a NetworkRequestUserProfileGet.Response as UserData,
                // so the search result is copied field by field into a new object of that type.
                ProfileWindow.OpenParameter customParam = new ProfileWindow.OpenParameter();
                customParam.IsMyData = false;

                NetworkRequestUserProfileGet.Response sendData = new NetworkRequestUserProfileGet.Response();

                sendData.corde_info = new NWUserProfileGet.CordeInfo();
                // The outfit list is resized to the search result's length, and a new element
                // object is created per entry.
                sendData.corde_info.CordeList = new NWUserProfileGet.CordeListInfo[resData.corde_info.CordeList.Length];
                for(int i = 0; i < resData.corde_info.CordeList.Length; i++)
                {
                        sendData.corde_info.CordeList[i] = new NWUserProfileGet.CordeListInfo();
                        sendData.corde_info.CordeList[i].CordeSet = new int[resData.corde_info.CordeList[i].CordeSet.Length];
                        // After this assignment CordeSet refers to the same int array as the
                        // search response, so both responses share the outfit set data.
                        sendData.corde_info.CordeList[i].CordeSet = resData.corde_info.CordeList[i].CordeSet;
                        sendData.corde_info.CordeList[i].SetId = resData.corde_info.CordeList[i].SetId;
                        // The user id is copied inside the loop, so it is set only when CordeList
                        // has at least one entry; with an empty list it stays at its default.
                        sendData.corde_info.UserId = resData.corde_info.UserId;
                }

                sendData.fame = resData.fame;
                sendData.FriendStatus = resData.FriendStatus;
                sendData.good_count = resData.good_count;
                sendData.InterractionCount = resData.InterractionCount;
                sendData.good_Enable = resData.good_Enable;
                sendData.InterractionCount = resData.InterractionCount;
                
                // A fresh UserInfo is created, and the listed fields are copied one by one from
                // the search response.
                sendData.user_info = new NWUserProfileGet.UserInfo();

                sendData.user_info.corde_set_id = resData.user_info.corde_set_id;
                sendData.user_info.current_world_no = resData.user_info.current_world_no;
                sendData.user_info.friend_point = resData.user_info.friend_point;
                sendData.user_info.happy_point= resData.user_info.happy_point;
                sendData.user_info.kitty_coins_num = resData.user_info.kitty_coins_num;
                sendData.user_info.mutter = resData.user_info.mutter;
                sendData.user_info.update_date = resData.user_info.update_date;
                sendData.user_info.display_id = resData.user_info.display_id;
                sendData.user_info.user_id = resData.user_info.user_id;
                sendData.user_info.user_level = resData.user_info.user_level;
                sendData.user_info.user_name = resData.user_info.user_name;
                // HappyPointList is assigned by reference, so both responses point to the same
                // list object.
                sendData.HappyPointList = resData.HappyPointList;
                // result_code is copied too; on this path it is always 0, since only successful
                // searches get here.
                sendData.result_code = resData.result_code;

                customParam.UserData = sendData;
                // Same dialog parameters as CallProfile: empty title and message, with content
                // driven by the custom parameter.
                DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);

                // On close only successCallback runs. Unlike CallProfile, there is no change flag
                // and no failure report.
                MenuDialogManager.OnDialogClose callback = delegate(object arg)
                {
                        if(successCallback != null)
                        {
                                successCallback();
                        }
                };
                App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.Profile, callback, openParam);
                yield return null;
        }

        /// <summary>
        /// フレンドへお願い申請.
        /// </summary>
        public static IEnumerator CallWishRequest(string strUserId, string userName, System.Action<bool, int, int> callback = null)
        {
                // Both flags are captured by the dialog's close delegate. isWaiting holds the
                // coroutine until the dialog closes, and sendRequest records whether the player
                // chose Ok.
                bool isWaiting = true;
                bool sendRequest = false;

                // ダイアログ表示.
                {
                        MenuDialogTwoButtons.OpenParameter customParam = new MenuDialogTwoButtons.OpenParameter();
                        // The title and message come from master text data. string.Format then
                        // fills the message's placeholders with userName.
                        string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1203001, true);
                        string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1203002, true);
                        message = string.Format(message, userName);
                        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(title, message, null, customParam, TextAnchor.UpperCenter);
                        // Any close clears isWaiting, but only an Ok result sets sendRequest. A
                        // close parameter of another type counts as declining.
                        MenuDialogManager.OnDialogClose endCallback = delegate(object arg) {
                                DialogParameter.CloseParameter param = arg as DialogParameter.CloseParameter;
                                isWaiting = false;
                                if(param != null && param.Result == DialogParameter.ResultType.Ok)
                                {
                                        sendRequest = true;
                                }
                        };
                        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, endCallback, openParam);
                }

                // Waits one frame at a time for the confirmation dialog to close before any
                // network work starts.
                while(isWaiting)
                {
                        yield return null;
                }

                // If the player declined, the coroutine ends without calling callback, so the
                // caller hears nothing.
                if(! sendRequest)
                {
                        yield break;
                }
                
                // The indicator is shown only after confirmation, so it never overlaps the YesNo
                // dialog.
                MenuIndicator indicator = null;
                MenuSysManager menuSys = App.SingletonMonoBehaviour<MenuSysManager>.Instance;
                if(menuSys != null)
                {
                        indicator = menuSys.GetIndicator();
                        if(indicator != null)
                        {
                                indicator.Show(MenuIndicator.Types.Processing);
                        }
                }

                // 通信開始.
                {
                        NetworkManager networkMgr = App.SingletonMonoBehaviour<NetworkManager>.Instance;
                        // Sends the wish request to strUserId once the player has confirmed.
                        int handle = networkMgr.Request(new NetworkRequestFriendWishRequest(strUserId));
                        if(handle != 0)
                        {
                                while(!networkMgr.RequestIsDone(handle))
                                {
                                        yield return null;
                                }

                                NetworkRequestFriendWishRequest res = (networkMgr.GetRequestObj(handle))as NetworkRequestFriendWishRequest;
                                // On success the handle is freed and the indicator hidden before
                                // callback runs, so the caller sees a cleared screen.
                                if(res != null && res.response.result_code == 0)
                                {
                                        networkMgr.Destroy(handle);
                                        if(indicator != null)
                                        {
                                                indicator.Hide(MenuIndicator.Types.Processing);
                                        }
                                        if(callback != null)
                                        {
                                                // Success reports true plus the server's
                                                // ButtonStatus and RestSend values.
                                                callback(true, res.response.ButtonStatus, res.response.RestSend);
                                        }
                                }
                                else
                                {
                                        //エラー
                                        networkMgr.Destroy(handle);
                                        if(indicator != null)
                                        {
                                                indicator.Hide(MenuIndicator.Types.Processing);
                                        }
                                        if(callback != null)
                                        {
                                                // Failure reports false with 0 and -1 in place of
                                                // ButtonStatus and RestSend.
                                                callback(false, 0, -1);
                                        }
                                }
                        }
                        else
                        {
                                // With handle 0 the indicator is hidden, but callback is not
                                // called.
                                if(indicator != null)
                                {
                                        indicator.Hide(MenuIndicator.Types.Processing);
                                }
                        }
                }
                yield return null;
        }

        /// <summary>
        /// フレンドのお願い承認.
        /// </summary>
        public static IEnumerator CallWishAccept(string strUserId, string strUserName, System.Action<bool, int, int> callback = null)
        {
                // No confirmation dialog here; the request starts at once under the Processing
                // indicator.
                MenuIndicator indicator = null;
                MenuSysManager menuSys = App.SingletonMonoBehaviour<MenuSysManager>.Instance;
                if(menuSys != null)
                {
                        indicator = menuSys.GetIndicator();
                        if(indicator != null)
                        {
                                indicator.Show(MenuIndicator.Types.Processing);
                        }
                }

                NetworkManager networkMgr = App.SingletonMonoBehaviour<NetworkManager>.Instance;
                // Approves the wish from strUserId. strUserName is used only in the completion
                // notice.
                int handle = networkMgr.Request(new NetworkRequestFriendWishAccept(strUserId));
                if(handle != 0)
                {
                        while(!networkMgr.RequestIsDone(handle))
                        {
                                yield return null;
                        }

                        NetworkRequestFriendWishAccept res = (networkMgr.GetRequestObj(handle))as NetworkRequestFriendWishAccept;
                        // On success callback runs first, with true, ButtonStatus and -1 as the
                        // third value, before the rewards are read or the indicator is hidden.
                        if(res != null && res.response.result_code == 0)
                        {
                                networkMgr.Destroy(handle);
                                if(callback != null)
                                {
                                        callback(true, res.response.ButtonStatus, -1);
                                }

                                // Each reward entry is copied into a new RewardInfo; a null or
                                // empty Reward array leaves the list empty.
                                List<NWFriendWishAccept.RewardInfo> rewardList = new List<NWFriendWishAccept.RewardInfo>();
                                if(res.response.Reward != null && res.response.Reward.Length > 0)
                                {
                                        for(int i = 0; i < res.response.Reward.Length; i++)
                                        {
                                                NWFriendWishAccept.RewardInfo reward = new NWFriendWishAccept.RewardInfo();
                                                reward.category = res.response.Reward[i].category;
                                                reward.item_id = res.response.Reward[i].item_id;
                                                reward.count = res.response.Reward[i].count;
                                                rewardList.Add(reward);
                                        }
                                }

                                // Present entries are copied the same way into a separate list of
                                // the same type.
                                List<NWFriendWishAccept.RewardInfo> presentList = new List<NWFriendWishAccept.RewardInfo>();
                                if(res.response.Present != null && res.response.Present.Length > 0)
                                {
                                        for(int i = 0; i < res.response.Present.Length; i++)
                                        {
                                                NWFriendWishAccept.RewardInfo present = new NWFriendWishAccept.RewardInfo();
                                                present.category = res.response.Present[i].category;
                                                present.item_id = res.response.Present[i].item_id;
                                                present.count = res.response.Present[i].count;
                                                presentList.Add(present);
                                        }
                                }

                                // Hidden before the notice opens, so the indicator does not sit
                                // over the dialog.
                                if(indicator != null)
                                {
                                        indicator.Hide(MenuIndicator.Types.Processing);
                                }

                                // At most one notice opens and it shows only the first entry.
                                // Rewards take priority over presents, and if both lists are empty
                                // no notice appears.
                                if(rewardList.Count > 0)
                                {
                                        NWFriendWishAccept.RewardInfo rewardData = rewardList[0];
                                        FriendInstantDialog.OpenWishAcceptEndNotice(strUserName, rewardData.category, rewardData.item_id, rewardData.count);
                                }
                                else if(presentList.Count > 0)
                                {
                                        NWFriendWishAccept.RewardInfo presentData = presentList[0];
                                        // The present notice passes an extra false argument, which
                                        // the reward notice above leaves at its default.
                                        FriendInstantDialog.OpenWishAcceptEndNotice(strUserName, presentData.category, presentData.item_id, presentData.count, false);
                                }
                        }
                        else
                        {
                                //エラー
                                networkMgr.Destroy(handle);
                                if(indicator != null)
                                {
                                        indicator.Hide(MenuIndicator.Types.Processing);
                                }
                                // On failure callback gets false, 0 and -1, after the indicator is
                                // cleared.
                                if(callback != null)
                                {
                                        callback(false, 0, -1);
                                }
                        }
                }
                else
                {
                        // With handle 0 the indicator clears and callback is not called.
                        if(indicator != null)
                        {
                                indicator.Hide(MenuIndicator.Types.Processing);
                        }
                }
                yield return null;
        }

        /// <summary>
        /// フレンドからサイコロをもらう.
        /// </summary>
        public static IEnumerator CallWishDiceGet(string strUserId, System.Action<bool, int, int> callback = null)
        {
                // When the player's move count is already over the limit, an information dialog
                // opens instead. No request is sent, no indicator shows and callback is never
                // called.
                if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMoveIsOverMax())
                {
                        // 上限！
                        MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
                        // The dialog's button label and texts come from master text data by
                        // category and id.
                        customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);
                        string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1204001, true);
                        string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1204002, true);
                        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(title, message, null, customParam, TextAnchor.UpperCenter);
                        // The dialog is opened with a null close handler, so closing it triggers
                        // nothing further.
                        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, openParam);
                        yield break;
                }

                // Reached only when the move count is within the limit.
                MenuIndicator indicator = null;
                MenuSysManager menuSys = App.SingletonMonoBehaviour<MenuSysManager>.Instance;
                if(menuSys != null)
                {
                        indicator = menuSys.GetIndicator();
                        if(indicator != null)
                        {
                                indicator.Show(MenuIndicator.Types.Processing);
                        }
                }

                // 通信開始.
                {
                        NetworkManager networkMgr = App.SingletonMonoBehaviour<NetworkManager>.Instance;
                        // Requests the dice from strUserId; the exchange has the same handle
                        // lifecycle as the other calls.
                        int handle = networkMgr.Request(new NetworkRequestFriendWishDiceGet(strUserId));
                        if(handle != 0)
                        {
                                while(!networkMgr.RequestIsDone(handle))
                                {
                                        yield return null;
                                }

                                NetworkRequestFriendWishDiceGet res = (networkMgr.GetRequestObj(handle))as NetworkRequestFriendWishDiceGet;
                                // Success order: free the handle, hide the indicator, run callback
                                // with true, ButtonStatus and -1, then refresh the menu display.
                                if(res != null && res.response.result_code == 0)
                                {
                                        networkMgr.Destroy(handle);
                                        if(indicator != null)
                                        {
                                                indicator.Hide(MenuIndicator.Types.Processing);
                                        }
                                        if(callback != null)
                                        {
                                                callback(true, res.response.ButtonStatus, -1);
                                        }

                                        //ステータス情報を更新
                                        App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
                                }
                                else
                                {
                                        //エラー
                                        networkMgr.Destroy(handle);
                                        // The error branch clears the indicator before reporting
                                        // false, 0 and -1 to the caller.
                                        if(indicator != null)
                                        {
                                                indicator.Hide(MenuIndicator.Types.Processing);
                                        }
                                        if(callback != null)
                                        {
                                                callback(false, 0, -1);
                                        }
                                }
                        }
                        else
                        {
                                // With handle 0 the indicator clears, callback is not called and
                                // the display is not refreshed.
                                if(indicator != null)
                                {
                                        indicator.Hide(MenuIndicator.Types.Processing);
                                }
                        }
                }
                yield return null;
        }

        /// <summary>
        /// フレンド訪問.
        /// </summary>
        public static IEnumerator CallFriendMap(string userId)
        {
                // Stays null if no handle was issued, which ends the coroutine at the check below.
                NetworkRequestUserProfileGet.Response resData = null;

                NetworkManager networkMgr = App.SingletonMonoBehaviour<NetworkManager>.Instance;
                // Fetches userId's profile so the other user's data can be loaded before moving to
                // their map.
                int handle = networkMgr.Request(new NetworkRequestUserProfileGet(userId));
                if(handle != 0)
                {
                        while(!networkMgr.RequestIsDone(handle))
                        {
                                yield return null;
                        }

                        NetworkRequestUserProfileGet res = (networkMgr.GetRequestObj(handle))as NetworkRequestUserProfileGet;
                        // On success only the response is kept. Any failure ends the coroutine
                        // without a dialog or transition.
                        if(res != null && res.response.result_code == 0)
                        {
                                resData = res.response;
                                networkMgr.Destroy(handle);
                        }
                        else
                        {
                                resData = null;
                                networkMgr.Destroy(handle);
                                yield break;
                        }
                }

                // Catches the handle-0 case, where no response was read.
                if(resData == null)
                {
                        yield break;
                }

                // The harvest cast queue is flushed before the other user's data is loaded.
                DecoHarvestCastManager decoCast = App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance;
                decoCast.FlushQueue();

                // LoadUserData returns true when it begins loading new data; only then does the
                // coroutine wait below.
                bool requestStepAU = App.SingletonMonoBehaviour<OtherUserDataManager>.Instance.LoadUserData(resData);
                if(requestStepAU == true)
                {                       
                        //新規でユーザデータを受け取った場合のみ待機
                        while(!App.SingletonMonoBehaviour<OtherUserDataManager>.Instance.IsLoadedUserData(resData.user_info.user_id))
                        {
                                // Polls each frame until the data for this user id reports loaded;
                                // there is no timeout.
                                yield return null;
                        }
                }

                // Checked again because the wait above is skipped when LoadUserData returned
                // false. If the data is still not loaded, no transition happens.
                if(App.SingletonMonoBehaviour<OtherUserDataManager>.Instance.IsLoadedUserData(resData.user_info.user_id))
                {
                        // The fade colour is set before the scene change is requested.
                        App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().SetFadeColor(UIFade.ColorTypes.EnterGame);
                        App.SingletonMonoBehaviour<GameSceneController>.Instance.GoToOtherMap();
                        // After the transition starts, this loop yields forever, so the coroutine
                        // never completes and anything waiting on it does not resume; it stops
                        // only when Unity stops the coroutine.
                        while(true)
                        {
                                yield return null;
                        }
                }

                // Reached only when the user's data is not loaded; the coroutine ends without
                // changing scene.
                yield return null;
        }


        /// <summary>
        /// フレンドステータス.
        /// </summary>
        public enum UserStatus
        {
                /// <summary>
                /// Each member has an explicit integer from 0 to 3, so casting between these names
                /// and ints gives fixed values whatever the declaration order.
                /// </summary>
                NonFrined = 0,      //未フレンド
                Frined = 1,         //フレンド
                Approve = 2,        //承認待ち
                Request = 3,        //申請中
        };
}
