/*
 * Posts two id lists to "goalcity/shuffle", one to remove and one to add as new goals, and reads
 * back only a status. Connect stores the request and posts. SetPost adds the access password and
 * serializes. GetReturnData parses the reply for response_code.
 */
using UnityEngine;

public class NWDistinationShuffle : NetWorkBase
{
    #region SendData
    [System.Serializable]
    public class SendData : SendDataCommon
    {
        public int[] new_goal_list;
        public int[] remove_list;

        /// <summary>
        /// The first argument becomes remove_list and the second becomes new_goal_list, the reverse
        /// of the field order. SendData(new[]{3}, new[]{7}) posts remove_list [3] and new_goal_list
        /// [7].
        /// </summary>
        public SendData(int[] oldDist, int[] newDist)
        {
            new_goal_list   = newDist;
            // The arrays are held by reference, not copied, so edits made to them before SetPost
            // serializes are what get sent.
            remove_list     = oldDist;
        }
    }
    #endregion // SendData

    #region Response 
    [System.Serializable]
    public class Response 
    { 
        public int Status;
        public Response() { }
    }
    #endregion // Response


    public NWDistinationShuffle()
    { }

    #region Member_Methods
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "goalcity/shuffle";
    }

    protected override void SetPost()
    {
        m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
        m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();
        m_Response = JsonUtility.FromJson<NWDistinationShuffle.Response>(m_JsonText);
    }
    #endregion 

    #region Member_Fields
    private NWDistinationShuffle.SendData m_SendData;

    [SerializeField]
    private NWDistinationShuffle.Response m_Response;
   #endregion

    #region API_INTERFACE
    public int response_code
    {
        // Valid once GetReturnData has assigned m_Response.
        get { return m_Response.Status; }
    }
    #endregion

    #region Connect_Method
    public NWDistinationShuffle Connect(NWDistinationShuffle.SendData sendData,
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
