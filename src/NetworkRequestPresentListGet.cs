/*
 * Fetches one page of the present list from the server and keeps the result as a Response. The
 * constructor packs the page number into SendData. Request obtains an NWPresentListGet from
 * NetWorkHelper and connects it with the base callbacks. Perther or ErrorPerther then fills
 * m_ResponseData, and Destroy hands the NW class back through DelNWClass.
 */
using UnityEngine;

public class NetworkRequestPresentListGet : NetworkRequestBase
{
    public class Response : NetworkRequestBase.Response {
        public string auth_code;
        public NWPresentListGet.PresentInfo[] present_list;
        public int nowPageNum;
        public int totalPageNum;
    };
    
    private NWPresentListGet.SendData m_Param;
    private Response m_ResponseData;
    
    /// <summary>
    /// pageNum defaults to 0 when omitted and is passed to SendData as given.
    /// </summary>
    public NetworkRequestPresentListGet(int pageNum = 0)
    {

        NetworkRequestBase.Debug.Log("call:PresentListGet.Constructor");
        
        m_Param = new  NWPresentListGet.SendData(pageNum);
        
        m_Suicide = true;
        
        return;
    }

    public override void Request()
    {
        NetworkRequestBase.Debug.Log("call:PresentListGet.Request");

        // m_NWObj is assigned even when GetNWClass returns null; Destroy checks that null to skip
        // DelNWClass.
        NWPresentListGet nw = NetWorkHelper.Instance.GetNWClass<NWPresentListGet>();
        if (nw != null) {

            nw.Connect (m_Param, m_OnNetworkSuccess, m_OnNetworkFail);     
        }

        m_NWObj = nw;
        return;

    }
    
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        NetworkRequestBase.Debug.Log("call:PresentListGet.Perther");
        // 成功した場合にのみ呼ばれる
        NWPresentListGet tmpObj = (NWPresentListGet)networkBase;
        m_ResponseData = new Response ();
        // The result code comes from the NW object's response_code, not from the status argument.
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmpObj.response_code);
        // Arrays are reference types, so the response and the NW object hold the same present_list
        // array.
        m_ResponseData.present_list = tmpObj.present_list;
        // The page counters are only renamed: page 2 of 5 gives nowPageNum 2 and totalPageNum 5.
        m_ResponseData.nowPageNum = tmpObj.now_page;
        m_ResponseData.totalPageNum = tmpObj.all_page;
        return;
    }
    
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        NetworkRequestBase.Debug.Log("call:PresentListGet.ErrorPerther");
        // This handler reads response_code from the cast NW object rather than using status. A
        // networkBase of another type throws InvalidCastException. Only result_code is set, so
        // present_list stays null and both page numbers stay 0.
        NWPresentListGet tmpObj = (NWPresentListGet)networkBase;

        m_ResponseData = new Response ();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmpObj.response_code);
        return;
    }

    public override void Destroy()
    {
        NetworkRequestBase.Debug.Log("call:PresentListGet.Destroy");

        if (m_NWObj == null) {
            return;
        }
        
        NetWorkHelper.Instance.DelNWClass<NWPresentListGet>();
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
