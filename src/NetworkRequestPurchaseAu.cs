/*
 * Posts a purchase receipt with currency and price to the NWPurchaseAu endpoint and writes the
 * returned user state into the shared UserProfileData. The receipt is UTF-8 encoded and then
 * Base64 encoded in the constructor. Request connects the NW object from NetWorkHelper. On success
 * Perther updates the profile, on error ErrorPerther records only the status, and Destroy releases
 * the NW class.
 */
using UnityEngine;
using System;

public class NetworkRequestPurchaseAu : NetworkRequestBase
{
    /// <summary>
    /// Response adds no fields, so callers read only result_code while the user state goes straight
    /// into the profile.
    /// </summary>
    public class Response : NetworkRequestBase.Response {
    };
    
    private NWPurchaseAu.SendData m_Param;
    private Response m_ResponseData;
    
    public NetworkRequestPurchaseAu(string receipt, string currency, string price)
    {
        NetworkRequestBase.Debug.Log("call:PurchaseAu.Constructor:");
        
        // A null receipt throws ArgumentNullException here; "ab" would be sent as "YWI=".
        byte[] bytes  = System.Text.Encoding.UTF8.GetBytes(receipt);
        string strReceipt = System.Convert.ToBase64String(bytes);

        m_Param = new NWPurchaseAu.SendData(strReceipt, currency, price);
        m_Suicide = false;
        // Retry count is 1 here, where NetworkRequestPurchase uses -1.
        m_RetryCount = 1;
    }
    
    public override void Request()
    {
        NetworkRequestBase.Debug.Log("call:PurchaseAu.Request");
        
        NWPurchaseAu nw = (NWPurchaseAu)NetWorkHelper.Instance.GetNWClass<NWPurchaseAu>();
        if (nw != null)
        {
            nw.Connect (m_Param, m_OnNetworkSuccess, m_OnNetworkFail);     
        }
        
        m_NWObj = (NetWorkBase)nw;
        return;
    }

    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        NetworkRequestBase.Debug.Log("call:PurchaseAu.Perther");
        NWPurchaseAu tmpObj = (NWPurchaseAu)networkBase;
        m_ResponseData = new Response ();
        // The response keeps no user_info, so the profile below is the only place the returned
        // values land.
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmpObj.response_code);

        UserProfileData UM = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
        UM.m_UserLevel = tmpObj.user_info.user_level;
        UM.m_NowExp = tmpObj.user_info.exp_point;
        // Only the first slot of m_HappyPoint changes.
        UM.m_HappyPoint[0] = tmpObj.user_info.happy_point;
        UM.m_MaxMove = tmpObj.user_info.movable_count_max;
        UM.InitialMoveNum(tmpObj.user_info.movable_count_remain);
        UM.m_Coin = tmpObj.user_info.kitty_coins_num;
        UM.m_Apple = tmpObj.user_info.apples_num;
        UM.m_Gem = tmpObj.user_info.kitty_gems_num;
        // Positive coordi numbers drop by one and the rest pass through: 2 gives 1, 0 gives 0.
        UM.m_SelectedWear = tmpObj.user_info.current_coordi_no - (tmpObj.user_info.current_coordi_no > 0 ? 1 : 0);
        UM.m_PlayWorld = tmpObj.user_info.current_world_no;
        return;
    }
    
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase){

        NetworkRequestBase.Debug.Log("call:PurchaseAu.ErrorPerther");
        m_ResponseData = new Response ();
        // On error the profile is left untouched.
        m_ResponseData.result_code = status;
        return;

    }
    
    public override void Destroy()
    {

        NetworkRequestBase.Debug.Log("call:PurchaseAu.Destroy");
        
        if (m_NWObj == null) {
            return;
        }
        
        NetWorkHelper.Instance.DelNWClass<NWPurchaseAu>();
        return;
    }
    
    public Response response 
    {
        get { return m_ResponseData;}
    }
}
