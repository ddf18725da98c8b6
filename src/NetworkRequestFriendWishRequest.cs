/*
 * Sends a wish request for one user ID and reports back the button status and the remaining send
 * count. The constructor builds the send data, and Request registers the friend fail callback and
 * connects the NWFriendWishRequest instance from NetWorkHelper. Perther copies the two values into
 * a new Response, while ErrorPerther keeps only the status.
 */
using UnityEngine;
using LitJson;

public class NetworkRequestFriendWishRequest : NetworkRequestBase
{
    public NetworkRequestFriendWishRequest(string strUserID) {
        Debug.Log("call:FriendWishRequest.Constructor");
        m_Param = new NWFriendWishRequest.SendData(strUserID);
        m_Suicide = true;
    }

    public override void Request() {
        SetFailCallback(FriendAPI.FriendApiFailCallback);

        Debug.Log("call:FriendWishRequest.Request");
        NWFriendWishRequest nw = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFriendWishRequest>();
        if (nw != null) {
            nw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        m_NWObj = nw;
    }

    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
        Debug.Log("call:FriendWishRequest.Perther");
        NWFriendWishRequest nw = networkBase as NWFriendWishRequest;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nw.response_code;
        m_ResponseData.ButtonStatus = nw.button_status;
        // rest_send is copied as it is, with no clamping or adjustment.
        m_ResponseData.RestSend = nw.rest_send;
    }

    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
        Debug.Log("call:FriendWishRequest.ErrorPerther");
        m_ResponseData = new Response();
        // ButtonStatus and RestSend stay 0 in an error response.
        m_ResponseData.result_code = status;
    }

    public override void Destroy() {
        Debug.Log("call:FriendWishRequest.Destroy");
        // DelNWClass runs only if Request stored a non-null instance.
        if (m_NWObj == null) return;
        App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendWishRequest>();
    }

    public Response response { get { return m_ResponseData; } }

    public class Response : NetworkRequestBase.Response
    {
        public int ButtonStatus;
        public int RestSend;
    }

    private NWFriendWishRequest.SendData m_Param;
    private NetworkRequestFriendWishRequest.Response m_ResponseData;
}
