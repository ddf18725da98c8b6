/*
 * Asks the server whether a hand-over code exists for a user id and serial code, and returns the
 * user_info it sends back. Request connects the NWHandOverCodeCheck object from NetWorkHelper to
 * the base class callbacks. Perther or ErrorPerther fill the response, and Destroy releases the
 * object.
 */
using App;

//------------------------------------------------------------------------------------/
//
// 引き継ぎコード　存在確認　リクエスト
//
//------------------------------------------------------------------------------------/
public class NetworkRequestHandOverCodeCheck:NetworkRequestBase
{
	//--------------------------------------------------/
	// メンバ変数
	//--------------------------------------------------/　
	private NWHandOverCodeCheck.SendData m_Param = null;

	/** 成功時のレスポンスデータ. */
	private Response m_ResponseData = null;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public NetworkRequestHandOverCodeCheck(string userId, string serialCode)
	{
		Debug.Log("call:HandOverCodeCheck.Constructor");
		// Both strings go into the send data unchanged.
		this.m_Param = new NWHandOverCodeCheck.SendData(userId, serialCode);
		
		// シーン越しで使わずにインスタンス自身が管理する
		this.m_Suicide = true;
	}
	
	/// <summary>
	/// リクエスト送信.
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:HandOverCodeCheck.Request");
		NWHandOverCodeCheck request = null;
		request = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWHandOverCodeCheck>();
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
		Debug.Log("call:HandOverCodeCheck.Perther");
		NWHandOverCodeCheck tmp = networkBase as NWHandOverCodeCheck;
		this.m_ResponseData = new Response();
		// result_code is cast from the server value. Nothing in UserDataManager is touched, so
		// acting on the returned user_info is left to the caller.
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmp.response_code);

		// m_ResponseData にデータ詰め込む
		this.m_ResponseData.user_info = tmp.user_info;
	}
	
	/// <summary>
	/// リクエストの結果取得+エラー発生の場合用.
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:HandOverCodeCheck.ErrorPerther");
		this.m_ResponseData = new Response();
		// On error user_info is not filled.
		this.m_ResponseData.result_code = status;
	}

	/// <summary>
	/// パケット削除(SuicideがTrue、かつコールバック呼出し後に自動で呼び出される).
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:HandOverCodeCheck.Destroy");
		if(null == this.m_NWObj)
		{
			return;
		}
		// Runs only when Request stored a network object.
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWHandOverCodeCheck>();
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
		/// Filled by Perther from the reply and left unset after an error.
		/// </summary>
		public NWHandOverCodeCheck.UserInfo user_info;
		public Response(){}
	}
}
