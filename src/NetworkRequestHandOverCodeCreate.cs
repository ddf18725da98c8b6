/*
 * Asks the server to issue a hand-over serial code for a display id and returns it in the
 * response. Request connects the NWHandOverCodeCreate object from NetWorkHelper. Perther copies
 * the code and result, ErrorPerther records only the status, and Destroy returns the network
 * object when one was obtained.
 */
using App;

//------------------------------------------------------------------------------------/
//
// 引き継ぎコード　作成　リクエスト
//
//------------------------------------------------------------------------------------/
public class NetworkRequestHandOverCodeCreate:NetworkRequestBase
{
	//--------------------------------------------------/
	// メンバ変数
	//--------------------------------------------------/　
	private NWHandOverCodeCreate.SendData m_Param = null;

	/** 成功時のレスポンスデータ. */
	private Response m_ResponseData = null;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public NetworkRequestHandOverCodeCreate(string display_id)
	{
		Debug.Log("call:HandOverCodeCreate.Constructor");
		// display_id is the only value sent.
		this.m_Param = new NWHandOverCodeCreate.SendData(display_id);
		
		// シーン越しで使わずにインスタンス自身が管理する
		this.m_Suicide = true;
	}
	
	/// <summary>
	/// リクエスト送信.
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:HandOverCodeCreate.Request");
		NWHandOverCodeCreate request = null;
		request = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWHandOverCodeCreate>();
		if(request != null)
		{
			// If NetWorkHelper returns null, nothing is sent and Destroy will skip the release.
			request.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		this.m_NWObj = request;
	}
	
	/// <summary>
	/// リクエストの結果取得.
	/// </summary>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:HandOverCodeCreate.Perther");
		NWHandOverCodeCreate tmp = networkBase as NWHandOverCodeCreate;
		this.m_ResponseData = new Response();
		// The server code is cast to the status enum before the serial code is read.
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmp.response_code);

		// m_ResponseData にデータ詰め込む
		this.m_ResponseData.serial_code = tmp.serial_code;
	}
	
	/// <summary>
	/// リクエストの結果取得+エラー発生の場合用.
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:HandOverCodeCreate.ErrorPerther");
		this.m_ResponseData = new Response();
		// serial_code stays null on error, so check result_code before using it.
		this.m_ResponseData.result_code = status;
	}

	/// <summary>
	/// パケット削除(SuicideがTrue、かつコールバック呼出し後に自動で呼び出される).
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:HandOverCodeCreate.Destroy");
		if(null == this.m_NWObj)
		{
			return;
		}
		// Runs only when Request stored a network object.
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWHandOverCodeCreate>();
	}
	
	/// <summary>
	/// アクセッサ
	/// </summary>
	public Response response
	{
		get
		{
			return this.m_ResponseData;
		}
	}

	/// <summary>
	/// レスポンスデータ.
	/// </summary>
	public class Response : NetworkRequestBase.Response
	{
		/// <summary>
		/// Set only by Perther; null after an error.
		/// </summary>
		public string serial_code;
		public Response(){}
	}
}
