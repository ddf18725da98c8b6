/*
 * Sends a request to "kittygems/set" carrying a gem count and reads back a status and the user's
 * gem count. Connect stores the payload and callbacks, then posts. SetPost stamps the access
 * password and serializes to JSON, and GetReturnData parses m_JsonText into m_Response for
 * response_code and user_info.
 */
using UnityEngine;
using System;

public class NWDebugGemSet : NetWorkBase
{
	private SendData m_SendData;

	[SerializeField]
	private Response m_Response;
	[Serializable]
	public class SendData : SendDataCommon
	{
		public int kitty_gems_num;
		public SendData(int gem_num)
		{
			kitty_gems_num = gem_num;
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
		public int kitty_gems_num;
	}

	public int response_code
	{
		get { return m_Response.Status; }
	}

	/// <summary>
	/// Returns User_info from the last parsed reply, whose kitty_gems_num holds the value the
	/// server sent back.
	/// </summary>
	public UserInfo user_info { get { return m_Response.User_info; } }

	protected override void SetRequestAPI()
	{
		m_RequestAPI = "kittygems/set";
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

	public NWDebugGemSet Connect(SendData sendData,
		Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
		Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		m_SendData = sendData;
		base.SetAction(onSuccess, onFailure);
		base.Post();

		return this;
	}
}
