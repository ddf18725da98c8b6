/*
 * Asks the server for review information and keeps the returned review_info array. The constructor
 * builds an empty SendData, and Request connects an NWReviewCheck from NetWorkHelper. Perther or
 * ErrorPerther fills m_ResponseData, and Destroy releases the NW class when one was obtained.
 */
using UnityEngine;

public class NetworkRequestReviewCheck : NetworkRequestBase
{
    public class Response : NetworkRequestBase.Response {
        public NWReviewCheck.ReviewInfo[] review_info;
    };
    
    private NWReviewCheck.SendData m_Param;
    private Response m_ResponseData;
    
    public NetworkRequestReviewCheck()
    {
        
        NetworkRequestBase.Debug.Log("call:ReviewCheck.Constructor");
        
        m_Param = new  NWReviewCheck.SendData();
        
        // m_Suicide is false for this request, as it is for the shop lineup request.
        m_Suicide = false;

    }
    
    public override void Request()
    {
        NetworkRequestBase.Debug.Log("call:ReviewCheck.Request");
        
        NWReviewCheck nw = NetWorkHelper.Instance.GetNWClass<NWReviewCheck>();
        if (nw != null) {

            nw.Connect (m_Param, m_OnNetworkSuccess, m_OnNetworkFail);     
        }
        
        // Stored even when null; Destroy tests it before calling DelNWClass.
        m_NWObj = nw;
        return;
    }
    
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        NetworkRequestBase.Debug.Log("call:ReviewCheck.Perther");
        // 成功した場合にのみ呼ばれる
        NWReviewCheck tmpObj = (NWReviewCheck)networkBase;
        m_ResponseData = new Response ();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmpObj.response_code);
        // The array is shared with the NW object, not copied.
        m_ResponseData.review_info = tmpObj.review_info;
        return;
    }
    
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase){
        NetworkRequestBase.Debug.Log("call:ReviewCheck.ErrorPerther");
        m_ResponseData = new Response ();
        // Here the result code is the status argument and review_info stays null.
        m_ResponseData.result_code = status;
        return;
    }

    public override void Destroy()
    {
        NetworkRequestBase.Debug.Log("call:ReviewCheck.Destroy");
        
        if (m_NWObj == null) {
            return;
        }
        
        NetWorkHelper.Instance.DelNWClass<NWReviewCheck>();
        return;
    }
    
    /// <summary>
    /// Null until Perther or ErrorPerther has run.
    /// </summary>
    public Response response 
    {
        get { return m_ResponseData;}
    }
}
