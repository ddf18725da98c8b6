/*
 * Checks the daily login bonus with a password-only request and exposes the reply's campaign, its
 * per-day contents and its pickup images. Connect stores the request and posts it. SetPost adds
 * the access password and serializes the request. GetReturnData parses the reply into m_Response.
 * Entries in the contents and pickup arrays each carry a login_bonus_id that ties them to a
 * campaign, and IsLoop names the two values of is_loop.
 */
using System;
using UnityEngine;

/*
@brief 	毎日ログインボーナス
 */
 public class NWLoginBonusCheck : NetWorkBase 
{
	[System.Serializable]
	public class SendData : NetWorkBase.SendDataCommon{
	}
	
	//返答用Class
	[System.Serializable]
	public class Response {
		public int Status;
        public	LoginBonusInfo LoginBonus;			// 表示するログインボーナスのキャンペーン（	一回目dataのみのときはnull //
        public 	LoginBonusContents[] Contents;
        public 	LoginBonusPickups[] Pickup;			// ピックアップ
    }

	/// <summary>LoginBonusInfo.is_loop の値</summary>
	public static class IsLoop {
		/// <summary>
		/// Compare LoginBonusInfo.is_loop against these constants rather than against bare 0 and 1.
		/// </summary>
		public const int End = 0;		// 一周で終わり
		public const int Repeat = 1;	// 一周後も続ける
	}

	[System.Serializable]
	public class LoginBonusInfo {
		public	int 	login_bonus_id;			// ログインボーナスID
        public	int 	sort;					// 優先順位
        public	int 	titletext_id;			// タイトル
        public	string 	title_logo;				// ロゴ
	    public	int 	chara_id;				// キャラクター
        /// <summary>
        /// Filled from a JSON array whose length comes from the reply, so check Length before
        /// indexing into it.
        /// </summary>
        public	int[]	message_text_ids;		// 朝・昼・夕
        public	string 	end_message_text_id;	// プレゼント受け取り完了時のメッセージ
        public	int 	is_loop;				// 連続ログイン一周後も続けるかどうか
        public	string 	limit_text;				// 限定だという文字列
        public	string 	exist_start_date;		// いつから存在するか
        public	string	exist_end_date;			// いつまであるのか
        public	string 	install_check_date;		// このキャンペーンはインストールした日以降　いつからいつまで…みたいな。
        public	int 	is_buck_ground;			// 背景画像を表示するかどうか
		public  int 	is_filtering_user;

		/// <summary>
		/// Sets login_bonus_id to -1 instead of the default 0, so any instance made through this
		/// constructor carries -1 until the field is overwritten.
		/// </summary>
		public LoginBonusInfo(){
			login_bonus_id = -1;
		}
	}

	[System.Serializable]
	public class LoginBonusContents {
		public 	int 	master_id;			//遷移	テーブルのidのような何か。
		public 	int 	login_bonus_id;		//紐付け	データがどのログインボーナスに属するのか
		public 	int 	login_day;			// 何日目か
        public 	int 	category;			// アイテム種別 コイン1 キtぃ実 2とかそんな感じ
        public 	int 	item_id;			// アイテムID	10102 みたいな。キャラだったら 2,10102みたいな感じでカテゴリと含めて switch上等。
        public 	int 	count;				// 個数
        public	string 	text_id;				// いらない、filterで対応した。
        public	string 	message;				// リスト時表示メッセージ i18n
	}

	[System.Serializable]
	public class LoginBonusPickups {
		public int login_bonus_id;		// どのログインボーナスか
		public string image_path;		// 画像パス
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
	
	//ログインボーナスの情報
	public LoginBonusInfo login_bonus_info {
		// Returns the parsed campaign object as it is; the field comment says it can be null, so
		// check it before use.
		get {
			return m_Response.LoginBonus;
		}
	}

	//ログインボーナスの内容
	public LoginBonusContents[] login_bonus_contents {
		// Returns the parsed array as it is; nothing here filters its entries by login_bonus_id or
		// orders them by login_day.
		get {
			return m_Response.Contents;
		}
	}

	//ログインボーナスのピックアップ
	public LoginBonusPickups[] login_bonus_pickups {
		get {
			// Returns the same reply's pickup array; each entry names its campaign through
			// login_bonus_id and gives only an image path.
			return m_Response.Pickup;
		}
	}

	#endregion

	protected override void SetRequestAPI() {
		m_RequestAPI = "loginbonus/check";
	}

	protected override void SetPost() {
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson (m_SendData);
	}

	protected override void GetReturnData() {
		base.GetReturnData ();
		m_Response = JsonUtility.FromJson<Response> (m_JsonText);
	}

	public NWLoginBonusCheck Connect(
	SendData sendData
	,Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null
	, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null) {
	    m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}
}
