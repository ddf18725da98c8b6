/*
 * Sends a debug request to "debug/areaopen" naming a world and an area, and keeps the returned
 * status. Connect stores the payload and callbacks, then posts. SetPost adds the access password
 * and serializes the payload to JSON, and GetReturnData parses the reply into m_Response.
 */
using UnityEngine;
using System;

public class NWDebugAreaOpen : NetWorkBase
{
	private SendData m_SendData;

	[SerializeField]
	private Response m_Response;
	[Serializable]
	public class SendData : SendDataCommon
	{
		public int world_id;
		public int area_no;
		/// <summary>
		/// Pairs a world id with an area number, which are serialized under the field names
		/// world_id and area_no.
		/// </summary>
		public SendData(int world , int area)
		{
			world_id = world;
			area_no = area;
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
		m_RequestAPI = "debug/areaopen";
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

	public NWDebugAreaOpen Connect(SendData sendData,
		Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
		Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		m_SendData = sendData;
		base.SetAction(onSuccess, onFailure);
		base.Post();

		return this;
	}
}
