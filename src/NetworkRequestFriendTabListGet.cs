/*
 * Fetches the friend data for one tab and copies the reply into a Response, adjusting IDs along
 * the way. Request connects the NWFriendTabListGet instance from NetWorkHelper with the base
 * class's handlers and, unlike the friend search request, registers no friend fail callback.
 * Perther copies friends, incoming requests, sent requests and corde lists, and lowers every
 * positive set ID by one. The counters and tab flags are copied unchanged, while ErrorPerther
 * records only the status.
 */
using UnityEngine;
using LitJson;

public class NetworkRequestFriendTabListGet : NetworkRequestBase
{
    public NetworkRequestFriendTabListGet(int tab) {
        Debug.Log("call:FriendTabListGet.Constructor");
        m_Param = new NWFriendTabListGet.SendData(tab);
        m_Suicide = true;
    }

    public override void Request() {
        Debug.Log("call:FriendTabListGet.Request");
        NWFriendTabListGet nw = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFriendTabListGet>();
        if (nw != null) {
            nw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        // The instance is kept even when it is null, so Destroy can skip DelNWClass.
        m_NWObj = nw;
    }

    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
        Debug.Log("call:FriendTabListGet.Perther");
        NWFriendTabListGet nw = networkBase as NWFriendTabListGet;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nw.response_code;
        // The arrays are taken from nw as they are, so the decrements below change the same array
        // entries that nw holds.
        m_ResponseData.friends = nw.friends;
        // friends may be null here, and a null array is left as null.
        if (m_ResponseData.friends != null) {
            for (int i = 0; i < m_ResponseData.friends.Length; i++) {
                if (m_ResponseData.friends[i].corde_set_id > 0)
                    m_ResponseData.friends[i].corde_set_id -= 1;
            }
        }
        m_ResponseData.requests = nw.requests;
        // Friend, incoming and sent entries get their set ID lowered by one.
        for (int i = 0; i < m_ResponseData.requests.Length; i++) {
            if (m_ResponseData.requests[i].corde_set_id > 0)
                m_ResponseData.requests[i].corde_set_id -= 1;
        }
        m_ResponseData.sends = nw.sends;
        for (int i = 0; i < m_ResponseData.sends.Length; i++) {
            if (m_ResponseData.sends[i].corde_set_id > 0)
                m_ResponseData.sends[i].corde_set_id -= 1;
        }
        m_ResponseData.cordes = nw.cordes;
        if (m_ResponseData.cordes != null) {
            for (int i = 0; i < m_ResponseData.cordes.Length; i++) {
                // Each corde group's list is walked in turn. Each string SetId is parsed, lowered
                // by one if it is positive and stored back, so "2" becomes "1" and "0" stays "0".
                for (int j = 0; j < m_ResponseData.cordes[i].CordeList.Length; j++) {
                    int set = int.Parse(m_ResponseData.cordes[i].CordeList[j].SetId);
                    if (set > 0) set--;
                    m_ResponseData.cordes[i].CordeList[j].SetId = set.ToString();
                }
            }
        }
        // The daily send counts, friend counts and tab_new flags are copied unchanged.
        m_ResponseData.today_send = nw.today_send;
        m_ResponseData.today_send_max = nw.today_send_max;
        m_ResponseData.friend_count = nw.friend_count;
        m_ResponseData.friend_count_max = nw.friend_count_max;
        m_ResponseData.tab_new = nw.tab_new;
    }

    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
        Debug.Log("call:FriendTabListGet.ErrorPerther");
        m_ResponseData = new Response();
        // Only result_code is filled on error, and the arrays stay null.
        m_ResponseData.result_code = status;
    }

    public override void Destroy() {
        Debug.Log("call:FriendTabListGet.Destroy");
        // Returns early when Request never obtained an NWFriendTabListGet, so DelNWClass runs only
        // for a stored instance.
        if (m_NWObj == null) return;
        App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendTabListGet>();
    }

    public Response response { get { return m_ResponseData; } }

    public class Response : NetworkRequestBase.Response
    {
        public NWFriendTabListGet.FriendInfo[] friends;
        public NWFriendTabListGet.FriendInfo[] requests;
        public NWFriendTabListGet.FriendInfo[] sends;
        public NWFriendTabListGet.CordeInfo[] cordes;
        public int today_send;
        public int today_send_max;
        public int friend_count;
        public int friend_count_max;
        public bool[] tab_new;
    }

    private NWFriendTabListGet.SendData m_Param;
    private NetworkRequestFriendTabListGet.Response m_ResponseData;
}
