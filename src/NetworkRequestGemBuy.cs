/*
 * Sends a gem purchase identified by three strings and, on success, writes the server's gem count
 * into the user profile. Request first registers FailBuyCallBack as the fail callback, then gets
 * the NWGemBuy object from NetWorkHelper and connects it. Perther or ErrorPerther fill the
 * response, and Destroy releases the network object.
 */
using UnityEngine;
using App;

//------------------------------------------------------------------------------------/
//
// ジェム購入 リクエスト
//
//------------------------------------------------------------------------------------/
public class NetworkRequestGemBuy : NetworkRequestBase
{
	//--------------------------------------------------/
	// メンバ変数
	//--------------------------------------------------/
	private NWGemBuy.SendData m_Param = null;

	/** 成功時のレスポンスデータ. */
	private Response m_ResponseData = null;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public NetworkRequestGemBuy(string cid, string cpOrderId, string displayId)
	{
		Debug.Log("call:BenriitemBuy.Constructor");
		// All three constructor strings are passed unchanged into the send data.
		this.m_Param = new NWGemBuy.SendData(cid, cpOrderId, displayId);
		
		// シーン越しで使わずにインスタンス自身が管理する
		this.m_Suicide = true;
	}

	/// <summary>
	/// リクエスト送信.
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:BenriitemBuy.Request");

		// リトライ処理なしとする
		this.SetFailCallback(FailBuyCallBack);

		// FailBuyCallBack is registered above, before Connect starts the request.
		NWGemBuy request = null;
		request = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWGemBuy>();
		if(request != null)
		{
			request.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		this.m_NWObj = request;
	}

	/// <summary>
	/// Handles a failed purchase by status code. For 10003, it opens the maintenance dialog when a
	/// MenuDialogManager exists and then marks the request done through NetworkManager. Every other
	/// code, 10005 and 10006 included, goes straight to NetworkManager.CommonErrorCall with the
	/// status, message and network object.
	/// </summary>
	private void FailBuyCallBack(NetWorkError.ErrorStatus status, string message, NetWorkBase networkBase)
	{
		switch((int)status)
		{
			// リクエストがタイムアウトした場合
			case 10003:
				{
					Debug.Log("TimeOut Buy Gem!!!");
					// The dialog is skipped when no MenuDialogManager instance exists, but DoneSet
					// still runs.
					if(SingletonMonoBehaviour<MenuDialogManager>.Instance != null)
					{
						SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.Maintenance);
					}

					// 今の処理の後片付けはするように.
					SingletonMonoBehaviour<NetworkManager>.Instance.DoneSet(networkBase);
				}
				break;
			// それ以外はリトライなしで毎回エラーコールバック呼び出し
			case 10005:
			case 10006:
			default:
				{
					App.SingletonMonoBehaviour<NetworkManager>.Instance.CommonErrorCall(status, message, networkBase, null);
				}
				break;
		}
	}

	/// <summary>
	/// リクエストの結果取得.
	/// </summary>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:BenriitemBuy.Perther");
		NWGemBuy tmp = networkBase as NWGemBuy;
		this.m_ResponseData = new Response();
		// The server code is cast to the error status enum as in the other requests.
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmp.response_code);

		//m_ResponseData にデータ詰め込む
		this.m_ResponseData.user_info = tmp.user_info;

		//ユーザーデータを更新
		UserDataManager userDataManager = App.SingletonMonoBehaviour<UserDataManager>.Instance;
		// Only the gem count is copied into the profile; the other user_info fields reach the
		// caller through response.
		userDataManager.Profile.m_Gem = tmp.user_info.kitty_gems_num;
	}
	
	/// <summary>
	/// リクエストの結果取得+エラー発生の場合用.
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:BenriitemBuy.ErrorPerther");
		// A failed purchase records only the status and leaves the profile's gem count unchanged.
		this.m_ResponseData = new Response();
		this.m_ResponseData.result_code = status;
	}

	/// <summary>
	/// パケット削除(SuicideがTrue、かつコールバック呼出し後に自動で呼び出される).
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:BenriitemBuy.Destroy");
		// Skips the release when Request obtained no NWGemBuy object.
		if(null == this.m_NWObj)
		{
			return;
		}

		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGemBuy>();
	}

	//--------------------------------------------------/
	// アクセッサ
	//--------------------------------------------------/

	public Response response
	{
		get
		{
			return this.m_ResponseData;
		}
	}
	
	/// <summary>
	/// レスポンスデータ(NetworkRequestGemBuy専用).
	/// </summary>
	public class Response:NetworkRequestBase.Response
	{
		public NWGemBuy.UserInfo user_info;

		public Response(){}
	}
}
