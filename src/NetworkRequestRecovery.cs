/*
 * Asks the server for a recovery and takes back the returned user_info. The constructor builds an
 * empty SendData, and Request connects an NWRecovery through NetWorkHelper. Perther stores the
 * user_info and resets the profile's move count from it. ErrorPerther keeps only the status, and
 * Destroy releases the NW class.
 */
using UnityEngine;

public class NetworkRequestRecovery : NetworkRequestBase
{
    public class Response : NetworkRequestBase.Response {
        public NWRecovery.UserInfo user_info;
    };
    
    private NWRecovery.SendData m_Param;
    private Response m_ResponseData;
    
    public NetworkRequestRecovery()
    {
        NetworkRequestBase.Debug.Log("call:Recovery.Constructor");
        
        // No parameters are sent beyond what SendData builds itself.
        m_Param = new NWRecovery.SendData();

        m_Suicide = true;
    }
    
    public override void Request()
    {
        NetworkRequestBase.Debug.Log("call:Recovery.Request");
        
        NWRecovery nw = NetWorkHelper.Instance.GetNWClass<NWRecovery>();
        if (nw != null) {

            nw.Connect (m_Param, m_OnNetworkSuccess, m_OnNetworkFail);     
        }
        
        // Kept even when null, which Destroy uses to skip DelNWClass.
        m_NWObj = nw;
        return;
        
    }
    
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        NetworkRequestBase.Debug.Log("call:Recovery.Perther");
        NWRecovery tmpObj = (NWRecovery)networkBase;
        m_ResponseData = new Response ();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmpObj.response_code);
        m_ResponseData.user_info = tmpObj.user_info;
        // Only the remaining move count is pushed into the profile, through InitialMoveNum; the
        // other user_info fields reach callers only via the response.
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.InitialMoveNum(tmpObj.user_info.movable_count_remain);
        return;
    }
    
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase){
        NetworkRequestBase.Debug.Log("call:Recovery.ErrorPerther");
        m_ResponseData = new Response ();
        // On error user_info stays null and the profile is not touched.
        m_ResponseData.result_code = status;
        return;
    }

    public override void Destroy()
    {
        NetworkRequestBase.Debug.Log("call:Recovery.Destroy");
        
        if (m_NWObj == null) {
            return;
        }
        
        // Only reached when Request obtained an NW object.
        NetWorkHelper.Instance.DelNWClass<NWRecovery>();
        return;
    }
    
    public Response response 
    {
        get { return m_ResponseData;}
    }
}
