/*
 * Asks the server to create a hand-over code for the given display id and returns the code it
 * issues. Connect stores the request and posts it. SetPost adds the access password before
 * serializing. GetReturnData parses the reply so that serial_code can return its Serial value.
 */
using System;
using UnityEngine;

/**
@brief 引き継ぎコード作成API
@note 端末データ切り替え・機種変時に利用する引き継ぎコードを作成する
*/
public class NWHandOverCodeCreate : NetWorkBase {

	[System.Serializable]
	public class SendData : NetWorkBase.SendDataCommon {
		public string display_id;//		表示用ID

		public SendData(string displayID) {
			this.display_id = displayID;
		}
	}

	[System.Serializable]
	public class Response {
		public int Status;
		public string Serial;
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

	/// <summary>
	/// Returns the string the reply carried under the key Serial, taken from the most recently
	/// parsed m_Response.
	/// </summary>
	public string serial_code {
		get {
			return m_Response.Serial;
		}
	}

	#endregion

	protected override void SetRequestAPI() {
		m_RequestAPI = "device/change/create/serial";
	}

	protected override void SetPost() {
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson (m_SendData);
	}

	protected override void GetReturnData() {
		base.GetReturnData ();
		m_Response = JsonUtility.FromJson<Response> (m_JsonText);
	}

	public NWHandOverCodeCreate Connect(
		SendData sendData
		,Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null
		, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null) {
		m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}

}
