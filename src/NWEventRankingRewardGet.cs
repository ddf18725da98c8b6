/*
 * Posts an event id to "event/reward" and reads back a status and a list of rank-range rewards.
 * Connect stores the request and posts. SetPost adds the access password and serializes.
 * GetReturnData parses the reply into m_Response, which response exposes whole and rewards exposes
 * as its list.
 */
using UnityEngine;

public class NWEventRankingRewardGet : NetWorkBase
{
    #region SendData
    [System.Serializable]
    public class SendData : SendDataCommon
    {
        public int event_id;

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
        /// The JSON key is "Reward", singular, though it holds an array.
        /// </summary>
        public RewardInfo[] Reward;
        public Response() { }
    }
    /// <summary>
    /// Each entry is one flat reward, with start_rank and end_rank bounding the ranks it covers.
    /// NWEventRankingRewardListGet instead groups several items under one range.
    /// </summary>
    [System.Serializable]
    public class RewardInfo
    {
        public int master_id;
        public int event_id;
        public int start_rank;
        public int end_rank;
        public int category;
        public int item_id;
        public int count;
    }
    #endregion // Response


    public NWEventRankingRewardGet()
    { }

    #region Member_Methods
    protected override void SetRequestAPI()
    {
        // This is a different endpoint from "event/reward_list", which NWEventRankingRewardListGet
        // uses.
        m_RequestAPI = "event/reward";
    }

    protected override void SetPost()
    {
        m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
        m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();
        m_Response = JsonUtility.FromJson<NWEventRankingRewardGet.Response>(m_JsonText);
    }
    #endregion 

    #region Member_Fields
    private NWEventRankingRewardGet.SendData m_SendData;

    [SerializeField]
    private NWEventRankingRewardGet.Response m_Response;
   #endregion

    #region API_INTERFACE
    public NWEventRankingRewardGet.Response response
    {
        get { return m_Response; }
    }

    public int response_code
    {
        get { return m_Response.Status; }
    }

    public RewardInfo[] rewards
    {
        // Returns the parsed array without copying it.
        get { return m_Response.Reward; }
    }
    #endregion

    #region Connect_Method
    public NWEventRankingRewardGet Connect(NWEventRankingRewardGet.SendData sendData,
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
