/*
 * Requests the wish dice data for one user ID and stores the reply's button status and user info
 * in a Response. It also pushes the user's move limits into the shared profile. Request registers
 * the friend fail callback before connecting the NWFriendWishDiceGet instance. Destroy releases
 * that instance only if one was stored.
 */
using UnityEngine;
using LitJson;

public class NetworkRequestFriendWishDiceGet : NetworkRequestBase
{
    public NetworkRequestFriendWishDiceGet(string strUserID) {
        Debug.Log("call:FriendWishDiceGet.Constructor");
        m_Param = new NWFriendWishDiceGet.SendData(strUserID);
        m_Suicide = true;
    }

    public override void Request() {
        SetFailCallback(FriendAPI.FriendApiFailCallback);

        Debug.Log("call:FriendWishDiceGet.Request");
        NWFriendWishDiceGet nw = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFriendWishDiceGet>();
        if (nw != null) {
            nw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        m_NWObj = nw;
    }

    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
        Debug.Log("call:FriendWishDiceGet.Perther");
        NWFriendWishDiceGet nw = networkBase as NWFriendWishDiceGet;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nw.response_code;
        m_ResponseData.ButtonStatus = nw.button_status;
        m_ResponseData.User_info = nw.user_info;
        // The move maximum is written into the profile before InitialMoveNum receives the
        // remaining count. The profile is therefore updated on every successful reply, not only
        // when a caller reads response.
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxMove = nw.user_info.movable_count_max;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.InitialMoveNum(nw.user_info.movable_count_remain);
    }

    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
        Debug.Log("call:FriendWishDiceGet.ErrorPerther");
        m_ResponseData = new Response();
        // On error the profile is left unchanged and only result_code is set.
        m_ResponseData.result_code = status;
    }

    public override void Destroy() {
        Debug.Log("call:FriendWishDiceGet.Destroy");
        if (m_NWObj == null) return;
        App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendWishDiceGet>();
    }

    public Response response { get { return m_ResponseData; } }

    public class Response : NetworkRequestBase.Response
    {
        public int RestSend;
        public int ButtonStatus;
        public NWFriendWishDiceGet.UserInfo User_info;
    }

    private NWFriendWishDiceGet.SendData m_Param;
    private NetworkRequestFriendWishDiceGet.Response m_ResponseData;
}
