/*
 * Fetches ekiden details from "ekiden/detail". The reply holds the user's ekiden record, with its
 * point total, cheer state and span times, plus a point total per character team. The request
 * carries one story_view string. Connect stores the request and posts. SetPost adds the password,
 * serializes and logs the story_view sent. GetReturnData parses the reply, which ekiden and
 * teamPoint read.
 */
using UnityEngine;

public class NWEkidenDetailGet : NetWorkBase
{
    #region SendData
    [System.Serializable]
    public class SendData : SendDataCommon
    {
        public string story_view;
        public SendData(string StoryView)
        {
            // Sent as a string, while the reply carries Ekiden.story_view as a bool; the two are
            // separate fields.
            story_view = StoryView;
        }
    }
    #endregion // SendData

    #region Response 
    [System.Serializable]
    public class Response 
    {
        public int Status;
        /// <summary>
        /// The field and its type share the name Ekiden, so the JSON key must be "Ekiden".
        /// </summary>
        public Ekiden Ekiden;
        public TeamPoint[] TeamPoint;
        public Response() { }
    }

    [System.Serializable]
    public class Ekiden
    {
        public int ekiden_id;
        public int teame_character;
        public int ekiden_point;
        /// <summary>
        /// Dates and times stay as strings because JsonUtility has no date type.
        /// </summary>
        public string last_cheer_date;
        public bool enabled_today_cheer;
        public int ekiden_group;
        public bool is_interval;
        public string interval_start;
        public string span_start;
        public string span_end;
        public bool story_view;
    }

    [System.Serializable]
    public class TeamPoint
    {
        public int character_id;
        public int ekiden_point;
    }
    #endregion // Response


    public NWEkidenDetailGet()
    { }

    #region Member_Methods
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "ekiden/detail";
    }

    protected override void SetPost()
    {
        m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
        m_PostData = JsonUtility.ToJson(m_SendData);
        // Logs after serializing, so it reports the value the posted JSON holds.
        Debug.Log("SetPost:" + m_SendData.story_view);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();
        m_Response = JsonUtility.FromJson<NWEkidenDetailGet.Response>(m_JsonText);
    }
    #endregion 

    #region Member_Fields
    private NWEkidenDetailGet.SendData m_SendData;

    [SerializeField]
    private NWEkidenDetailGet.Response m_Response;
   #endregion

    #region API_INTERFACE
    public int response_code
    {
        get { return m_Response.Status; }
    }

    public Ekiden ekiden
    {
        get { return m_Response.Ekiden; }
    }

    public TeamPoint[] teamPoint
    {
        // Returns one entry per character_id with its ekiden_point, in the order of the reply.
        get { return m_Response.TeamPoint; }
    }
    #endregion

    #region Connect_Method
    public NWEkidenDetailGet Connect(NWEkidenDetailGet.SendData sendData,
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
