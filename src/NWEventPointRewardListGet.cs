/*
 * Asks "event/point_reward_list" for an event's point rewards and reads back a status plus one
 * entry per mission. Connect stores the event id and posts. SetPost adds the access password and
 * serializes. GetReturnData parses the reply into m_Response, which response exposes whole and
 * rewards exposes as its list.
 */
using UnityEngine;

public class NWEventPointRewardListGet : NetWorkBase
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
        /// The JSON key is "List", and the property rewards exposes it.
        /// </summary>
        public RewardInfo[] List;
        public Response() { }
    }
    [System.Serializable]
    public class RewardInfo
    {
        public int mission_id;
        /// <summary>
        /// Arrives as an int, so JsonUtility expects a number for this key, not true or false.
        /// </summary>
        public int achieved;
        public int target_value;
        /// <summary>
        /// The numbered suffix is part of each JSON key. reward_type1, reward_id1 and reward_value1
        /// describe a single reward, and this class reads no second set.
        /// </summary>
        public int reward_type1;
        public int reward_id1;
        public int reward_value1;
    }
    #endregion // Response


    public NWEventPointRewardListGet()
    { }

    #region Member_Methods
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "event/point_reward_list";
    }

    protected override void SetPost()
    {
        m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
        m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();
        m_Response = JsonUtility.FromJson<NWEventPointRewardListGet.Response>(m_JsonText);
    }
    #endregion 

    #region Member_Fields
    private NWEventPointRewardListGet.SendData m_SendData;

    [SerializeField]
    private NWEventPointRewardListGet.Response m_Response;
   #endregion

    #region API_INTERFACE
    public NWEventPointRewardListGet.Response response
    {
        get { return m_Response; }
    }

    public int response_code
    {
        get { return m_Response.Status; }
    }

    public RewardInfo[] rewards
    {
        // Valid once GetReturnData has assigned m_Response.
        get { return m_Response.List; }
    }
    #endregion

    #region Connect_Method
    public NWEventPointRewardListGet Connect(NWEventPointRewardListGet.SendData sendData,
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
