/*
 * Looks up one user by user id through friend/search and exposes the parsed reply. Connect stores
 * the id, registers the callbacks and starts Post. SetPost adds the access password and serializes
 * the data to JSON. GetReturnData parses the reply into user info, corde sets, good and friend
 * status values and a happy point list. The response accessor returns the whole parsed reply,
 * while the others pick out single parts.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NWFriendSearch : NetWorkBase {

    [Serializable]
	public class SendData : SendDataCommon {
        public string friend_user_id;

		public SendData(string strUserID) {
			 friend_user_id = strUserID ;
        }
	}

    [Serializable]
    public class Response
    {
        public int Status;
		public UserInfo[] User_info;

        public string fame;

        public int good_count;
        public bool goodEnable;
        public int FriendStatus;
        public int InteractionCount;
        public CordeInfo[] Corde;
        public int[] HappyPointList;
    }

	[Serializable]
	public class UserInfo
	{
      public string user_id ; 
      public string user_name ; 
      public int user_level ; 
      public int happy_point ;
      public int kitty_coins_num ;
      public int friend_point ;
      public int corde_set_id ;
      public int current_world_no ;
      public string mutter; 
      public string update_date ; 
      public string display_id;
    }

    [Serializable]
    public class CordeInfo
    {
        public string UserId;
        public CordeListInfo[] CordeList;
    }

    [Serializable]
    public class CordeListInfo
    {
        public string SetId;
        public int[] CordeSet;
    }

	private SendData m_SendData;
	[SerializeField]
    private Response m_Response;

    public Response response
    {
        get { return m_Response; }
    }
	public int response_code
	{
		get { return m_Response.Status; }
	}
	public UserInfo user_info
	{
		// Returns only the first entry, so the reply must hold at least one user; an empty array
		// makes this throw IndexOutOfRangeException.
		get { return m_Response.User_info[0]; }
	}
    public CordeInfo corde_info
    {
        // The same rule applies to Corde: only the first CordeInfo is read. Each of its CordeList
        // entries pairs a set id string with an int array.
        get { return m_Response.Corde[0]; }
    }
    public int[] happy_point_list
    {
        get { return m_Response.HappyPointList; }
    }

    protected override void SetRequestAPI()
    {
        m_RequestAPI = "friend/search";
    }

    protected override void SetPost()
    {

		m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;

		m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();

		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
    }

    public NWFriendSearch Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
    {
		m_SendData = sendData;

		SetAction(onSuccess, onFailure);

        Post();

        return this;
    }

}
