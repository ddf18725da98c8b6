using UnityEngine;

/// <summary>
/// おすすめちょこっとショップ商品ラインナップ取得
/// </summary>
public class NWRecommendShopLineup : NetWorkBase {

	/// <summary>
	/// 送信データClass(現在引数なし)
	/// </summary>
	[System.Serializable]
	public class SendData : SendDataCommon
	{
	}
	
	/// <summary>
	/// 商品情報ラインナップ要素
	/// </summary>
	[System.Serializable]
	public class LineupInfo
	{
		/// <summary>
		/// ラインナップID
		/// </summary>
		public int		shop_contents_id;
		
		/// <summary>
		/// バナー画像ID
		/// </summary>
		public int		icon_id;
		
		/// <summary>
		/// アイテム／セットID
		/// </summary>
		public int		set_id;
		
		/// <summary>
		/// 表示優先度
		/// </summary>
		public int		priority;
		
		/// <summary>
		/// 表示順
		/// </summary>
		public int		sort;

		/// <summary>
		/// 補足説明文
		/// </summary>
		public string	description;
		
		/// <summary>
		/// 通貨区分（1:ゲーム内通貨、2:リンゴ、3:ガシャ、4:ダイヤ）
		/// </summary>
		public int		price_type;
		
		/// <summary>
		/// 購入価格（price_type==3時はガシャID）
		/// </summary>
		public int		price_value;
		
		/// <summary>
		/// 購入可能最大数（0：無制限）
		/// </summary>
		public int		limit_num;
		
		/// <summary>
		/// 値引きタグ情報（0：なし　1：割引き　2：！！　3：！？）
		/// </summary>
		public int		sale_type;
		
		/// <summary>
		/// 値引き金額
		/// </summary>
		public int		sale_value;
		
		/// <summary>
		/// 商品ラインナップ有効開始日時
		/// </summary>
		public string	exist_start_date;
		
		/// <summary>
		/// 商品ラインナップ有効終了日時
		/// </summary>
		public string	exist_end_date;
		
		/// <summary>
		/// 曜日限定（0：制限無し、1〜7（日曜〜土曜）もしくは0〜6「日本形式」）
		/// </summary>
		public string	week_day;
		
		/// <summary>
		/// 日付限定（0：制限なし、1〜31日）
		/// </summary>
		public string	month_day;
		
		/// <summary>
		/// 出現開始時刻（0000-2359形式）
		/// </summary>
		public string	open_time;
		
		/// <summary>
		/// 出現終了時刻（0000-2359形式）
		/// </summary>
		public string	close_time;
		
		/// <summary>
		/// 開始後経過時刻（0〜23 00-24）※指定時刻を過ぎた時点で表示させる事、その際には　open_time、close_timeは24時以前に設定
		/// </summary>
		public string	biginner_hour;
		
		/// <summary>
		/// 購入フラグT：購入OK、F：購入NG
		/// </summary>
		public bool		buy_enable;
		
		/// <summary>
		/// ユーザー持ち購入数
		/// </summary>
		public int		buy_num;
		
		/// <summary>
		/// ユーザー含め残り購入数（0：制限無）
		/// </summary>
		public int		rest_buy;
	}
	
	/// <summary>
	/// セット内容要素
	/// </summary>
	[System.Serializable]
	public class SetInfo
	{
		/// <summary>
		/// セットID
		/// </summary>
		public int		set_id;
		
		/// <summary>
		/// カテゴリ
		/// </summary>
		public int		category;
		
		/// <summary>
		/// アイテムID
		/// </summary>
		public int		item_id;
		
		/// <summary>
		/// 個数
		/// </summary>
		public int		count;
	}
	
	/// <summary>
	/// 受信データClass(待受クラスのみ定義)
	/// </summary>
	[System.Serializable]
	public class Response
	{
		/// <summary>
		/// レスポンスステータス
		/// </summary>
		public int		Status;

		/// <summary>
		/// 商品ラインナップリスト
		/// </summary>
		public LineupInfo[]	List;
		
		/// <summary>
		/// セット内容リスト
		/// </summary>
		public SetInfo[]	SetContents;
		
		/// <summary>
		/// 表示可能個数
		/// </summary>
		public int[]	tab_sale;
		
		/// <summary>
		/// 表示可能個数
		/// </summary>
		public int[]	tab_limit;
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
		// This holds a server value only after the reply is parsed.
		get { return m_Response.Status; }
	}
	
	/// <summary>
	/// 商品ラインナップリストSetter
	/// </summary>
	public LineupInfo[] lineup
	{
		// The lineup entries link to set_contents through set_id. Several SetInfo rows can share
		// one set_id.
		get { return m_Response.List; }
	}
	
	/// <summary>
	/// セット内容リストSetter
	/// </summary>
	public SetInfo[] set_contents
	{
		// This can be null if the server omits SetContents. Filter it by set_id to list the
		// contents of one lineup entry.
		get { return m_Response.SetContents; }
	}

	/// <summary>
	/// 表示可能個数
	/// </summary>
	public int[] tab_sale
	{
		// Both tab arrays are passed through as the server sends them. Their length and indexing
		// are set by the server.
		get { return m_Response.tab_sale; }
	}
	
	/// <summary>
	/// 表示可能個数
	/// </summary>
	public int[] tab_limit
	{
		get { return m_Response.tab_limit; }
	}

	/// <summary>
	/// APIのURLを登録(継承先で定義する)
	/// </summary>
	protected override void SetRequestAPI()
	{
		// This is the list endpoint that pairs with gshop/recommend/buy.
		m_RequestAPI = "gshop/recommend/list";
	}
	
	/// <summary>
	/// 送信データ整形
	/// </summary>
	protected override void SetPost ()
	{
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		// SendData has no fields of its own, so the body carries only the inherited password.
		m_PostData = JsonUtility.ToJson(m_SendData);
	}
	
	/// <summary>
	/// 受信データ整形
	/// </summary>
	protected override void GetReturnData ()
	{
		base.GetReturnData();
		// week_day, month_day and the time fields arrive as strings. They must be parsed by the
		// caller, not here.
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
	}
	
	/// <summary>
	/// APIと通信
	/// </summary>
	/// <param name="sendData">Send data.</param>
	public NWRecommendShopLineup Connect(SendData sendData, System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess=null,System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure=null)
	{
		// Assign this before Post, even though it is empty, because SetPost writes the password
		// into it.
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}
}
