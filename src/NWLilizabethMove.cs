/*
 * Sends a world id and a map id to the move route; the reply carries only a status. Connect stores
 * the request and starts the post. SetPost fills in the password and serializes the request.
 * GetReturnData parses the reply into m_Response, which response_code reads.
 */
using System;
using UnityEngine;

/**
@brief リリザベス移動API
@note リリザベスを指定したマップへ移動させる
*/
public class NWLilizabethMove : NetWorkBase {
	
	[System.Serializable]
	public class SendData : NetWorkBase.SendDataCommon {
		public int world_id;
		public int map_id;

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
		// This route is the only difference from the appear request, whose payload and reply have
		// the same shape.
		m_RequestAPI = "lilizabeth/move";
	}
	
	protected override void SetPost() {
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson (m_SendData);
	}
	
	protected override void GetReturnData() {
		base.GetReturnData ();
		m_Response = JsonUtility.FromJson<Response> (m_JsonText);
	}
	
	public NWLilizabethMove Connect(
	SendData sendData
	,Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null
	, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null) {
	    m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}
}
