using UnityEngine;
using System;

/// <summary>
/// Request class for verifying a purchase on the purchase/au endpoint. It sends a receipt and a
/// signature, and receives updated user info.
/// </summary>
public class NWPurchaseAu : NetWorkBase {

	/// <summary>
	/// 送信データClass
	/// </summary>
	[System.Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary>
		/// 購入確認用データ
		/// </summary>
		public string		sel_purchase;

		/// <summary>
		/// 購入署名データ
		/// </summary>
		public string		sel_signature;

		/// <summary>
		/// 通貨識別コード
		/// </summary>
		public string		currency;
		
		/// <summary>
		/// 送信データ初期化
		/// </summary>
		/// <param name="receipt">購入確認用データ</param>
		/// <param name="signature">購入署名データ</param>
		/// <param name="currency_code">通貨識別コード</param>
		public SendData( string receipt, string signature, string currency_code )
		{
			// The JSON keys here are sel_purchase, sel_signature and currency. They differ from
			// NWPurchase's keys, so the two send classes cannot be swapped.
			sel_purchase = receipt;
			sel_signature = signature;
			// This sends only a currency code and no price, unlike NWPurchase.
			currency 	  = currency_code;
		}
	}
	
	/// <summary>
	/// ユーザー情報Class
	/// </summary>
	[System.Serializable]
	public class UserInfo
	{
		/// <summary>
		/// モード（不明）
		/// </summary>
		public long			mode;
		
		/// <summary>
		/// ユーザーID
		/// </summary>
		public string		password;
		
		/// <summary>
		/// ユーザー検索用ID
		/// </summary>
		public string		display_id;
		
		/// <summary>
		/// ユーザー名
		/// </summary>
		public string		user_name;
		
		/// <summary>
		/// レベル
		/// </summary>
		public int			user_level;
		
		/// <summary>
		/// ポイント
		/// </summary>
		public int			exp_point;
		
		/// <summary>
		/// ハピネスポイント
		/// </summary>
		public int			happy_point;

		/// <summary>
		/// ハピネスポイント最大
		/// </summary>
		public int			happy_point_max;

		/// <summary>
		/// ゲーム内通貨
		/// </summary>
		public int			kitty_coins_num;

		/// <summary>
		/// りんご
		/// </summary>
		public int			apples_num;
		
		/// <summary>
		/// ダイヤ
		/// </summary>
		public int			kitty_gems_num;

		/// <summary>
		/// 行動回復後
		/// </summary>
		public int			movable_count_remain;
		
		/// <summary>
		/// 行動回数最大
		/// </summary>
		public int			movable_count_max;
		
		/// <summary>
		/// 現在着せ回し
		/// </summary>
		public int			current_coordi_no;
		
		/// <summary>
		/// 現在World番号
		/// </summary>
		public  int         current_world_no;
		
		/// <summary>
		/// つぶやき
		/// </summary>
		public string		mutter;
	}

	/// <summary>
	/// 受信データClass
	/// </summary>
	[System.Serializable]
	public class Response
	{
		/// <summary>
		/// レスポンスステータス
		/// </summary>
		public int		Status;

		/// <summary>
		/// ユーザー情報
		/// </summary>
		public UserInfo	User_info;
	}

	// Send data
	private SendData		m_SendData;
	
	// Response data
	[SerializeField] private Response m_Response;
	
	/// <summary>
	/// レスポンスステータスSetter
	/// </summary>
	public int response_code
	{
		// This holds a server value only after a response has been parsed.
		get { return m_Response.Status; }
	}

	/// <summary>
	/// ユーザー情報Setter
	/// </summary>
	public UserInfo user_info
	{
		// This can be null when the reply lacks User_info. Check it before reading the balances.
		get { return m_Response.User_info; }
	}
	
	/// <summary>
	/// APIのURLを登録(継承先で定義する)
	/// </summary>
	protected override void SetRequestAPI()
	{
		// This endpoint is the purchase/au path. Each store flow has its own URL and its own
		// payload shape.
		m_RequestAPI = "purchase/au";
	}
	
	/// <summary>
	/// 送信データ整形
	/// </summary>
	protected override void SetPost ()
	{
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		// Attach the current password, then serialize all public fields of SendData.
		m_PostData = JsonUtility.ToJson(m_SendData);
	}
	
	/// <summary>
	/// 受信データ整形
	/// </summary>
	protected override void GetReturnData ()
	{
		base.GetReturnData();
		// Unmatched or missing JSON keys leave their fields at the default values.
		m_Response	=	JsonUtility.FromJson< Response >(m_JsonText);
	}

	/// <summary>
	/// APIと通信
	/// </summary>
	/// <param name="sendData">Send data.</param>
	public NWPurchaseAu Connect(SendData sendData, System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess=null,System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure=null)
	{
		// Assign this before Post, because the body is built from m_SendData.
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}
}
