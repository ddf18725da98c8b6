using UnityEngine;

/// <summary>
/// 成型クラス
/// リクエスト
/// </summary>
public class NetworkRequestCordeShopBuy : NetworkRequestBase
{
	// 送信用
	private NWCordeShopBuy.SendData m_Param;

	// レスポンス用
	private NetworkRequestCordeShopBuy.Response m_ResponseData;

	/// <summary>
	/// レスポンスクラス
	/// </summary>
	public class Response: NetworkRequestBase.Response
	{
		public string auth_code;
		/// <summary>
		/// Declared but never filled in by this request; only result_code is set.
		/// </summary>
		public MasterData.MasterCordeShopItemsData[] items_list;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestCordeShopBuy(int[] item_ids)
	{
		Debug.Log("call:CordeShopBuy.Constructor");
		// 送信用の作成
		m_Param = new NWCordeShopBuy.SendData(item_ids);
		// 自殺設定
		m_Suicide = true;
	}

	/// <summary>
	/// リクエスト
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:CordeShopBuy.Request");
		// 生成
		NWCordeShopBuy nw = NetWorkHelper.Instance.GetNWClass<NWCordeShopBuy>();
		if (nw != null)
		{
			nw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}
		m_NWObj = nw;
	}

	/// <summary>
	/// 通信成功時の処理
	/// </summary>
	/// <param name="status">Status.</param>
	/// <param name="networkBase">Network base.</param>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:CordeShopBuy.Perther");
		// 取得
		NWCordeShopBuy nw = networkBase as NWCordeShopBuy;
		this.m_ResponseData = new NetworkRequestCordeShopBuy.Response();

		// ステータスを取得する
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nw.response_code;
	}

	/// <summary>
	/// 通信失敗時の処理
	/// </summary>
	/// <param name="status">Status.</param>
	/// <param name="networkBase">Network base.</param>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:CordeShopBuy.ErrorPerther");
		this.m_ResponseData = new NetworkRequestCordeShopBuy.Response();
		this.m_ResponseData.result_code = status;
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:CordeShopBuy.Destroy");
		if(m_NWObj == null)
		{
			return;
		}
		// 通信クラスを破棄
		NetWorkHelper.Instance.DelNWClass<NWCordeShopBuy>();
	}

	/// <summary>
	/// レスポンスを取得
	/// </summary>
	/// <value>The response.</value>
	public Response response { get { return m_ResponseData; } }
}
