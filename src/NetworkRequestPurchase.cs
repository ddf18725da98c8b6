/*
 * Posts a store purchase receipt with its currency and price, and on success copies the returned
 * user state into the shared UserProfileData. The receipt is UTF-8 encoded and then Base64 encoded
 * before SendData is built. Request connects an NWPurchase through NetWorkHelper. Perther fills
 * the Response and also overwrites level, experience, moves, currencies, wear and world in the
 * profile, so it must run before anything reads those values.
 */
using UnityEngine;
using System;

public class NetworkRequestPurchase : NetworkRequestBase
{
    public class Response : NetworkRequestBase.Response {
        public NWPurchase.UserInfo user_info;
    };
    
    private NWPurchase.SendData m_Param;
    private Response m_ResponseData;
    
    public NetworkRequestPurchase(string receipt, string currency, string price)
    {
        NetworkRequestBase.Debug.Log("call:Purchase.Constructor:");
        
        // A null receipt makes GetBytes throw ArgumentNullException before any request exists; for
        // example "ab" becomes bytes 0x61 0x62 and then "YWI=".
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(receipt);
        string strReceipt = System.Convert.ToBase64String(bytes);

        m_Param = new NWPurchase.SendData(strReceipt, currency, price);
        // m_Suicide is false here, unlike most of the other request classes.
        m_Suicide = false;
        m_RetryCount = -1;  // 無期限リトライ
    }
    
    public override void Request()
    {
        NetworkRequestBase.Debug.Log("call:Purchase.Request");
        
        NWPurchase nw = (NWPurchase)NetWorkHelper.Instance.GetNWClass<NWPurchase>();
        if (nw != null)
        {
            nw.Connect (m_Param, m_OnNetworkSuccess, m_OnNetworkFail);     
        }
        
        m_NWObj = (NetWorkBase)nw;
        return;
    }

    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        NetworkRequestBase.Debug.Log("call:Purchase.Perther");
        NWPurchase tmpObj = (NWPurchase)networkBase;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmpObj.response_code);
        m_ResponseData.user_info = (NWPurchase.UserInfo)tmpObj.user_info;

        // Profile fields are overwritten in place, so any holder of this UserProfileData sees the
        // server's values at once; a null Instance or user_info would throw here.
        UserProfileData UM = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
        UM.m_UserLevel = tmpObj.user_info.user_level;
        UM.m_NowExp = tmpObj.user_info.exp_point;
        // Only the first slot of m_HappyPoint is updated.
        UM.m_HappyPoint[0] = tmpObj.user_info.happy_point;
        UM.m_MaxMove = tmpObj.user_info.movable_count_max;
        // Remaining moves go through InitialMoveNum rather than a field write, after m_MaxMove is
        // already set.
        UM.InitialMoveNum(tmpObj.user_info.movable_count_remain);
        UM.m_Coin = tmpObj.user_info.kitty_coins_num;
        UM.m_Apple = tmpObj.user_info.apples_num;
        UM.m_Gem = tmpObj.user_info.kitty_gems_num;
        // The coordi number is lowered by one when positive, and zero or negatives pass through: 3
        // gives 2, 1 gives 0, 0 gives 0.
        UM.m_SelectedWear = tmpObj.user_info.current_coordi_no - (tmpObj.user_info.current_coordi_no > 0 ? 1 : 0);
        UM.m_PlayWorld = tmpObj.user_info.current_world_no;

        return;
    }
    
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase){

        NetworkRequestBase.Debug.Log("call:Login.ErrorPerther");
        m_ResponseData = new Response ();
        // On error only result_code is set, and the profile keeps its previous values.
        m_ResponseData.result_code = status;
        return;

    }
    
    public override void Destroy()
    {

        NetworkRequestBase.Debug.Log("call:Login.Destroy");
        
        if (m_NWObj == null) {
            return;
        }
        
        NetWorkHelper.Instance.DelNWClass<NWPurchase>();
        return;
    }
    
    public Response response 
    {
        get { return m_ResponseData;}
    }
}
