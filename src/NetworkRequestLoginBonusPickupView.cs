/*
 * Sends the two bonus id arrays to the server and reports only the result code. Request connects
 * an NWLoginBonusPickupView from NetWorkHelper with the base callbacks. Perther and ErrorPerther
 * each build a Response carrying only a status, and Destroy releases the network object if Request
 * obtained one.
 */
using UnityEngine;

public class NetworkRequestLoginBonusPickupView : NetworkRequestBase
{
    private NWLoginBonusPickupView.SendData m_Param = null;
    private Response m_ResponseData = null;

    public class Response : NetworkRequestBase.Response
    {
    }

    public Response response
    {
        get { return m_ResponseData; }
    }

    public NetworkRequestLoginBonusPickupView(int[] loginBonusIds, int[] notViewEver)
    {
        Debug.Log("call:LoginBonusPickupView.Constructor");
        // Both arrays go to SendData as given; this class does not check their lengths or
        // contents.
        m_Param = new NWLoginBonusPickupView.SendData(loginBonusIds, notViewEver);
        m_Suicide = true;
    }

    public override void Request()
    {
        Debug.Log("call:LoginBonusPickupView.Request");
        NWLoginBonusPickupView rw = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWLoginBonusPickupView>();
        if (rw != null)
        {
            rw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        m_NWObj = rw;
    }

    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:LoginBonusPickupView.Perther");
        NWLoginBonusPickupView nwClass = networkBase as NWLoginBonusPickupView;
        m_ResponseData = new Response();
        // The success path takes the code from the server reply, while ErrorPerther uses the
        // status passed in.
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;
    }

    public override void ErrorPerther (NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log ("call:LoginBonusPickupView.ErrorPerther");
        m_ResponseData = new Response ();
        m_ResponseData.result_code = status;
    }

    public override void Destroy()
    {
        Debug.Log ("call:LoginBonusPickupView.Destroy");
        if (m_NWObj == null) {
            return;
        }
        App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWLoginBonusPickupView> ();
    }
}
