using UnityEngine;

/// <summary>
/// Request class for buying a recommend-shop item. The response holds only a status.
/// </summary>
public class NWRecommendBuy : NetWorkBase {
	/// <summary>
	/// 送信データClass(待受クラスのみ定義)
	/// </summary>
	[System.Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary>
		/// shop_contents_id
		/// </summary>
		public		int		shop_contents_id;
		
		/// <summary>
		/// count
		/// </summary>
		public		int		count;

		/// <summary>
		/// 送信データ初期化
		/// </summary>
		/// <param name="shopContentsId">ショップコンテンツID</param>
		/// <param name="countBuy">購入数</param>
		public SendData( int shopContentsId, int countBuy )
		{
			// shop_contents_id matches LineupInfo.shop_contents_id from NWRecommendShopLineup.
			shop_contents_id = shopContentsId;
			// The count is sent unchecked. Limits such as LineupInfo.limit_num and rest_buy are
			// enforced by the server.
			count = countBuy;
		}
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
		// This is valid only after GetReturnData.
		get { return m_Response.Status; }
	}
	
	/// <summary>
	/// APIのURLを登録(継承先で定義する)
	/// </summary>
	protected override void SetRequestAPI()
	{
		// This is the buy endpoint that pairs with gshop/recommend/list in NWRecommendShopLineup.
		m_RequestAPI = "gshop/recommend/buy";
	}
	
	/// <summary>
	/// 送信データ整形
	/// </summary>
	protected override void SetPost ()
	{
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		// The password is filled in here, so callers only supply the item and the count.
		m_PostData = JsonUtility.ToJson(m_SendData);
	}
	
	/// <summary>
	/// 受信データ整形
	/// </summary>
	protected override void GetReturnData ()
	{
		base.GetReturnData();
		// Only Status is read from the reply. Any other keys are ignored.
		m_Response	=	JsonUtility.FromJson< Response >(m_JsonText);
	}
	
	/// <summary>
	/// APIと通信
	/// </summary>
	/// <param name="sendData">Send data.</param>
	public NWRecommendBuy Connect(SendData sendData, System.Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess=null,System.Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure=null)
	{
		// Store this before Post, since SetPost dereferences it.
		m_SendData = sendData;
		SetAction(onSuccess, onFailure);
		Post();
		return this;
	}
}
