/*
 * Sends a payload-less debug request to "debug/allharvest" and keeps only the returned status.
 * Connect stores the payload and callbacks and posts. SetPost stamps the access password onto it
 * and serializes it, and GetReturnData parses the reply.
 */
using UnityEngine;
using System;

public class NWDebugAllHarvest : NetWorkBase
{
	private SendData m_SendData;

	[SerializeField]
	private Response m_Response;
	[Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary>
		/// No fields of its own are set, so only the inherited password is serialized.
		/// </summary>
		public SendData()
		{

		}
	}
	[Serializable]
	public class Response
	{
		public int Status;
	}

	public int response_code
	{
		get { return m_Response.Status; }
	}

	protected override void SetRequestAPI()
	{
		m_RequestAPI = "debug/allharvest";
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

	public NWDebugAllHarvest Connect(SendData sendData,
		Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
		Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		m_SendData = sendData;
		base.SetAction(onSuccess, onFailure);
		base.Post();

		return this;
	}
}
