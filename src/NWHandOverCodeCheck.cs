/*
 * Sends a hand-over code together with a display id to the server and keeps the account details it
 * returns. Connect stores the SendData, sets the callbacks and posts. SetPost stamps the access
 * password onto the request and serializes it. GetReturnData fills m_Response from the reply text,
 * and the properties expose it whole or through its User_info part.
 */
using System;
using UnityEngine;

/**
@brief 引き継ぎコードの判定API
@note　本人確認を行う
*/
public class NWHandOverCodeCheck : NetWorkBase {

	[System.Serializable]
	public class SendData : NetWorkBase.SendDataCommon{
		public string serial_code;//		引き継ぎコード
		public string display_id;//		表示用user_id

		/// <summary>
		/// Parameter order is the reverse of the field order: userId goes to display_id and
		/// serialCode to serial_code. So SendData("A1", "B2") sends display_id A1 and serial_code
		/// B2.
		/// </summary>
		public SendData(string userId, string serialCode) {
			this.serial_code	= serialCode;
			this.display_id		= userId;
		}
	}

	[System.Serializable]
	public class Response {
		public int Status;
		/// <summary>
		/// JsonUtility matches JSON keys to field names exactly, so this field must keep the
		/// spelling User_info to be filled from the reply.
		/// </summary>
		public UserInfo User_info;
	}

	[System.Serializable]
	public class UserInfo {
		public string user_id;// 引き継ぎ先のID
		public string user_name;// ユーザ名(ask仕様/ask仕様)
		public int user_level;// ユーザレベル(ask仕様)
		public int happy_point;//		ハッピーポイントの現在値(ask仕様)
		public int happy_point_max;//		ハッピーポイントの最大値(ask仕様)
		public int kitty_coins_num;//		キティコイン所持数(ask仕様)
		public int friend_point;//		フレンドポイント保有量(ask仕様/ask仕様)
		public int corde_set_id;//		コーデセットID(ask仕様)
		public int current_world_no;//		現在プレイしている世界のID(ask仕様/ask仕様)
		public string mutter;//		ひとことメッセージ(ask仕様)
		public string update_date;//		ユーザのデータ更新日(ask仕様)
		public string display_id;//		ユーザ表示名(ask仕様/ask仕様)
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

	public UserInfo user_info {
		get {
			return m_Response.User_info;
		}
	}

	#endregion

	protected override void SetRequestAPI() {
		m_RequestAPI = "device/change/confirmation";
	}

	protected override void SetPost() {
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson (m_SendData);
	}

	protected override void GetReturnData() {
		base.GetReturnData ();
		m_Response = JsonUtility.FromJson<Response> (m_JsonText);
	}

	public NWHandOverCodeCheck Connect(
		SendData sendData
		,Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null
		, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null) {
		m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}

}
