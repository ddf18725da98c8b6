/*
 * Posts a network type string to the "location" API and exposes the reply's status and location.
 * Connect stores the request and callbacks, then calls Post; SetPost serializes the stored
 * request, and GetReturnData parses the reply into m_Response, which both properties read.
 */
using System;
using UnityEngine;

public class NWAccessCheck : NetWorkBase
{

#region call data

	[System.Serializable]
	public class SendData : NetWorkBase.SendDataCommon 
	{
		public string network;

		public SendData(string NetworkType)
		{
			network = NetworkType;
		}
	}
	private SendData m_SendData = null;
	
#endregion

#region response data
	[System.Serializable]
	public class Response
	{
		public int Status;
		public string Location;
	}
	
	[SerializeField] private Response m_Response;
#endregion

#region public member variables
	public int response_code
	{
		get { return m_Response.Status; }
	}

	public string location
	{
		get { return m_Response.Location; }
	}
#endregion

	
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "location";
	}
	
	protected override void SetPost()
	{
		// まずは送信するデータ作成
		
		// JsonUtilityで文字列に変換
		m_PostData =  JsonUtility.ToJson(m_SendData);
	}
	
	protected override void GetReturnData()
	{
		base.GetReturnData();
		
		// JsonUtilityで文字列に変換
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
	}
	
	public NWAccessCheck Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}

}
