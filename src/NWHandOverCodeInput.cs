/*
 * Submits a hand-over code and a display id to the server; the reply carries only a status.
 * Connect stores the request, registers the callbacks and posts. SetPost stamps the password and
 * serializes the request. GetReturnData parses the reply into m_Response for response_code.
 */
using System;
using UnityEngine;

/**
@brief 引き継ぎコード入力API
@note 端末データ切り替え・機種変時に利用した引き継ぎコードを入力する
*/
public class NWHandOverCodeInput : NetWorkBase {

	[System.Serializable]
	public class SendData : NetWorkBase.SendDataCommon{
		public string serial_code;//		引き継ぎコード
		public string display_id;//		表示用user_id

		/// <summary>
		/// Unlike the check request, the code comes first here: SendData(code, id) sets serial_code
		/// to code and display_id to id.
		/// </summary>
		public SendData(string serialCode, string displayId) {
			this.serial_code	= serialCode;
			this.display_id		= displayId;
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

	public Response response {
		get {
			return m_Response;
		}
	}

	#endregion

	protected override void SetRequestAPI() {
		m_RequestAPI = "device/change/input/serial";
	}

	protected override void SetPost() {
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson (m_SendData);
	}

	protected override void GetReturnData() {
		base.GetReturnData ();
		m_Response = JsonUtility.FromJson<Response> (m_JsonText);
	}

	public NWHandOverCodeInput Connect(
		SendData sendData
		,Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null
		, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null) {
		m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}

}
