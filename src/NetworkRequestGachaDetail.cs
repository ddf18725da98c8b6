/*
 * Fetches the rarity rates and the lineup of one gacha by its ID and copies them into a Response.
 * Unlike the friend requests, the constructor sets m_Suicide to false and Request registers no
 * extra fail callback. Perther builds new RateData and lineup objects rather than handing out the
 * reply's own. ErrorPerther records only the status.
 */
using UnityEngine;
using LitJson;

public class NetworkRequestGachaDetail : NetworkRequestBase
{
    public NetworkRequestGachaDetail(int gachaId) {
        Debug.Log("call:GachaDetail.Constructor");
        m_Param = new NWGachaDetail.SendData(gachaId);
        m_Suicide = false;
    }

    public override void Request() {
        Debug.Log("call:GachaDetail.Request");
        NWGachaDetail nw = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWGachaDetail>();
        if (nw != null) {
            nw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        m_NWObj = nw;
    }

    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
        Debug.Log("call:GachaDetail.Perther");
        NWGachaDetail nw = networkBase as NWGachaDetail;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nw.response_code;
        // The six rarity rates are copied one by one into a new RateData, so later assignments to
        // Response.Rate fields do not touch nw.rate.
        m_ResponseData.Rate = new NWGachaDetail.RateData();
        m_ResponseData.Rate.rare0 = nw.rate.rare0;
        m_ResponseData.Rate.rare1 = nw.rate.rare1;
        m_ResponseData.Rate.rare2 = nw.rate.rare2;
        m_ResponseData.Rate.rare3 = nw.rate.rare3;
        m_ResponseData.Rate.rare4 = nw.rate.rare4;
        m_ResponseData.Rate.rare5 = nw.rate.rare5;
        // Lineup gets its own int array of the same length, copied in order, and an empty lineup
        // yields an empty array.
        m_ResponseData.Lineup = new int[nw.lineup.Length];
        for (int i = 0; i < nw.lineup.Length; i++) {
            m_ResponseData.Lineup[i] = nw.lineup[i];
        }
    }

    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
        Debug.Log("call:GachaDetail.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    public override void Destroy() {
        Debug.Log("call:GachaDetail.Destroy");
        // No release happens when Request found no NWGachaDetail.
        if (m_NWObj == null) return;
        App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGachaDetail>();
    }

    public Response response { get { return m_ResponseData; } }

    public class Response : NetworkRequestBase.Response
    {
        public NWGachaDetail.RateData Rate;
        public int[] Lineup;
    }

    private NWGachaDetail.SendData m_Param;
    private NetworkRequestGachaDetail.Response m_ResponseData;
}
