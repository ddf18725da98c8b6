/*
 * Wraps TalkingData game analytics in a singleton MonoBehaviour. Each public method passes its
 * arguments straight to a static call on TDGAAccount, TDGAVirtualCurrency, TDGAItem, TDGAMission
 * or TalkingDataGA. OnInit starts the session with a channel id and OnDestroy ends it. The only
 * state that matters is account, which OnCreateUser or OnLogin creates and OnLevelUp and GetInfo
 * use.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalkingDataManager : App.SingletonMonoBehaviour<TalkingDataManager>
{
    const int left = 90;
    const int height = 50;
    const int top = 60;
    const int step = 60;     // step是间距
    /// <summary>
    /// Null until OnCreateUser or OnLogin; OnLevelUp silently skips while it is null.
    /// </summary>
    TDGAAccount account;
    private int index = 1;
    private int level = 1;
    private string gameserver = string.Empty;
    private int width;

    public void OnCreateUser(string accountId, string accountName)
    {
        // Always replaces any existing account and marks the new one as registered.
        account = TDGAAccount.SetAccount(accountId);
        account.SetAccountName(accountName);
        account.SetAccountType(AccountType.REGISTERED);
    }

    public void OnLevelUp(int  level)
    {
        if (account != null)
        {
            account.SetLevel(level);
        }		
    }
	
    public void OnLogin(string accountId,int level,string connetIP)
    {
        // An existing account is kept, and accountId is ignored in that case.
        if (account == null)
        {
            account = TDGAAccount.SetAccount(accountId);
        }
        GetInfo(level,connetIP);
    }

    private void GetInfo(int level,string connetIP)
    {
        account.SetLevel(level);
        // The connection address is recorded as the account's game server.
        account.SetGameServer(connetIP);
    }

    // 充值请求
    public void OnCharge(string orderId, string iapId,double currencyAmount, string CurrencyType, double virtualCurrencyAmount, string paymentType)
    {
        // A later OnChargeSuccess with the same orderId completes this request.
        TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, currencyAmount, CurrencyType, virtualCurrencyAmount, paymentType);        
    }

    // 充值成功
    public void OnChargeSuccess(string orderId)
    {                
        TDGAVirtualCurrency.OnChargeSuccess(orderId);
    }

    // 用于表示游戏产生消耗时，记录所获虚拟币的数量。虚拟币可以用虚拟币单位（如游戏币等）也可以是人民币
    public void OnReward(double currencyAmount, string reason)
    {
        TDGAVirtualCurrency.OnReward(currencyAmount, reason);
    }

    // 道具支付，主要是记录支付的道具名称、数量和单价
    public void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        TDGAItem.OnPurchase(item, itemNumber, priceInVirtualCurrency);
    }

    // 游戏完成购买鉴权后，消耗物品时使用， 主要用于记录消耗物品名称和数量等信息
    public void OnUse(string item, int itemNumber)
    {
        TDGAItem.OnUse(item, itemNumber);
    }

    // 当玩家开始某个关卡时产生。关卡名称，需要使用代码加以保证所有常用的关卡名称都有敲定
    public void OnBegin(string missionId)
    {
        TDGAMission.OnBegin(missionId);
    }

    // 当玩家完成某个关卡时产生
    public void OnCompleted(string missionId)
    {
        TDGAMission.OnCompleted(missionId);
    }

    public void OnFailed(string missionId, string reason)
    {
        TDGAMission.OnFailed(missionId, reason);
    }

    // 自定义事件接口
    public void OnEvent(string eventId,Dictionary<string,object> paramters)
    {
        TalkingDataGA.OnEvent(eventId,paramters);
    }

    public  void OnInit(string channelId)
    {
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", channelId);
    }

    void Start()
    {
        width = Screen.width - 180;
    }

    void OnDestroy()
    {
        // Ends the session begun by OnInit when this object is destroyed.
        TalkingDataGA.OnEnd();
        Debug.Log("onDestroy");
    }

}
