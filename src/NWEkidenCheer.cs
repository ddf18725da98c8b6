/*
 * Posts an ekiden id to "ekiden/cheer" and reads back a status and a point value. Connect stores
 * the request and posts. SetPost adds the access password and serializes. GetReturnData parses the
 * reply into m_Response, which response_code and point read.
 */
using UnityEngine;

public class NWEkidenCheer : NetWorkBase
{
    #region SendData
    [System.Serializable]
    public class SendData : SendDataCommon
    {
        public string ekiden_id;
        /// <summary>
        /// ekiden_id is a string, so JsonUtility writes it in quotes, as "12" rather than 12.
        /// </summary>
        public SendData(string EkidenId)
        {
            ekiden_id = EkidenId;
        }
    }
    #endregion // SendData

    #region Response 
    [System.Serializable]
    public class Response 
    { 
        public int Status;
        public int Point;
        public Response() { }
    }
    #endregion // Response


    public NWEkidenCheer()
    { }

    #region Member_Methods
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "ekiden/cheer";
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
        m_Response = JsonUtility.FromJson<NWEkidenCheer.Response>(m_JsonText);
    }
    #endregion 

    #region Member_Fields
    private NWEkidenCheer.SendData m_SendData;

    [SerializeField]
    private NWEkidenCheer.Response m_Response;
   #endregion

    #region API_INTERFACE
    public int response_code
    {
        get { return m_Response.Status; }
    }
    public int point
    {
        // Comes straight from the reply; a reply without a Point key leaves 0.
        get { return m_Response.Point; }
    }
    #endregion

    #region Connect_Method
    public NWEkidenCheer Connect(NWEkidenCheer.SendData sendData,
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
