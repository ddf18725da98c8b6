/*
 * Posts a world id to "dice/use" and reads back a status and the user's move counters. Connect
 * stores the request and posts. SetPost adds the access password and serializes it. GetReturnData
 * parses the reply into m_Response, which response_code and user_info read.
 */
using UnityEngine;

public class NWDiceUse : NetWorkBase
{
    #region SendData
    [System.Serializable]
    public class SendData : SendDataCommon
    {
        public int world_id;

        public SendData(int worldId)
        {
            // Only world_id is set here; the password is added later in SetPost.
            world_id = worldId;
        }
    }
    #endregion // SendData

    #region Response 
    [System.Serializable]
    public class Response 
    { 
        public int Status;
        public UserInfo User_info;
        public Response() { }
    }

    [System.Serializable]
    public class UserInfo
    {
        public int movable_count_remain;
        public int movable_count_max;
        /// <summary>
        /// Kept as the raw string from the JSON because JsonUtility has no date type, so parsing it
        /// is left to the caller.
        /// </summary>
        public string last_movable_count_update;
    }
    #endregion // Response


    public NWDiceUse()
    { }

    #region Member_Methods
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "dice/use";
    }

    protected override void SetPost()
    {
        m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
        m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();
        m_Response = JsonUtility.FromJson<NWDiceUse.Response>(m_JsonText);
    }
    #endregion 

    #region Member_Fields
    private NWDiceUse.SendData m_SendData;

    [SerializeField]
    private NWDiceUse.Response m_Response;
   #endregion

    #region API_INTERFACE
    public int response_code
    {
        get { return m_Response.Status; }
    }

    public UserInfo user_info
    {
        // Valid only after GetReturnData has assigned m_Response.
        get { return m_Response.User_info; }
    }
    #endregion

    #region Connect_Method
    public NWDiceUse Connect(NWDiceUse.SendData sendData,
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
