/*
 * Sends a world id and a map id to the server; the reply holds only a status. Connect stores the
 * request before posting. SetPost adds the access password and builds the JSON body. GetReturnData
 * parses the reply into m_Response for response_code.
 */
using System;
using UnityEngine;

/**
@brief リリザベスを登場させるAPI
@note リリザベスを指定したマップに登場させる
*/
public class NWLilizabethAppear : NetWorkBase {
	
	[System.Serializable]
	public class SendData : NetWorkBase.SendDataCommon {
		public int world_id;
		public int map_id;

		/// <summary>
		/// Uses the same world_id and map_id payload as the move request; only the route set in
		/// SetRequestAPI tells the two apart.
		/// </summary>
		public SendData(int worldId, int mapId) {
			this.world_id = worldId;
			this.map_id = mapId;
		}
	}
	
	[System.Serializable]
	public class Response {
		public int Status;
	}
		
	SendData m_SendData;
	
	[SerializeField]
	Response m_Response;
	
	#region プロパティ
	
	public int response_code {
		get {
			return m_Response.Status;
		}
	}
	
	#endregion
	
	protected override void SetRequestAPI() {
		m_RequestAPI = "lilizabeth/appear";
	}
	
	protected override void SetPost() {
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson (m_SendData);
	}
	
	protected override void GetReturnData() {
		base.GetReturnData ();
		m_Response = JsonUtility.FromJson<Response> (m_JsonText);
	}
	
	public NWLilizabethAppear Connect(
	SendData sendData
	,Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null
	, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null) {
	    m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}
}
