/*
 * Posts a world id and a map id to "goalcity/set" and reads back only a status code. Connect
 * stores the request, registers the callbacks and posts. SetPost fills in the access password and
 * serializes the request with JsonUtility. GetReturnData parses the reply so response_code can
 * read it.
 */
using UnityEngine;

public class NWDistinationAdd : NetWorkBase
{
    #region SendData
    [System.Serializable]
    public class SendData : SendDataCommon
    {
        public int world_id;
        public int map_id;

        /// <summary>
        /// The arguments go to world_id and then map_id, and JsonUtility emits them under those
        /// field names.
        /// </summary>
        public SendData(int worldId, int mapId)
        {
            world_id = worldId;
            map_id = mapId;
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


    public NWDistinationAdd()
    { }

    #region Member_Methods
    protected override void SetRequestAPI()
    {
        // The endpoint path is "goalcity", not the class name, so search by that path to find the
        // related shuffle requests.
        m_RequestAPI = "goalcity/set";
    }

    protected override void SetPost()
    {
        m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
        m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();
        m_Response = JsonUtility.FromJson<NWDistinationAdd.Response>(m_JsonText);
    }
    #endregion 

    #region Member_Fields
    private NWDistinationAdd.SendData m_SendData;

    [SerializeField]
    private NWDistinationAdd.Response m_Response;
   #endregion

    #region API_INTERFACE
    public int response_code
    {
        // Reads m_Response, which only GetReturnData assigns.
        get { return m_Response.Status; }
    }
    #endregion

    #region Connect_Method
    public NWDistinationAdd Connect(NWDistinationAdd.SendData sendData,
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
