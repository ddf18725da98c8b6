/*
 * Sends a friend's user id and a list of decoration ids to the friend/harvest endpoint. Connect
 * stores the data, registers the callbacks and starts Post. SetPost adds the access password and
 * serializes the data to JSON. GetReturnData parses the reply into a status, a user info block and
 * a list of decoration ids, each exposed by its own accessor.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NWFriendDecoHarvest : NetWorkBase {

    [Serializable]
	public class SendData : SendDataCommon {
        public string friend_user_id;
        public int[] id_list;

        public SendData(string friendId, int[] uniqueIds) {
            friend_user_id = friendId;
            // The array is stored by reference, so changes the caller makes to it before SetPost
            // serializes it are sent.
            id_list = uniqueIds;
        }
	}

    [Serializable]
    public class Response
    {
        public int Status;
		public UserInfo User_info;
        public int[] HarvestDecoIdList;
    }

	[Serializable]
	public class UserInfo
	{
      public string user_id ; 
      public string user_name ; 
      public int user_level ;
      public int exp_point ;
      public int kitty_coins_num ;
      public int apples_num ;
      public int kitty_gems_num ;
      public int movable_count_remain ; 
      public int movable_count_max ;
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

	public int[] harvest_list{
		get{ return m_Response.HarvestDecoIdList; }
	}

    protected override void SetRequestAPI()
    {
        m_RequestAPI = "friend/harvest";
    }

    protected override void SetPost()
    {

		m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;

		m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();

		// Keys missing from the reply leave their fields at default values; for example,
		// response_code then reads 0.
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
    }

    public NWFriendDecoHarvest Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
    {
		m_SendData = sendData;

		SetAction(onSuccess, onFailure);

        Post();

        return this;
    }

}
