using System;
using UnityEngine;
using App;


/// <summary>
/// ログインボーナス取得
/// </summary>
public class NWLoginBonusGet : NetWorkBase
{
	// ----------------------------------------------- [ GET / SET ]

	private SendData m_SendData = null;

	/// <summary>
	/// レスポンスパラメータ
	/// </summary>
	[SerializeField] private Response m_Response = null;



	// ----------------------------------------------- [ プロパティ ]

	/// <summary>
	/// レスポンスコード
	/// </summary>
	public int response_code { get { return m_Response.Status; } }

	/// <summary>
	/// ログイン情報
	/// </summary>
	public LoginBonusInfo login_bonus_info { get { return m_Response.LoginBonus; } }

	/// <summary>
	/// ログインボーナス情報
	/// </summary>
	public LoginBonusContents[] login_bonus_contents { get { return m_Response.Contents; } }

	/// <summary>
	/// フレンドボーナス情報
	/// </summary>
	public FriendBonusInfo friend_bonus { get { return m_Response.FriendBonus; } }

	/// <summary>
	/// 日数
	/// </summary>
	public int last_day { get { return m_Response.LastDay; } }


	// ----------------------------------------------- [ 通信を行う為の設定 ]

	/// <summary>
	/// APIの設定をする
	/// </summary>
	protected override void SetRequestAPI()
	{
		// Relative endpoint path; how it joins the server address is left to NetWorkBase.
		this.m_RequestAPI = "loginbonus/get";
	}

	/// <summary>
	/// POST送信のデータを設定
	/// </summary>
	protected override void SetPost()
	{
		// Runs when Post builds the body, so m_SendData must already be set by Connect, or this
		// line throws. The password is read at send time, not when SendData is built.
		m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
		// JsonUtility writes only public serializable fields. Field names become the JSON keys, so
		// renaming a SendData field changes the wire format.
		m_PostData = JsonUtility.ToJson( m_SendData );
	}

	/// <summary>
	/// 電文が戻って来た後の共通処理
	/// </summary>
	protected override void GetReturnData()
	{
		// The base class fills m_JsonText before this parse, so this call must stay first.
		base.GetReturnData();
		// Until this runs, m_Response stays null and every property above throws. Keys missing
		// from the JSON leave their fields at default values (0, null) and raise no error.
		this.m_Response = JsonUtility.FromJson<Response>(this.m_JsonText);
	}
	// ----------------------------------------------- [ 送信用パラメータ ]

	[Serializable]
	public class SendData : NetWorkBase.SendDataCommon
	{
		// ログインボーナスID
		public int login_bonus_id;

		/// <summary>
		/// The ID is the only payload besides the password added in SetPost.
		/// </summary>
		public SendData(int loginBonusId)
		{
			this.login_bonus_id = loginBonusId;
		}
	}

	/// <summary>
	/// 通信を開始する
	/// </summary>
	public NWLoginBonusGet Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		// 送信データを設定
		this.m_SendData = sendData;

		// Callbacks are registered before Post so that a reply arriving at once still finds them.
		SetAction(onSuccess, onFailure);
		// The request body is built inside Post through SetPost, which reads the m_SendData set
		// just above.
		Post();
		// Returning this lets the caller keep the instance and read the response properties after
		// the callback.
		return this;
	}

	// ----------------------------------------------- [ 引き渡し専用パラメータ ]

	[Serializable]
	public class Response
	{
		// レスポンスコード
		public int Status;
		// ログイン情報
		public LoginBonusInfo LoginBonus;
		// ログインボーナス情報
		public LoginBonusContents[] Contents;
		// フレンドボーナス情報
		public FriendBonusInfo FriendBonus;
		// 日数
		public int LastDay;
	}
	/// <summary>
	/// Field names must match the server keys exactly. message_text_ids is an int and
	/// end_message_text_id is a string, so a value of the other JSON type will not fill them.
	/// </summary>
	[Serializable]
	public class LoginBonusInfo
	{
		// ログインボーナスID
		public int login_bonus_id;
		// ソートID
		public int sort;
		// タイトルテキストID
		public int titletext_id;
		// タイトルロゴパス
		public string title_logo;
		// キャラID
		public int chara_id;
		// メッセージテキストID
		public int message_text_ids;
		// 終了メッセージテキストID
		public string end_message_text_id;
		// ループするか
		public int is_loop;
		// 存在期間開始日
		public string exist_start_date;
		// 存在期間終了日
		public string exist_end_date;
		// インストール日確認する日数
		public string install_check_date;
		// 背景柄の表示タイプ
		public int is_buck_ground;
		// フィルタリングを使うか
		public int is_filtering_user;
		// 発色
		public int color_id;
		// 日付の表示シートのタイプ
		public int sheet_type;
	}

	/// <summary>
	/// One entry per reward; login_day says which day of the bonus it belongs to.
	/// </summary>
	[Serializable]
	public class LoginBonusContents
	{
		// マスタID
		public int master_id;
		// ログインボーナスID
		public int login_bonus_id;
		// ログイン日
		public int login_day;
		// ログインボーナスアイテム種別
		public int category;
		// ログインボーナスアイテムID
		public int item_id;
		// ログインボーナス個数
		public int count;
		// ログインテキストナビゲートID
		public int text_id;
		// ログインボーナスメッセージ
		public string message;
	}

	/// <summary>
	/// Parsed as a nested object; its fields stay at their defaults when the server omits a key.
	/// </summary>
	[Serializable]
	public class FriendBonusInfo
	{
		// ユーザーID
		public int user_id;
		// 受け取ることができるキティコインの数
		public int kitty_coins_num;
		// 受け取ることができるりんごの数
		public int apples_num;
		// いいねボーナス
		public int good_count;
		// メッセージボーナス
		public int contact_count;
		// フレンドポイント
		public int friend_point;
		// 収穫の手伝い人数
		public int harvest_friend_count;
		// 更新日
		public string update_date;
		// 作成日
		public string create_date;
		// 削除フラグ
		public int delete_flag;
	}
}
