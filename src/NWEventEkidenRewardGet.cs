/*
 * Asks "ekiden/reward_list" for an ekiden group's rewards and reads back the win and loss counts
 * and a list of reward entries. Connect stores the request and posts. SetPost adds the access
 * password and serializes. GetReturnData parses the reply into m_Response, which response exposes
 * whole and the other properties expose in part.
 */
using UnityEngine;

public class NWEventEkidenRewardGet : NetWorkBase
{
    #region SendData
    [System.Serializable]
    public class SendData : SendDataCommon
    {
        public int ekiden_group;

        public SendData(int id)
        {
            // The constructor argument is sent as ekiden_group.
            ekiden_group = id;
        }
    }
    #endregion // SendData

    #region Response 
    [System.Serializable]
    public class Response
    {
        public int Status;
        public int WinCount;
        public int LoseCount;
        public RewardList[] RewardList;
        public Response() { }
    }
    /// <summary>
    /// Each entry pairs a win_count with a reward given by category, id and count. Nothing here
    /// sorts the entries or compares them with WinCount.
    /// </summary>
    [System.Serializable]
    public class RewardList
    {
        public int win_count;
        public int reward_category;
        public int reward_id;
        public int reward_count;
    }
    #endregion // Response


    public NWEventEkidenRewardGet()
    { }

    #region Member_Methods
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "ekiden/reward_list";
    }

    protected override void SetPost()
    {
        m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
        m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();
        m_Response = JsonUtility.FromJson<NWEventEkidenRewardGet.Response>(m_JsonText);
    }
    #endregion 

    #region Member_Fields
    private NWEventEkidenRewardGet.SendData m_SendData;

    [SerializeField]
    private NWEventEkidenRewardGet.Response m_Response;
   #endregion

    #region API_INTERFACE
    /// <summary>
    /// LoseCount has no property of its own, so read it through this.
    /// </summary>
    public NWEventEkidenRewardGet.Response response
    {
        get { return m_Response; }
    }

    public int response_code
    {
        get { return m_Response.Status; }
    }

    public int winCount
    {
        get { return m_Response.WinCount; }
    }

    public RewardList[] rewards
    {
        // Returns the parsed array in the reply's order, without copying.
        get { return m_Response.RewardList; }
    }
    #endregion

    #region Connect_Method
    public NWEventEkidenRewardGet Connect(NWEventEkidenRewardGet.SendData sendData,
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
