/*
 * Refuses a friend application from the given user ID and records only the result code. Request
 * first registers FriendAPI.FriendApiFailCallback as the fail callback and then obtains the
 * NWFriendRequestRefusal object and connects it with the success and fail callbacks. Perther and
 * ErrorPerther each create a fresh Response holding only the status. Destroy releases the network
 * object only when Request obtained one.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// フレンド申請拒否時のAPIリクエスト/レスポンス処理
/// </summary>
public class NetworkRequestFriendRequestRefusal : NetworkRequestBase
{
	/// <summary>
	/// レスポンスデータ
	/// </summary>
	public class Response : NetworkRequestBase.Response
	{
		/// <summary>
		/// Adds no fields, so the response carries only what the base Response defines, such as
		/// result_code.
		/// </summary>
		public Response()
		{
		}
	}

	private NWFriendRequestRefusal.SendData m_Param;
	private NetworkRequestFriendRequestRefusal.Response m_ResponseData;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestFriendRequestRefusal(string strUserID)
	{
		NetworkRequestBase.Debug.Log("call:FriendRequestRefusal.Constructor");
		// The applicant's user ID is fixed at construction and sent unchanged on every Request.
		this.m_Param = new NWFriendRequestRefusal.SendData(strUserID);
		this.m_Suicide = true;
	}

	/// <summary>
	/// リクエスト処理を呼び出す
	/// </summary>
	public override void Request()
	{
		//API失敗時はエラーを出すようにする
		SetFailCallback(FriendAPI.FriendApiFailCallback);

		NetworkRequestBase.Debug.Log("call:FriendRequestRefusal.Request");
		// The fail callback has already been set above on each Request call, before Connect
		// receives the callbacks.
		NWFriendRequestRefusal APIObject = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFriendRequestRefusal>();
		if(APIObject != null)
		{
			APIObject.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		this.m_NWObj = APIObject;
	}


	/// <summary>
	/// リクエストOK時の処理内容
	/// データ更新など基本的な処理はここに記述してください
	/// </summary>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:FriendRequestRefusal.Perther");
		NWFriendRequestRefusal ResponseData = networkBase as NWFriendRequestRefusal;
		this.m_ResponseData = new NetworkRequestFriendRequestRefusal.Response();
		// Success records only the server's response code; no local application list is updated in
		// this class.
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)ResponseData.response_code;
	}


	/// <summary>
	/// リクエストKO時の処理内容
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:FriendRequestRefusal.ErrorPerther");
		this.m_ResponseData = new NetworkRequestFriendRequestRefusal.Response();
		this.m_ResponseData.result_code = status;
	}


	/// <summary>
	/// リクエスト終了時、最後に呼び出される処理
	/// </summary>
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:FriendRequestRefusal.Destroy");
		if(this.m_NWObj == null)
		{
			return;
		}
		// Releases the NWFriendRequestRefusal object obtained in Request.
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendRequestRefusal>();
	}

	/// <summary>
	/// 直近のレスポンスデータを取得します
	/// </summary>
	public NetworkRequestFriendRequestRefusal.Response response
	{
		get { return this.m_ResponseData; }
	}
}
