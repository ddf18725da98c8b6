/*
 * Plays a gacha with a given ID and button, then applies the results on the client. It copies the
 * reply into a Response, counts certain rewards toward missions, refreshes the profile's currency
 * totals from the reply and sends an analytics event. The constructor keeps the play and payment
 * types beside the send data, and Request connects the NWGachaPlay instance from NetWorkHelper
 * with the base class's handlers. Perther performs all of these side effects, while ErrorPerther
 * records only the status and changes nothing else.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
using LitJson;

public class NetworkRequestGachaPlay : NetworkRequestBase
{
    public NetworkRequestGachaPlay(int id, int button_id, int playType, int paymentType) {
        Debug.Log("call:GachaPlay.Constructor");
        m_Param = new NWGachaPlay.SendData(id, button_id);
        m_Suicide = true;
        m_PlayType = playType;
        // m_PaymentType picks the label used in the analytics event name in Perther.
        m_PaymentType = paymentType;
    }

    public override void Request() {
        Debug.Log("call:GachaPlay.Request");
        NWGachaPlay nw = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWGachaPlay>();
        if (nw != null) {
            nw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        m_NWObj = nw;
    }

    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
        Debug.Log("call:GachaPlay.Perther");
        NWGachaPlay nw = networkBase as NWGachaPlay;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nw.response_code;
        m_ResponseData.gacha_info = nw.gacha_info;
        m_ResponseData.deco_list = nw.deco_list;
        m_ResponseData.reward_info = nw.reward_info;
        m_ResponseData.present_info = nw.present_info;
        m_ResponseData.gacha_all_info = nw.gacha_all_info;

        // Each reward is handled by its category. Building counts one DecoParts get toward
        // missions. Crystal adds one crystal to the item store and counts one Crystal get. Any
        // other category does nothing here.
        for (int i = 0; i < m_ResponseData.reward_info.Length; i++)
        {
            switch (m_ResponseData.reward_info[i].category)
            {
            case MenuDefs.ItemType.Building:
                App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.DecoParts, m_ResponseData.reward_info[i].item_id, 1);
                break;

            case MenuDefs.ItemType.Crystal:
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddCrystalData(m_ResponseData.reward_info[i].item_id, 1);
                App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Crystal, m_ResponseData.reward_info[i].item_id, 1);
                break;
            }
        }

        // The profile's gems, coins, friend points and gacha tickets are overwritten with the
        // server's totals rather than adjusted by a difference.
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem = nw.user_info.kitty_gems_num;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin = nw.user_info.kitty_coins_num;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FriendPoint = nw.user_info.friend_point;
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ticket = nw.user_info.gacha_ticket;

        // The play itself is counted toward missions using the button from the send data.
        App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Gacha(m_Param.button);

        // The analytics event is sent only when at least one reward came back.
        if (m_ResponseData.reward_info != null && m_ResponseData.reward_info.Length > 0)
        {
            string strKind = "Unknown";
            // Payment type 0 is labelled Diamond, 1 is GachaTicket and 2 is FriendPoint; anything
            // else is Unknown.
            switch (m_PaymentType)
            {
            case 0:
                strKind = "Diamond";
                break;

            case 1:
                strKind = "GachaTicket";
                break;

            case 2:
                strKind = "FriendPoint";
                break;

            default:
                strKind = "Unknown";
                break;
            }

            int count = m_ResponseData.reward_info.Length;
            var stringDictionary = new System.Collections.Generic.Dictionary<string, object>();
            stringDictionary.Add("GachaID", m_Param.gacha_id);
            stringDictionary.Add("PaymentType", m_PaymentType);
            stringDictionary.Add("ItemNum", count);
            // The event name joins the gacha ID, the reward count and the payment label, so gacha
            // 12 with 10 rewards paid by ticket gives Gacha_12_10_GachaTicket. The parameter
            // dictionary carries the same three facts, with the raw payment type number.
            string eventName = string.Format("Gacha_{0}_{1}_{2}", m_Param.gacha_id, count, strKind);
            Analytics.CustomEvent(eventName, stringDictionary);
        }
    }

    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
        Debug.Log("call:GachaPlay.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    public override void Destroy() {
        Debug.Log("call:GachaPlay.Destroy");
        if (m_NWObj == null) return;
        // Releases the NWGachaPlay instance only when Request stored one.
        App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGachaPlay>();
    }

    public Response response { get { return m_ResponseData; } }

    public class Response : NetworkRequestBase.Response
    {
        public string auth_code;
        public NWGachaPlay.GachaInfo[] gacha_info;
        public NWGachaPlay.DecoInfo[] deco_list;
        public NWGachaPlay.UserInfo user_info;
        public NWGachaPlay.RewardInfo[] reward_info;
        public NWGachaPlay.PresentInfo[] present_info;
        public NWGachaPlay.GachaAllInfo[] gacha_all_info;
    }

    private NWGachaPlay.SendData m_Param;
    private int m_PlayType;
    private int m_PaymentType;
    private NetworkRequestGachaPlay.Response m_ResponseData;
}
