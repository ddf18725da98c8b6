/*
 * Sends one request to the field/development endpoint and exposes the parsed reply. A caller
 * builds SendData with the world, map and gem choice, then calls Connect, which stores it,
 * registers the callbacks and starts Post. SetPost adds the access password from UserDataManager
 * and serializes the data to JSON. GetReturnData parses the reply text into m_Response, which the
 * two accessors read.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NWFieldDevelopment : NetWorkBase {

    [Serializable]
	public class SendData : SendDataCommon {
		public int world_id;
        public int map_id;
        public int is_gem;

        public SendData(int worldId, int mapId, bool isGem) {
			world_id = worldId;
            map_id = mapId;
            // JsonUtility writes this flag as an integer, so true is sent as 1 and false as 0.
            is_gem = isGem == true ? 1 : 0;
        }
	}

    [Serializable]
    public class Response
    {
        public int Status;
		public UserInfo User_info;
    }

	[Serializable]
	public class UserInfo
	{
      public long mode ;
      public string password ; 
      public string user_name ; 
      public int user_level ;
      public int exp_point ;
      public int happy_point ;
      public int happy_point_max ;
      public int kitty_coins_num ;
      public int apples_num ;
      public int kitty_gems_num ;
      public int movable_count_remain ;
      public int movable_count_max ;
      public int dice_ticket_num ;
      public string last_movable_count_update ;
      public int current_coordi_no ;
      public int current_world_no ;
    }

	private SendData m_SendData;
	[SerializeField]
    private Response m_Response;

	public int response_code
	{
		get { return m_Response.Status; }
	}
	public UserInfo user_info
	{
		get { return m_Response.User_info; }
	}

    protected override void SetRequestAPI()
    {
        m_RequestAPI = "field/development";
    }

    protected override void SetPost()
    {

		m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;

		m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();

		// JsonUtility matches keys by exact field name, so Status and User_info must match the
		// reply's casing; int fields whose keys the reply lacks stay at 0.
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
    }

    public NWFieldDevelopment Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
    {
		m_SendData = sendData;

		SetAction(onSuccess, onFailure);

        Post();

        return this;
    }

}
