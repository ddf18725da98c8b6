/*
 * Sends a wish acceptance for one user ID and copies the button status and two reward lists from
 * the reply into a Response. Request registers the friend fail callback and then connects the
 * NWFriendWishAccept instance from NetWorkHelper. Perther or ErrorPerther then builds
 * m_ResponseData, which is read through the response property.
 */
using UnityEngine;
using LitJson;

public class NetworkRequestFriendWishAccept : NetworkRequestBase
{
    public NetworkRequestFriendWishAccept(string strUserID) {
        Debug.Log("call:FriendWishAccept.Constructor");
        m_Param = new NWFriendWishAccept.SendData(strUserID);
        m_Suicide = true;
    }

    public override void Request() {
        SetFailCallback(FriendAPI.FriendApiFailCallback);

        Debug.Log("call:FriendWishAccept.Request");
        NWFriendWishAccept nw = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFriendWishAccept>();
        if (nw != null) {
            nw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        m_NWObj = nw;
    }

    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
        Debug.Log("call:FriendWishAccept.Perther");
        NWFriendWishAccept nw = networkBase as NWFriendWishAccept;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nw.response_code;
        m_ResponseData.ButtonStatus = nw.button_status;
        // Each reward entry is copied field by field into a new RewardInfo, so Reward holds its
        // own entries whose category, item_id and count match nw.reward. An empty reply array
        // gives an empty Reward.
        m_ResponseData.Reward = new NWFriendWishAccept.RewardInfo[nw.reward.Length];
        for (int i = 0; i < nw.reward.Length; i++) {
            m_ResponseData.Reward[i] = new NWFriendWishAccept.RewardInfo();
            m_ResponseData.Reward[i].category = nw.reward[i].category;
            m_ResponseData.Reward[i].item_id = nw.reward[i].item_id;
            m_ResponseData.Reward[i].count = nw.reward[i].count;
        }
        // Present is built the same way from nw.present, keeping its order and length.
        m_ResponseData.Present = new NWFriendWishAccept.RewardInfo[nw.present.Length];
        for (int i = 0; i < nw.present.Length; i++) {
            m_ResponseData.Present[i] = new NWFriendWishAccept.RewardInfo();
            m_ResponseData.Present[i].category = nw.present[i].category;
            m_ResponseData.Present[i].item_id = nw.present[i].item_id;
            m_ResponseData.Present[i].count = nw.present[i].count;
        }
    }

    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
        Debug.Log("call:FriendWishAccept.ErrorPerther");
        // An error response carries only result_code: ButtonStatus stays 0 and both lists stay
        // null.
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    public override void Destroy() {
        Debug.Log("call:FriendWishAccept.Destroy");
        // Skips DelNWClass when Request did not store an instance.
        if (m_NWObj == null) return;
        App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendWishAccept>();
    }

    public Response response { get { return m_ResponseData; } }

    public class Response : NetworkRequestBase.Response
    {
        public int ButtonStatus;
        public NWFriendWishAccept.RewardInfo[] Reward;
        public NWFriendWishAccept.RewardInfo[] Present;
    }

    private NWFriendWishAccept.SendData m_Param;
    private NetworkRequestFriendWishAccept.Response m_ResponseData;
}
