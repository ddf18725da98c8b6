/*
 * Registers a new user with a name, starting outfit ids and a mode value, and keeps the user
 * record the server returns. Connect stores the request before posting, so SetPost can add the
 * access password and serialize it. GetReturnData parses the reply into m_Response, which the two
 * properties read.
 */
using System;
using UnityEngine;

/**
@brief 初回登録API
@note 初回起動時に初回登録を行う
*/
public class NWInitReg : NetWorkBase {

	[System.Serializable]
	public class SendData : NetWorkBase.SendDataCommon{
		public string user_name;		//ユーザの招き名
		public int[] default_corde;	//プレイヤの所持コーデ
		public int mode;	//中旬か下旬かによって初期表示が変わる
		
		/// <summary>
		/// Arguments map in order to user_name, default_corde and mode. The array is stored by
		/// reference, so any change made to it before SetPost runs changes what is sent.
		/// </summary>
		public SendData(string Name ,int[] Corde,int Mode) {
			this.user_name	= Name;
			this.default_corde	= Corde;
			this.mode = Mode;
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
		/// Declared as int here, while the login and switch replies declare mode as long.
		/// </summary>
		public int mode;
		public string user_id;				//	CK:ゲーム内アカウントのユーザーID
		public string display_id;			//	CK:ユーザ表示名
		public string user_name;			//	CK:ユーザの招き名
		public int user_level;				//	CK:ユーザ時鍵レベル
		public int exp_point;				//	RV:ユーザの現在の財産（時鍵）
		public int kitty_coins_num;			//	RV:ユーザの現在の所持キティコイン量
		public int apples_num;				//	RV:ユーザの現在の所持りんご量
		public int kitty_gems_num;			//	RV:ユーザの現在の所持無料キティジェム量
		public int movable_count_remain;	//	RV:現在の残り回数
		public int movable_count_max;						//	RV:残り回数の最大値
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

    public UserInfo user_info
    {
        get
        {
			return m_Response.User_info;
		}
	}

	#endregion

	protected override void SetRequestAPI() {
		m_RequestAPI = "user/entry";
	}

	protected override void SetPost() {
        m_SendData.password = UserDataManager.Instance.AccessPassword;
        m_PostData = JsonUtility.ToJson (m_SendData);
	}

	protected override void GetReturnData() {
		base.GetReturnData ();
		m_Response = JsonUtility.FromJson<Response> (m_JsonText);
	}

	public NWInitReg Connect(
        SendData sendData
        ,Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null
		, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null) {
        m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}

}
