/*
 * Asks friend/removal to remove the friend with the given user id and keeps only the reply status.
 * Connect stores the id, registers the callbacks and starts Post. SetPost adds the access password
 * from UserDataManager and serializes the data to JSON. GetReturnData parses the reply into
 * m_Response, and response_code returns its Status.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NWFriendRemoval : NetWorkBase {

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
    }

	private SendData m_SendData;
	[SerializeField]
    private Response m_Response;

	public int response_code
	{
		get { return m_Response.Status; }
	}

    protected override void SetRequestAPI()
    {
        m_RequestAPI = "friend/removal";
    }

    protected override void SetPost()
    {

		m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;

		m_PostData = JsonUtility.ToJson(m_SendData);
    }

    protected override void GetReturnData()
    {
        base.GetReturnData();

		// A reply without a Status key leaves response_code at 0.
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
    }

    public NWFriendRemoval Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
    {
		m_SendData = sendData;

		SetAction(onSuccess, onFailure);

        Post();

        return this;
    }

}
