/*
 * Logs in with only the access password as payload and exposes the user record, a count, the
 * server time string and a bonus check value from the reply. Connect stores the empty SendData,
 * sets the callbacks and posts. SetPost stamps the password onto the request and serializes it.
 * GetReturnData parses the reply into m_Response, which every property reads.
 */
using System;
using UnityEngine;

/*
@brief 	ゲーム基本情報取得API(ログイン)
 */
 public class NWLogin : NetWorkBase 
{
	/// <summary>
	/// Declares no fields of its own, so the body carries only what SendDataCommon holds, including
	/// the password written in SetPost.
	/// </summary>
	[System.Serializable]
	public class SendData : NetWorkBase.SendDataCommon{
	}
	
	//返答用Class
	[System.Serializable]
	public class Response {
		public int Status;
        public int GoodCount;
		public UserInfo User_info;
		public string DateTime;
		public int Bonus30Diff;
	}

	[System.Serializable]
	public class UserInfo {
		public string 	user_id;				//	CK:ゲーム内アカウントのユーザーID
		/// <summary>
		/// Declared as long, matching the mode in the switch reply, so large values parse without
		/// overflow.
		/// </summary>
		public long  	mode;								
		/// <summary>
		/// The reply's password is only stored here; SetPost sends UserDataManager's
		/// AccessPassword, not this field.
		/// </summary>
		public string 	password;
		public string 	display_id;				//	CK:ユーザ表示名
		public string 	user_name;				//	CK:ユーザの招き名
		public int 		user_level;				//	CK:ユーザ時鍵レベル
		public int 		exp_point;				//	RV:ユーザの現在の財産（時鍵）
		public int 		happy_point;			//	RV:ハッピーポイントの現在値
		public int 		happy_point_max;		//	CK:ハッピーポイントの最大値
		public int 		kitty_coins_num;		//	RV:ユーザの現在の所持キティコイン量
		public int		apples_num;				//	RV:りんご所持数
		public int 		kitty_gems_num;			//	RV:ユーザの現在の所持無料キティジェム量
		public int 		payment_gems_num;		//	RV:ユーザの現在の所持有料キティジェム量
		public int 		movable_count_remain;	//	RV:現在の残り回数
		public int 		movable_count_max;						//	RV:残り回数の最大値
		public int		dice_ticket_num;		//	ダイスチケット数
		public string 	last_movable_count_update;
		public int 		current_coordi_no;		//現在コーデID
		public int 		current_world_no;		//現在プレイしている世界ID
		public int 		friend_point;			//	RV:フレンドポイント保有量
		public int 		gacha_ticket;			//	ガチャのチケット数
		public int 		tutorial_num;			// いま何回目のチュートリアルをしているのか
		public int 		tutorial_end;			//	チュートリアルやったかどうか
		public string	mutter;					// ひとことコメント
		public string	create_date;
	}

	SendData m_SendData;
	
	[SerializeField]
	Response m_Response;
	
	#region プロパティ
	
	//通信ステータス
	public int response_code {
		get {
			return m_Response.Status;
		}
	}
	
	//プレイヤ情報
	public UserInfo user_info {
		get {
			return m_Response.User_info;
		}
	}
    
    //加盟いいね数
	public int good_count{
		get{
			return m_Response.GoodCount;
		}
	}

	//サーバー時間
	public string server_time{
		// Returned as the raw string from the DateTime key, so callers must parse it themselves.
		get{
			return m_Response.DateTime;
		}
	}

	// \3000以上加入した場合のマスター更新のチェックフラグ
	public int bonus_30_diff{
		// Passed through as the int from Bonus30Diff; nothing in this class interprets it.
		get{
			return m_Response.Bonus30Diff;
		}
	}

	#endregion

	protected override void SetRequestAPI() {
		m_RequestAPI = "user/login";
	}

	protected override void SetPost() {
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson (m_SendData);
	}

	protected override void GetReturnData() {
		base.GetReturnData ();
		m_Response = JsonUtility.FromJson<Response> (m_JsonText);
	}

	public NWLogin Connect(
	SendData sendData
	,Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null
	, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null) {
	    m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}
}
