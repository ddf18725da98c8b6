using UnityEngine;

/// <summary>
/// 成型クラス
/// リクエスト
/// </summary>
public class NetworkRequestClientChange : NetworkRequestBase
{
	// 送信用
	private NWClientChange.SendData m_Param;

	// レスポンス用
	private Response m_ResponseData;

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
	public NetworkRequestClientChange()
	{
		Debug.Log("call:ClientChange.Constructor");
		// The request body carries no fields, so nothing from the player's data is read at
		// construction time.
		m_Param = new NWClientChange.SendData();
		// 自殺設定
		m_Suicide = true;
	}

	/// <summary>
	/// リクエスト
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:ClientChange.Request");
		// 生成
		NWClientChange nw = NetWorkHelper.Instance.GetNWClass<NWClientChange>();
		if(nw != null)
		{
			// クライアント変更APIを叩く
			nw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}
		// Kept even when null, so Destroy can tell whether a network object was ever obtained and
		// skip releasing one.
		m_NWObj = nw;
	}

	/// <summary>
	/// 通信成功時の処理
	/// </summary>
	/// <param name="status">Status.</param>
	/// <param name="networkBase">Network base.</param>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:ClientChange.Perther");
		// 取得
		NWClientChange nw = networkBase as NWClientChange;
		// The response object is created here, so response stays null until either callback has
		// run.
		this.m_ResponseData = new NetworkRequestClientChange.Response();

		// ステータスを取得する
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nw.response_code;
		// 認証コードを取得する
		this.m_ResponseData.auth_code = nw.auth_code;
	}


	/// <summary>
	/// 通信失敗時の処理
	/// </summary>
	/// <param name="status">Status.</param>
	/// <param name="networkBase">Network base.</param>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:ClientChange.ErrorPerther");
		// A failed request still yields a response object, holding the status passed in by the
		// caller.
		this.m_ResponseData = new NetworkRequestClientChange.Response();
		this.m_ResponseData.result_code = status;
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:ClientChange.Destroy");
		// Nothing to release if Request never obtained a network object.
		if(m_NWObj == null)
		{
			return;
		}
		// 通信クラスを破棄
		NetWorkHelper.Instance.DelNWClass<NWClientChange>();
	}

	/// <summary>
	/// レスポンスを取得
	/// </summary>
	/// <value>The response.</value>
	public Response response { get { return m_ResponseData; } }
}
