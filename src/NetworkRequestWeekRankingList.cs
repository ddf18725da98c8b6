/*
 * Requests one page of a week ranking, chosen by ranking id, an isLast value and a page number,
 * and exposes the server's page response. Request sends the parameters through the shared
 * NWWeekRankingList instance with the base-class callbacks. Perther stores the result code and the
 * page data, ErrorPerther stores only the status, and Destroy releases the instance if Request
 * obtained one. Log messages use the EventRankingPageGet label.
 */
using UnityEngine;

public class NetworkRequestWeekRankingList : NetworkRequestBase
{
	private NWWeekRankingList.SendData m_Param = null;
	private Response m_ResponseData = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NetworkRequestWeekRankingList(int rankingId, int isLast, int pageNum)
    {
        Debug.Log("call:EventRankingPageGet.Constructor");

        m_Param = new NWWeekRankingList.SendData(rankingId, isLast, pageNum);

        m_Suicide = true;
    }

    /// <summary>
    /// リクエスト
    /// </summary>
    public override void Request()
    {
        Debug.Log("call:EventRankingPageGet.Request");

        NWWeekRankingList nwClass = NetWorkHelper.Instance.GetNWClass<NWWeekRankingList>();
        // When GetNWClass returns null, nothing is sent and m_NWObj stays null, so Destroy skips
        // the release.
        if (nwClass != null)
        {
            nwClass.Connect(
                m_Param,
                m_OnNetworkSuccess,
                m_OnNetworkFail
            );
        }

        m_NWObj = nwClass;

    }


    /// <summary>
    /// 通信成功時処理
    /// </summary>
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:EventRankingPageGet.Perther");

        NWWeekRankingList nwClass = networkBase as NWWeekRankingList;

        m_ResponseData = new Response();

        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;
        // The network object's response member is stored as it is, with no reshaping.
        m_ResponseData.PageData = nwClass.response;
    }


    /// <summary>
    /// 通信失敗時処理
    /// </summary>
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:EventRankingPageGet.ErrorPerther");

        m_ResponseData = new Response();
        // On failure, PageData stays unset.
        m_ResponseData.result_code = status;
    }




    /// <summary>
    /// 破棄
    /// </summary>
    public override void Destroy()
    {
        Debug.Log("call:EventRankingPageGet.Destroy");

        if ( m_NWObj == null ) 
        {
            return;
        }

        NetWorkHelper.Instance.DelNWClass<NWWeekRankingList>();
    }
    /// <summary>
    /// レスポンスデータ
    /// </summary>
    public Response response
    {
        get
        {
            // null until Perther or ErrorPerther has run.
            return m_ResponseData;
        }
    }


    /// <summary>
    /// レスポンスデータ
    /// </summary>
    public class Response : NetworkRequestBase.Response
    {
        //認証コード
        public string auth_code;
        public NWWeekRankingList.Response PageData;
        /// <summary>
        /// ページデータの参照をコピー
        /// </summary>
        public Response Copy()
        {
            // Only PageData is carried into the new Response; result_code and auth_code are not
            // copied.
            Response newData = new Response();
            newData.PageData = this.PageData;
            return newData;
        }
    }
}
