/*
 * Asks "goalcity/shuffle/2" for new goals in one region of a world and reads back a status with
 * the new goal id list. Unlike NWDistinationShuffle, the caller sends only the world and region,
 * and the ids come back in the reply. Connect stores the request and posts. SetPost adds the
 * access password and serializes. GetReturnData parses the reply for the two properties.
 */
using UnityEngine;

public class NWDistinationShuffle2 : NetWorkBase
{
    #region SendData
    [System.Serializable]
    public class SendData : SendDataCommon
    {
        public int world_id;
        public int region;

        /// <summary>
        /// targetRegion is sent under the JSON key region.
        /// </summary>
        public SendData(int worldId, int targetRegion)
        {
            world_id = worldId;
            region  = targetRegion;
        }
    }
    #endregion // SendData

    #region Response 
    [System.Serializable]
    public class Response 
    { 
        public int Status;
        /// <summary>
        /// Exposed as new_distinations, but the JSON key must be NewGoalCityList.
        /// </summary>
        public int[] NewGoalCityList;
        public Response() { }
    }
    #endregion // Response


    public NWDistinationShuffle2()
    { }

    #region Member_Methods
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "goalcity/shuffle/2";
    }

    protected override void SetPost()
    {
        m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
        m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();
        m_Response = JsonUtility.FromJson<NWDistinationShuffle2.Response>(m_JsonText);
    }
    #endregion 

    #region Member_Fields
    private NWDistinationShuffle2.SendData m_SendData;

    [SerializeField]
    private NWDistinationShuffle2.Response m_Response;
   #endregion

    #region API_INTERFACE
    public int response_code
    {
        get { return m_Response.Status; }
    }

    public int[] new_distinations
    {
        // Returns the parsed array without copying it.
        get { return m_Response.NewGoalCityList; }
    }
    #endregion

    #region Connect_Method
    public NWDistinationShuffle2 Connect(NWDistinationShuffle2.SendData sendData,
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
