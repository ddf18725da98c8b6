/*
 * Calls the same board/npclist endpoint as NWFriendListGet, with the same world id request, but
 * parses each entry into a smaller NpcList type. Connect stores the data, registers the callbacks
 * and starts Post. SetPost adds the access password and serializes the data to JSON, and
 * GetReturnData parses the reply.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NWFriendListGetByTurn : NetWorkBase {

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

	/// <summary>
	/// This type has no passed_count field, so JsonUtility drops that key if the reply carries it.
	/// The other fields match the entry type of NWFriendListGet.
	/// </summary>
	[Serializable]
	public class NpcList {
		public string user_id;
		public int map_id;
		public int[] cordeSet;
		public int is_friend;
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

    public NWFriendListGetByTurn Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
    {
		m_SendData = sendData;

		SetAction(onSuccess, onFailure);

        Post();

        return this;
    }

}
