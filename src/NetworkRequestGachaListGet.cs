/*
 * Fetches the list of gachas and the user info that comes with it, and stores both in a Response.
 * The constructor takes no arguments, sends an empty SendData and sets m_Suicide to false. Request
 * connects the NWGachaListGet instance from NetWorkHelper. Perther copies the reply into
 * m_ResponseData, ErrorPerther keeps only the status, and Destroy releases the instance if Request
 * stored one.
 */
using UnityEngine;
using LitJson;

public class NetworkRequestGachaListGet : NetworkRequestBase
{
    public NetworkRequestGachaListGet() {
        Debug.Log("call:GachaListGet.Constructor");
        m_Param = new NWGachaListGet.SendData();
        m_Suicide = false;
    }

    public override void Request() {
        Debug.Log("call:GachaListGet.Request");
        NWGachaListGet nw = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWGachaListGet>();
        if (nw != null) {
            nw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        m_NWObj = nw;
    }

    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
        Debug.Log("call:GachaListGet.Perther");
        NWGachaListGet nw = networkBase as NWGachaListGet;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nw.response_code;
        // gachaList gets a new array of the reply's length, and each slot ends up holding the
        // reply's entry at the same index, so the order is kept.
        m_ResponseData.gachaList = new NWGachaListGet.GachaInfo[nw.gachaList.Length];
        for (int i = 0; i < nw.gachaList.Length; i++)
        {
            m_ResponseData.gachaList[i] = new NWGachaListGet.GachaInfo();
            m_ResponseData.gachaList[i] = nw.gachaList[i];
        }

        // user_info is taken straight from the reply.
        m_ResponseData.userInfo = nw.user_info;
    }

    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
        Debug.Log("call:GachaListGet.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    public override void Destroy() {
        Debug.Log("call:GachaListGet.Destroy");
        if (m_NWObj == null) return;
        App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGachaListGet>();
    }

    public Response response { get { return m_ResponseData; } }

    public class Response : NetworkRequestBase.Response
    {
        public NWGachaListGet.BannerInfo[] bannerList;
        public NWGachaListGet.GachaInfo[] gachaList;
        public NWGachaListGet.UserInfo userInfo;
    }

    private NWGachaListGet.SendData m_Param;
    private NetworkRequestGachaListGet.Response m_ResponseData;
}
