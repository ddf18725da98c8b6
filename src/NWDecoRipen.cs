/*
 * Sends one item id and world id to "deco/ripen" and reads back a status code. Connect stores the
 * request, registers the callbacks and posts. SetPost stamps the user's access password on that
 * stored request and serializes it. GetReturnData parses the reply into m_Response, which
 * response_code reads.
 */
using UnityEngine;

public class NWDecoRipen : NetWorkBase
{
    #region SendData
    [System.Serializable]
    public class SendData : SendDataCommon
    {
        public int item_id;
        public int world_id;

        /// <summary>
        /// minoru_id is sent as item_id. JsonUtility uses field names as JSON keys, so renaming
        /// item_id or world_id changes what the server receives.
        /// </summary>
        public SendData(int minoru_id, int worldId)
        {
            item_id = minoru_id;
            world_id = worldId;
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


    public NWDecoRipen()
    { }

    #region Member_Methods
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "deco/ripen";
    }

    protected override void SetPost()
    {
        // Reads m_SendData, so Connect must have stored a request first. The password is set just
        // before serializing so the posted JSON carries it.
        m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
        m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();
        // Parses m_JsonText after the base step. A key missing from the JSON leaves the matching
        // field at its default.
        m_Response = JsonUtility.FromJson<NWDecoRipen.Response>(m_JsonText);
    }
    #endregion 

    #region Member_Fields
    private NWDecoRipen.SendData m_SendData;

    [SerializeField]
    private NWDecoRipen.Response m_Response;
   #endregion

    #region API_INTERFACE
    public int response_code
    {
        // Valid only once GetReturnData has assigned m_Response.
        get { return m_Response.Status; }
    }
    #endregion

    #region Connect_Method
    public NWDecoRipen Connect(NWDecoRipen.SendData sendData,
                                System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
                                System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
    {
        // Stored before Post so SetPost can find it.
        m_SendData = sendData;

        SetAction(onSuccess, onFailure);

        Post();

        return this;
    }
    #endregion
}
