/*
 * Sends a set of present ids to the server to receive them and keeps the returned present list. It
 * follows the same cycle as the other request classes. The constructor builds
 * NWPresentReceive.SendData, Request connects through NetWorkHelper, Perther or ErrorPerther fills
 * the response, and Destroy releases the NW class.
 */
using UnityEngine;

public class NetworkRequestPresentReceive : NetworkRequestBase
{
    public class Response : NetworkRequestBase.Response {
        public string auth_code;
        public NWPresentReceive.PresentInfo[] present_list;

    };
    
    private NWPresentReceive.SendData m_Param;
    private Response m_ResponseData;
    
    /// <summary>
    /// ids goes straight into SendData; nothing here checks it for null or empty.
    /// </summary>
    public NetworkRequestPresentReceive(int[] ids)
    {
        NetworkRequestBase.Debug.Log("call:PresentReceive.Constructor");
        
        m_Param = new NWPresentReceive.SendData(ids);
        
        m_Suicide = true;
        
        return;
    }
    
    public override void Request()
    {
        NetworkRequestBase.Debug.Log("call:PresentReceive.Request");
        
        NWPresentReceive nw = NetWorkHelper.Instance.GetNWClass<NWPresentReceive>();
        if (nw != null) {
            
            nw.Connect (m_Param, m_OnNetworkSuccess, m_OnNetworkFail);     
        }
        
        // Stored even when null, so Destroy can tell that no NW object was obtained.
        m_NWObj = nw;
        return;
        
    }
    
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        NetworkRequestBase.Debug.Log("call:PresentReceive.Perther");
        NWPresentReceive tmpObj = (NWPresentReceive)networkBase;
        m_ResponseData = new Response ();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmpObj.response_code);
        // The NW object's array is taken as is, with no copy made.
        m_ResponseData.present_list = tmpObj.present_list;
        return;
    }
    
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase){
        NetworkRequestBase.Debug.Log("call:PresentReceive.ErrorPerther");
        m_ResponseData = new Response ();
        // Here the result code is the status argument, and present_list stays null.
        m_ResponseData.result_code = status;
        return;
    }
    public override void Destroy()
    {
        NetworkRequestBase.Debug.Log("call:PresentReceive.Destroy");

        if (m_NWObj == null) {
            return;
        }
        
        NetWorkHelper.Instance.DelNWClass<NWPresentReceive>();
        return;
    }
    
    /// <summary>
    /// Null before any handler has run; after an error only result_code carries a value.
    /// </summary>
    public Response response 
    {
        get { return m_ResponseData;}
    }
}
