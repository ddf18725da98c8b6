/*
 * Sends one recycle trade by id. On success it copies the new gem and coin balances into the
 * profile and keeps only the result code. The constructor fills SendData, and Request connects an
 * NWRecycleTrade from NetWorkHelper. ErrorPerther records the status, and Destroy releases the NW
 * class.
 */
using UnityEngine;

public class NetworkRequestRecycleTrade : NetworkRequestBase
{
    public class Response : NetworkRequestBase.Response {
        
        public Response()
        {
            return;
        }

        /// <summary>
        /// Copy only carries result_code, since this Response has no other fields.
        /// </summary>
        public Response Copy()
        {
            Response copy = new Response ();
            copy.result_code = result_code;
            return copy;
        }

    }


    private NWRecycleTrade.SendData m_Param;
    private Response m_ResponseData;
    
    /// <summary>
    /// id is sent unchanged; nothing here checks its range.
    /// </summary>
    public NetworkRequestRecycleTrade(int id)
    {
        NetworkRequestBase.Debug.Log("call:RecycleTrade.Constructor");
        
        m_Param = new NWRecycleTrade.SendData(id);
        
        m_Suicide = true;
    }
    
    public override void Request()
    {
        NetworkRequestBase.Debug.Log("call:RecycleTrade.Request");

        NWRecycleTrade nw = NetWorkHelper.Instance.GetNWClass<NWRecycleTrade>();
        if (nw != null) {

            nw.Connect (m_Param, m_OnNetworkSuccess, m_OnNetworkFail);     
        }
        
        // Assigned even when null, so Destroy can skip DelNWClass.
        m_NWObj = nw;
        return;
    }
    
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        NetworkRequestBase.Debug.Log("call:RecycleTrade.Perther");
        NWRecycleTrade tmpObj = (NWRecycleTrade)networkBase;
        m_ResponseData = new Response ();
        // The code comes from response_code rather than the status argument.
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmpObj.response_code);

        // Balances are updated only when a UserDataManager instance exists, read from
        // tmpObj.response.User_info.
        if (App.SingletonMonoBehaviour<UserDataManager>.Instance != null)
        {
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem = tmpObj.response.User_info.kitty_gems_num;
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin = tmpObj.response.User_info.kitty_coins_num;
        }

        return;
    }
    
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase){
        NetworkRequestBase.Debug.Log("call:RecycleTrade.ErrorPerther");
        m_ResponseData = new Response ();
        // On error the profile balances are not changed.
        m_ResponseData.result_code = status;
        return;
    }

    public override void Destroy()
    {
        NetworkRequestBase.Debug.Log("call:RecycleTrade.Destroy");
        
        if (m_NWObj == null) {
            return;
        }
        
        NetWorkHelper.Instance.DelNWClass<NWRecycleTrade>();
        return;
    }
    
    public Response response 
    {
        get { return m_ResponseData;}
    }

}
