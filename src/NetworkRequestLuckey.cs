/*
 * Sends a world id and a map id to the server and returns the reply's hit_key and card list
 * through Response. Request connects an NWLuckey from NetWorkHelper. Perther copies the two fields
 * on success, ErrorPerther records only the status and leaves card_info null, and Destroy releases
 * the network object.
 */
using UnityEngine;

public class NetworkRequestLuckey : NetworkRequestBase
{
    private NWLuckey.SendData m_Param = null;
    private Response m_ResponseData = null;

    public class Response : NetworkRequestBase.Response
    {
        public int hit_key;
        public NWLuckey.CardInfo[] card_info;
    }

    public Response response
    {
        get { return m_ResponseData; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NetworkRequestLuckey"/> class.
    /// </summary>
    public NetworkRequestLuckey(int worldId, int mapId)
    {
        Debug.Log("call:Luckey.Constructor");
        m_Param = new NWLuckey.SendData(worldId,mapId);
        // Set false here, unlike the login and mission requests in this document, which set it
        // true.
        m_Suicide = false;
    }

    public override void Request()
    {
        Debug.Log("call:Luckey.Request");
        NWLuckey rw = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWLuckey>();
        if (rw != null)
        {
            rw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        m_NWObj = rw;
    }

    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:Luckey.Perther");
        NWLuckey nwClass = networkBase as NWLuckey;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;
        m_ResponseData.hit_key = nwClass.hit_key;
        // Arrays are reference types, so this stores the same array object that nwClass holds, not
        // a copy.
        m_ResponseData.card_info = nwClass.card_info;
    }

    public override void ErrorPerther (NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log ("call:Luckey.ErrorPerther");
        m_ResponseData = new Response ();
        m_ResponseData.result_code = status;
    }

    public override void Destroy()
    {
        Debug.Log ("call:Luckey.Destroy");
        // There is nothing to release when Request got no NWLuckey.
        if (m_NWObj == null) {
            return;
        }
        App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWLuckey> ();
    }
}
