using UnityEngine;
using System;

/// <summary>
/// Request class for verifying a purchase on the purchase/android endpoint. It sends the receipt,
/// the currency and the displayed price, and receives updated user info.
/// </summary>
public class NWPurchase : NetWorkBase {

	/// <summary>
	/// 送信データClass
	/// </summary>
	[System.Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary>
		/// 購入確認用データ
		/// </summary>
		public string		purchase;

		/// <summary>
		/// 購入通貨種別
		/// </summary>
		public string		currency_code;

		/// <summary>
		/// 表示価格（検算用）
		/// </summary>
		public string		store_price;
		
		/// <summary>
		/// 送信データ初期化
		/// </summary>
		/// <param name="encoded_receipt">購入確認用データ</param>
		/// <param name="currency">通貨識別コード</param>
		/// <param name="price">表示金額（検算用）</param>
		public SendData( string encoded_receipt, string currency,string price )
		{
			// The receipt string is forwarded without any change. Any encoding it needs must
			// already be applied by the caller.
			purchase = encoded_receipt;
			currency_code = currency;
			// The price goes as the store's display string rather than a number, so formatting
			// depends on the store and locale. The comment above marks it as a cross-check value.
			store_price	 = price;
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
		// This only holds a server value after GetReturnData.
		get { return m_Response.Status; }
	}

	/// <summary>
	/// ユーザー情報Setter
	/// </summary>
	public UserInfo user_info
	{
		// This can be null if the server omits User_info, for example on a failure status.
		get { return m_Response.User_info; }
	}
	
	/// <summary>
	/// APIのURLを登録(継承先で定義する)
	/// </summary>
	protected override void SetRequestAPI()
	{
		// This endpoint is the purchase/android path. NWPurchaseAu uses purchase/au, with
		// different field names.
		m_RequestAPI = "purchase/android";
	}
	
	/// <summary>
	/// 送信データ整形
	/// </summary>
	protected override void SetPost ()
	{
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		// The password is set just before serializing, so the send data built by the caller does
		// not need it.
		m_PostData = JsonUtility.ToJson(m_SendData);
	}
	
	/// <summary>
	/// 受信データ整形
	/// </summary>
	protected override void GetReturnData ()
	{
		base.GetReturnData();
		// The base class runs first, then the reply text is mapped onto Response by field name.
		m_Response	=	JsonUtility.FromJson< Response >(m_JsonText);
	}

	/// <summary>
	/// APIと通信
	/// </summary>
	/// <param name="sendData">Send data.</param>
	public NWPurchase Connect(SendData sendData, System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess=null,System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure=null)
	{
		// SetPost reads m_SendData, so it must be stored before Post is called.
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}
}
