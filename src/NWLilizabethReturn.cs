/*
 * Sends a return type to the server; the reply holds only a status. Connect keeps the request and
 * posts it. SetPost attaches the access password and serializes the request. GetReturnData parses
 * the reply into m_Response for response_code.
 */
using System;
using UnityEngine;

/**
@brief リリザベス帰宅API
@note ボードでサイコロの目を足してリリザベスの所まで行った際に使用
*/
public class NWLilizabethReturn : NetWorkBase {
	
	[System.Serializable]
	public class SendData : NetWorkBase.SendDataCommon {
		public int return_type;//1.助けてくれた、２お土産ゲットしてくれた後

		/// <summary>
		/// The value is passed through unchecked: the field comment names 1 and 2, and any other
		/// int is sent as it is.
		/// </summary>
		public SendData(int returnType) {
			this.return_type = returnType;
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
		m_RequestAPI = "lilizabeth/return";
	}
	
	protected override void SetPost() {
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson (m_SendData);
	}
	
	protected override void GetReturnData() {
		base.GetReturnData ();
		m_Response = JsonUtility.FromJson<Response> (m_JsonText);
	}
	
	public NWLilizabethReturn Connect(
	SendData sendData
	,Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null
	, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null) {
	    m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}
}
