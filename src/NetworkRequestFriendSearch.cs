/*
 * Sends a friend search for one user ID through the shared NetWorkHelper and turns the reply into
 * a Response object. The constructor stores the send parameters. Request fetches the
 * NWFriendSearch instance and connects it with the base class's success and fail handlers. Perther
 * or ErrorPerther then fills m_ResponseData, which the response property exposes, and Destroy
 * releases the NWFriendSearch instance only if Request stored one.
 */
using UnityEngine;
using LitJson;

public class NetworkRequestFriendSearch : NetworkRequestBase
{
    public NetworkRequestFriendSearch(string strUserID) {
        Debug.Log("call:FriendSearch.Constructor");
        m_Param = new NWFriendSearch.SendData(strUserID);
        m_Suicide = true;
    }

    public override void Request() {
        // The friend fail callback is registered before Connect runs.
        SetFailCallback(FriendAPI.FriendApiFailCallback);

        Debug.Log("call:FriendSearch.Request");
        NWFriendSearch nw = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFriendSearch>();
        if (nw != null) {
            nw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        // m_NWObj is assigned even when GetNWClass returned null, and in that case Destroy later
        // does nothing.
        m_NWObj = nw;
    }

    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
        Debug.Log("call:FriendSearch.Perther");
        // Expects networkBase to be an NWFriendSearch, since every read below goes through nw.
        NWFriendSearch nw = networkBase as NWFriendSearch;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nw.response_code;
        m_ResponseData.user_info = nw.user_info;
        // A positive set ID from the reply is lowered by one and zero is left as zero, so 3
        // becomes 2 and 0 stays 0.
        if (m_ResponseData.user_info.corde_set_id > 0) m_ResponseData.user_info.corde_set_id--;
        m_ResponseData.corde_info = nw.corde_info;
        for (int i = 0; i < m_ResponseData.corde_info.CordeList.Length; i++) {
            // The corde SetId is a string, so it is parsed, lowered and written back, turning "4"
            // into "3"; a non-numeric string makes int.Parse throw.
            int set = int.Parse(m_ResponseData.corde_info.CordeList[i].SetId);
            if (set > 0) set--;
            m_ResponseData.corde_info.CordeList[i].SetId = set.ToString();
        }
        m_ResponseData.fame = nw.response.fame;
        m_ResponseData.good_count = nw.response.good_count;
        m_ResponseData.good_Enable = nw.response.goodEnable;
        m_ResponseData.FriendStatus = nw.response.FriendStatus;
        m_ResponseData.InterractionCount = nw.response.InteractionCount;
        if (nw.happy_point_list != null)
        {
            // HappyPointList is one longer than the reply list: index 0 holds the sum and the rest
            // copy the entries in order, so [3, 5] yields [8, 3, 5]. If the reply list is null,
            // HappyPointList stays null.
            m_ResponseData.HappyPointList = new int[nw.happy_point_list.Length + 1];
            int total = 0;
            for (int i = 0; i < nw.happy_point_list.Length; i++)
            {
                total += nw.happy_point_list[i];
                m_ResponseData.HappyPointList[i + 1] = nw.happy_point_list[i];
            }
            m_ResponseData.HappyPointList[0] = total;
        }
    }

    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
        Debug.Log("call:FriendSearch.ErrorPerther");
        // On error only result_code is set, and every other Response field keeps its default.
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    public override void Destroy() {
        Debug.Log("call:FriendSearch.Destroy");
        if (m_NWObj == null) return;
        App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendSearch>();
    }

    public Response response { get { return m_ResponseData; } }

    public class Response : NetworkRequestBase.Response
    {
        public NWFriendSearch.UserInfo user_info;
        public string fame;
        public int good_count;
        public bool good_Enable;
        public int FriendStatus;
        public int InterractionCount;
        public NWFriendSearch.CordeInfo corde_info;
        public int[] HappyPointList;
    }

    private NWFriendSearch.SendData m_Param;
    private NetworkRequestFriendSearch.Response m_ResponseData;
}
