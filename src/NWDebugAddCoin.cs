/*
 * Sends a debug request to "debug/addcoin" with a coin amount and reads back a status and user
 * info. Connect stores the payload and callbacks, then posts. SetPost adds the stored access
 * password and serializes the payload to JSON. GetReturnData parses m_JsonText into m_Response,
 * which response_code and user_info read.
 */
using UnityEngine;
using System;

public class NWDebugAddCoin : NetWorkBase
{
	private SendData m_SendData;

	[SerializeField]
	private Response m_Response;
	[Serializable]
	public class SendData : SendDataCommon
	{
		public int coin;
		public SendData(int add_num)
		{
			coin = add_num;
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
		public int add_coin_num;
	}

	public int response_code
	{
		get { return m_Response.Status; }
	}

	public UserInfo user_info { get { return m_Response.User_info; } }

	protected override void SetRequestAPI()
	{
		m_RequestAPI = "debug/addcoin";
	}

	protected override void SetPost()
	{
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson(m_SendData);
	}

	protected override void GetReturnData()
	{
		base.GetReturnData();
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
	}

	public NWDebugAddCoin Connect(SendData sendData,
		Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
		Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		// The payload must be stored before Post, because SetPost dereferences m_SendData to fill
		// in the password.
		m_SendData = sendData;
		base.SetAction(onSuccess, onFailure);
		base.Post();

		return this;
	}
}
