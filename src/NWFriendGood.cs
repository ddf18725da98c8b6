/*
 * Sends a good for one friend through friend/good and reads back the status and a friend point
 * count. Connect stores the friend id, registers the callbacks and starts Post. SetPost adds the
 * access password and serializes the data to JSON, and GetReturnData fills m_Response, which the
 * two accessors read.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NWFriendGood : NetWorkBase {

    [Serializable]
	public class SendData : SendDataCommon {
        public string friend_user_id;

		public SendData(string friend_id) {
            friend_user_id = friend_id;
        }
	}

    [Serializable]
    public class Response
    {
        public int Status;
		public int Friend_point;
    }

	private SendData m_SendData;
	[SerializeField]
    private Response m_Response;

	public int response_code
	{
		get { return m_Response.Status; }
	}
	public int friend_point
	{
		get { return m_Response.Friend_point; }
	}

    protected override void SetRequestAPI()
    {
        m_RequestAPI = "friend/good";
    }

    protected override void SetPost()
    {

		m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;

		m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();

		// The reply key must be spelled Friend_point exactly for JsonUtility to fill friend_point;
		// otherwise the value stays 0.
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
    }

    public NWFriendGood Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
    {
		m_SendData = sendData;

		SetAction(onSuccess, onFailure);

        Post();

        return this;
    }

}
