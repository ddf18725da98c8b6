/*
 * Fetches the board/npclist entries for one world. Connect stores the world id, registers the
 * callbacks and starts Post. SetPost adds the access password and serializes the data to JSON.
 * GetReturnData parses the reply into an array of NpcList entries, each with a user id, map id,
 * corde set, friend flag, passed counts and a creation date string.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NWFriendListGet : NetWorkBase {

    [Serializable]
	public class SendData : SendDataCommon {
		public int world_id;

		public SendData(int worldId) {
			world_id = worldId;
        }
	}

    [Serializable]
    public class Response
    {
        public int Status;
		public NpcList[] NpcList;
    }

	[Serializable]
	public class NpcList {
		public string user_id;
		public int map_id;
		public int[] cordeSet;
		public int is_friend;
        public int passed_count;
        public int passed;
		public string create_date;
	}



	private SendData m_SendData;
	[SerializeField]
    private Response m_Response;

	public int response_code
	{
		get { return m_Response.Status; }
	}

	/// <summary>
	/// Returns the parsed array itself rather than a copy, so callers share it with this object.
	/// </summary>
	public NpcList[] friendList{
		get{ return m_Response.NpcList; }
	}

    protected override void SetRequestAPI()
    {
        m_RequestAPI = "board/npclist";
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

    public NWFriendListGet Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
    {
		m_SendData = sendData;

		SetAction(onSuccess, onFailure);

        Post();

        return this;
    }

}
