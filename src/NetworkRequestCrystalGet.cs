using UnityEngine;

/// <summary>
/// 成型クラス
/// クリスタル量
/// リクエスト
/// </summary>
public class NetworkRequestCrystalGet : NetworkRequestBase
{
	// 送信用
	private NWCrystalGet.SendData m_Param;

	// レスポンス用
	private NetworkRequestCrystalGet.Response m_ResponseData;

	/// <summary>
	/// レスポンスクラス
	/// </summary>
	public class Response: NetworkRequestBase.Response
	{
		/// <summary>
		/// Never assigned; the crystal counts are written into the player's items instead.
		/// </summary>
		public NWCrystalGet.CrystalList crystal;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestCrystalGet()
	{
		Debug.Log("call:CrystalGet.Constructor");
		// 送信用の作成
		m_Param = new NWCrystalGet.SendData();
		// 自殺設定
		m_Suicide = true;
	}

	/// <summary>
	/// リクエスト
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:CrystalGet.Request");
		// 生成
		NWCrystalGet nw = NetWorkHelper.Instance.GetNWClass<NWCrystalGet>();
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
		Debug.Log("call:CrystalGet.Perther");
		// 取得
		NWCrystalGet nw = networkBase as NWCrystalGet;
		this.m_ResponseData = new NetworkRequestCrystalGet.Response();

		// ステータスを取得する
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nw.response_code;

		// 同期
		UserDataManager.Instance.Items.Initialize_Crystal();

		// クリスタル情報を取得し格納
		for (int i = 0; i < nw.crystalInfo.Length; i++)
		{
			// Assumes crystalInfo is non-null; an empty array leaves the player with no crystals
			// recorded.
			UserDataManager.Instance.Items.SetCrystalData(nw.crystalInfo[i].crystal_id, nw.crystalInfo[i].crystal_num);
		}
	}

	/// <summary>
	/// 通信失敗時の処理
	/// </summary>
	/// <param name="status">Status.</param>
	/// <param name="networkBase">Network base.</param>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:CrystalGet.ErrorPerther");
		this.m_ResponseData = new NetworkRequestCrystalGet.Response();
		this.m_ResponseData.result_code = status;
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:CrystalGet.Destroy");
		if(m_NWObj == null)
		{
			return;
		}
		// 通信クラスを破棄
		NetWorkHelper.Instance.DelNWClass<NWCrystalGet>();
	}

	/// <summary>
	/// レスポンスを取得
	/// </summary>
	/// <value>The response.</value>
	public Response response { get { return m_ResponseData; } }
}
