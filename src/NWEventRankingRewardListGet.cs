/*
 * Asks "event/reward_list" for an event's ranking rewards, grouped so that each rank range holds a
 * list of items. Connect stores the event id and posts. SetPost adds the access password and
 * serializes. GetReturnData parses the nested reply, with JsonUtility filling the RewardInfo array
 * and each entry's Items array. response and rewards then read the result.
 */
using UnityEngine;

public class NWEventRankingRewardListGet : NetWorkBase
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
        public RewardInfo[] List;
        public Response() { }
    }

    [System.Serializable]
    public class RewardInfo
    {
        public int master_id;
        public int event_id;
        public int start_rank;
        public int end_rank;
        /// <summary>
        /// Holds several items per rank range, unlike the single category, item_id and count of
        /// NWEventRankingRewardGet.RewardInfo.
        /// </summary>
        public RewardData[] Items;
    }

    /// <summary>
    /// The key names category, count and item_id must match the reply; their order in the JSON does
    /// not matter.
    /// </summary>
    [System.Serializable]
    public class RewardData
    {
        public int category;
        public int count;
        public int item_id;
    }
    #endregion // Response


    public NWEventRankingRewardListGet()
    { }

    #region Member_Methods
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "event/reward_list";
    }

    protected override void SetPost()
    {
        // Needs m_SendData set by Connect.
        m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
        m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();
        m_Response = JsonUtility.FromJson<NWEventRankingRewardListGet.Response>(m_JsonText);
    }
    #endregion 

    #region Member_Fields
    private NWEventRankingRewardListGet.SendData m_SendData;

    [SerializeField]
    private NWEventRankingRewardListGet.Response m_Response;
   #endregion

    #region API_INTERFACE
    public NWEventRankingRewardListGet.Response response
    {
        get { return m_Response; }
    }

    public int response_code
    {
        get { return m_Response.Status; }
    }

    public RewardInfo[] rewards
    {
        // Returns only the outer list, so walk each entry's Items to reach the individual rewards.
        get { return m_Response.List; }
    }
    #endregion

    #region Connect_Method
    public NWEventRankingRewardListGet Connect(NWEventRankingRewardListGet.SendData sendData,
                                System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
                                System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
    {
        // Stored first because SetPost reads it.
        m_SendData = sendData;

        SetAction(onSuccess, onFailure);

        Post();

        return this;
    }
    #endregion
}
