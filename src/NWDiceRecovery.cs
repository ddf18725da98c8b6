/*
 * Posts to "dice/recovery" with a flag choosing whether diamonds are used, and reads back a status
 * plus a snapshot of the user's profile and counters. Connect stores the request and posts it.
 * SetPost adds the access password and serializes. GetReturnData parses the reply into m_Response
 * for response_code and user_info.
 */
using UnityEngine;

public class NWDiceRecovery : NetWorkBase
{
    #region SendData
    [System.Serializable]
    public class SendData : SendDataCommon
    {
        public int is_diamond;

        public SendData(bool isDiamond)
        {
            // JsonUtility would write a bool as true or false, so an int is sent instead:
            // SendData(true) posts is_diamond 1 and SendData(false) posts 0.
            is_diamond = isDiamond ? 1 : 0;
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

    /// <summary>
    /// Field names are the JSON keys. A key absent from the reply leaves its field at its default,
    /// so a partial reply gives default values rather than an error.
    /// </summary>
    [System.Serializable]
    public class UserInfo
    {
        public string user_id;
        public string user_name;
        public int user_level;
        public int exp_point;
        public int kitty_coins_num;
        public int apples_num;
        public int kitty_gems_num;
        /// <summary>
        /// Remain and max arrive as separate values, and nothing here keeps remain within max.
        /// </summary>
        public int movable_count_remain;
        public int movable_count_max;
        public int dice_ticket_num;
        public int current_coordi_no;
        public int current_world_no;
    }
    #endregion // Response


    public NWDiceRecovery()
    { }

    #region Member_Methods
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "dice/recovery";
    }

    protected override void SetPost()
    {
        m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
        m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();
        m_Response = JsonUtility.FromJson<NWDiceRecovery.Response>(m_JsonText);
    }
    #endregion 

    #region Member_Fields
    private NWDiceRecovery.SendData m_SendData;

    [SerializeField]
    private NWDiceRecovery.Response m_Response;
   #endregion

    #region API_INTERFACE
    public int response_code
    {
        get { return m_Response.Status; }
    }

    public UserInfo user_info
    {
        // Hands back the one parsed object, so several fields read from it all come from the same
        // reply.
        get { return m_Response.User_info; }
    }
    #endregion

    #region Connect_Method
    public NWDiceRecovery Connect(NWDiceRecovery.SendData sendData,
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
