/*
 * Posts an auth code to the server and keeps the user record it sends back. Connect stores the
 * SendData and posts it. SetPost writes the access password onto the request and turns it into
 * JSON. GetReturnData parses the reply into m_Response, whose status and User_info are exposed
 * through the two properties.
 */
using System;
using UnityEngine;

/**
@brief ゲーム内切替完了API
*/
public class NWInitChange : NetWorkBase {
    [System.Serializable]
    public class SendData : NetWorkBase.SendDataCommon{
		/// <summary>
		/// This is the only payload field besides the password that SetPost fills, and it is sent
		/// under the key auth_code.
		/// </summary>
		public string auth_code;

		public SendData(string AuthCode) {
			this.auth_code = AuthCode;
		}
	}

	[System.Serializable]
	public class Response {
		public int Status;
		public UserInfo User_info;
	}

	[System.Serializable]
	public class UserInfo {
		/// <summary>
		/// Declared as long, unlike the int mode in the registration reply, so a value beyond the
		/// int range still parses here.
		/// </summary>
		public long mode;
		public string user_id;
		public string user_name;
		public int user_level;
		public int exp_point;
		public int kitty_coins_num;
		public int apples_num;
		public int kitty_gems_num;
		public int movable_count_remain;
		public int movable_count_max;
		public int current_coordi_no;		//現在コーデID
		public int current_world_no;		//現在プレイしている世界ID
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

    public UserInfo user_info {
        get
        {
			return m_Response.User_info;
		}
	}

	#endregion

	protected override void SetRequestAPI() {
		m_RequestAPI = "initChange.php";
	}

	protected override void SetPost() {
        m_SendData.password = UserDataManager.Instance.AccessPassword;
        m_PostData = JsonUtility.ToJson (m_SendData);
	}

	protected override void GetReturnData() {
		base.GetReturnData ();
		m_Response = JsonUtility.FromJson<Response> (m_JsonText);
	}

	public NWInitChange Connect(
        SendData sendData
        ,Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null
        , Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null) {
        m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}

}
