/*
 * Fetches one page of an event's ranking from "event/rank". The reply holds the rows, the paging
 * counts, the reward flag and ekiden win and loss results. Connect stores the event id and page
 * and posts. SetPost adds the access password and serializes. GetReturnData parses the reply into
 * m_Response, which response exposes whole and the other properties expose in part.
 */
using UnityEngine;

public class NWEventRankingPageGet : NetWorkBase
{
    #region SendData
    [System.Serializable]
    public class SendData : SendDataCommon
    {
        public int event_id;
        public int page;

        /// <summary>
        /// Both values are sent as given; nothing here checks page against PageAll.
        /// </summary>
        public SendData(int id,int pageNum)
        {
            event_id = id;
            page = pageNum;
        }
    }
    #endregion // SendData

    #region Response 
    [System.Serializable]
    public class Response
    {
        public int Status;
        public UserInfo[] List;
        public int Page;            //現在のページ数
        public int Count;           //ランキングの１ページごとの値
        public int PageAll;         //全ページ数
        public bool IsReward;       //IsReward は報酬受け取り済みか判定する為
        /// <summary>
        /// Filled only when the reply has an EkidenResults key; otherwise it stays at its default.
        /// </summary>
        public Results EkidenResults;
        public Response() { }
    }
    /// <summary>
    /// NWEventRankingListGet uses this as its row type too, so its fields must fit both replies.
    /// </summary>
    [System.Serializable]
    public class UserInfo
    {
        public int user_id;
        public string user_name;
        public int rank;
        public int point;
    }
    [System.Serializable]
    public class Results
    {
        public int WinCount;        //勝利数
        public string LoseCount;    //敗北数
    }
    #endregion // Response


    public NWEventRankingPageGet()
    { }

    #region Member_Methods
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "event/rank";
    }

    protected override void SetPost()
    {
        m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
        m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();
        m_Response = JsonUtility.FromJson<NWEventRankingPageGet.Response>(m_JsonText);
    }
    #endregion 

    #region Member_Fields
    private NWEventRankingPageGet.SendData m_SendData;

    [SerializeField]
    private NWEventRankingPageGet.Response m_Response;
   #endregion

    #region API_INTERFACE
    public NWEventRankingPageGet.Response response
    {
        get { return m_Response; }
    }

    public int response_code
    {
        get { return m_Response.Status; }
    }

    /// <summary>
    /// Holds only the rows of the requested page; reaching another page needs another Connect with
    /// a different page value.
    /// </summary>
    public UserInfo[] user_info
    {
        get { return m_Response.List; }
    }
    public bool is_reward
    {
        // Read from the parsed reply, so a reply without IsReward gives false.
        get { return m_Response.IsReward; }
    }
    #endregion

    #region Connect_Method
    public NWEventRankingPageGet Connect(NWEventRankingPageGet.SendData sendData,
                                System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
                                System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
    {
        m_SendData = sendData;

        SetAction(onSuccess, onFailure);

        Post();

        return this;
    }
    #endregion
}
