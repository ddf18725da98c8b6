/*
 * Posts an event id to "event/rank" without a page and reads back a status and the ranking rows.
 * Connect stores the request and posts. SetPost adds the access password and serializes.
 * GetReturnData parses the reply into m_Response. Only Status and List are read, because
 * JsonUtility skips keys that have no matching field.
 */
using UnityEngine;

/// <summary>
/// Wraps "event/rank" for the ranking rows of an event.
/// </summary>
public class NWEventRankingListGet : NetWorkBase
{
    #region SendData
    [System.Serializable]
    public class SendData : SendDataCommon
    {
        public int event_id;
        /// <summary>
        /// Only event_id is set, and with no page field the posted JSON carries no page key.
        /// </summary>
        public SendData(int id)
        {
            event_id = id;
        }
    }
    #endregion // SendData

    #region Response 
    [System.Serializable]
    public class Response
    {
        public int Status;
        /// <summary>
        /// The ranking rows, in the shape NWEventRankingPageGet reads them.
        /// </summary>
        public NWEventRankingPageGet.UserInfo[] List;
        public Response() { }
    }
    #endregion // Response


    public NWEventRankingListGet()
    { }

    #region Member_Methods
    protected override void SetRequestAPI()
    {
        // The same endpoint as NWEventRankingPageGet, which also sends a page.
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
        // Rows are parsed into NWEventRankingPageGet.UserInfo, so changing that class changes how
        // these rows parse.
        m_Response = JsonUtility.FromJson<NWEventRankingListGet.Response>(m_JsonText);
    }
    #endregion 

    #region Member_Fields
    private NWEventRankingListGet.SendData m_SendData;

    [SerializeField]
    private NWEventRankingListGet.Response m_Response;
   #endregion

    #region API_INTERFACE
    public NWEventRankingListGet.Response response
    {
        get { return m_Response; }
    }

    public int response_code
    {
        get { return m_Response.Status; }
    }

    /// <summary>
    /// Returns the same rows as List, each with user_id, user_name, rank and point.
    /// </summary>
    public NWEventRankingPageGet.UserInfo[] rewards
    {
        get { return m_Response.List; }
    }
    #endregion

    #region Connect_Method
    public NWEventRankingListGet Connect(NWEventRankingListGet.SendData sendData,
                                System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
                                System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
    {
        // Stored before Post so SetPost can serialize it.
        m_SendData = sendData;

        SetAction(onSuccess, onFailure);

        Post();

        return this;
    }
    #endregion
}
