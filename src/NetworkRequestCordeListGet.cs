using UnityEngine;

/// <summary>
/// 成型クラス
/// リクエスト
/// </summary>
public class NetworkRequestCordeListGet : NetworkRequestBase
{
	// '送信用
	private NWCordeListGet.SendData m_Param;

	// ゲット用
	private NetworkRequestCordeListGet.Response m_ResponseData;

	/// <summary>
	/// レスポンスクラス
	/// </summary>
	public class Response: NetworkRequestBase.Response
	{
		public string auth_code;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestCordeListGet()
	{
		Debug.Log("call:CordeListGet.Constructor");
		// 送信用の作成
		m_Param = new NWCordeListGet.SendData();
		// 自殺設定
		m_Suicide = true;
	}

	/// <summary>
	/// リクエスト
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:CordeListGet.Request");
		// 生成
		NWCordeListGet nw = NetWorkHelper.Instance.GetNWClass<NWCordeListGet>();
		if(nw != null)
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
		Debug.Log("call:CordeListGet.Perther");
		// 取得
		NWCordeListGet nw = networkBase as NWCordeListGet;
		this.m_ResponseData = new NetworkRequestCordeListGet.Response();

		// ステータスを取得する
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nw.response_code;
		// 洋服パーツ情報を初期化
		UserDataManager.Instance.Items.ClearAvatarPartsData();
		// Assumes corde_list is non-null; the list is cleared first, so the local parts data is
		// replaced rather than merged.
		for(int i = 0; i < nw.corde_list.Length; ++i)
		{
			// The false flag is passed for every entry from this full list refresh.
			UserDataManager.Instance.Items.AddAvatarPartsData(nw.corde_list[i], false);
		}

	}

	/// <summary>
	/// 通信失敗時の処理
	/// </summary>
	/// <param name="status">Status.</param>
	/// <param name="networkBase">Network base.</param>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:CordeListGet.ErrorPerther");
		this.m_ResponseData = new NetworkRequestCordeListGet.Response();
		this.m_ResponseData.result_code = status;
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:CordeListGet.Destroy");
		if(m_NWObj == null)
		{
			return;
		}
		// 通信クラスを破棄
		NetWorkHelper.Instance.DelNWClass<NWCordeListGet>();
	}

	/// <summary>
	/// レスポンスを取得
	/// </summary>
	/// <value>The response.</value>
	public Response response { get { return m_ResponseData; } }
}
