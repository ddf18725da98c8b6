/*
 * Sends a world number to the server and returns the user_info it answers with. The constructor
 * turns the number into SendData. Request connects an NWProfChange from NetWorkHelper. Perther or
 * ErrorPerther builds the Response, and Destroy releases the NW class when one was obtained.
 */
using UnityEngine;

public class NetworkRequestProfChange : NetworkRequestBase
{
    public class Response : NetworkRequestBase.Response {
        public NWProfChange.UserInfo user_info;
    };
    
    private NWProfChange.SendData m_Param;
    private Response m_ResponseData;
    
    /// <summary>
    /// world_no defaults to 1 and is sent as its decimal string, so 12 becomes "12".
    /// </summary>
    public NetworkRequestProfChange(int world_no = 1)
    {
        NetworkRequestBase.Debug.Log("call:ProfChange.Constructor");
        
        m_Param = new NWProfChange.SendData(world_no.ToString());
        m_Suicide = true;
    }
    
    public override void Request()
    {        
        NetworkRequestBase.Debug.Log("call:ProfChange.Request");
        
        NWProfChange nw = NetWorkHelper.Instance.GetNWClass<NWProfChange>();
        if (nw != null)
        {
            nw.Connect (m_Param, m_OnNetworkSuccess, m_OnNetworkFail);     
        }
        
        // Kept even when null; Destroy uses it to decide whether DelNWClass is needed.
        m_NWObj = nw;
        return;
    }

    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        NetworkRequestBase.Debug.Log("call:ProfChange.Perther");
        NWProfChange tmpObj = (NWProfChange)networkBase;
        m_ResponseData = new Response ();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmpObj.response_code);
        // user_info is passed through by reference, and unlike the purchase requests nothing is
        // written into UserDataManager here.
        m_ResponseData.user_info = tmpObj.user_info;
        return;
    }
    
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase){
        NetworkRequestBase.Debug.Log("call:ProfChange.ErrorPerther");
        m_ResponseData = new Response ();
        // On error the result code is the status argument and user_info stays null.
        m_ResponseData.result_code = status;
        return;
    }
    
    public override void Destroy()
    {

        NetworkRequestBase.Debug.Log("call:ProfChange.Destroy");
        
        if (m_NWObj == null) {
            return;
        }
        
        // Only reached when Request obtained an NW object.
        NetWorkHelper.Instance.DelNWClass<NWProfChange>();
        return;
    }
    
    public Response response 
    {
        get { return m_ResponseData;}
    }
}
