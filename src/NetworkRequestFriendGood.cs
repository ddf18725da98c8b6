/*
 * Sends a "good" to a friend and adds the returned friend points both to the local player's
 * profile and, when cached, to that friend's profile. Request obtains the NWFriendGood object and
 * connects it with the base success and fail callbacks. Perther or ErrorPerther then fills
 * m_ResponseData. Unlike most classes in this document, the constructor sets m_Suicide to false.
 * Destroy releases the network object only when Request obtained one.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// フレンドへのいいね時のAPIリクエスト/レスポンス処理
/// </summary>
public class NetworkRequestFriendGood : NetworkRequestBase
{
	/// <summary>
	/// レスポンスデータ
	/// </summary>
	public class Response : NetworkRequestBase.Response
	{
		/// <summary>
		/// Stays 0 on the error path, because ErrorPerther creates a fresh Response without setting
		/// it.
		/// </summary>
		public int friend_point = 0;
	}

	private NWFriendGood.SendData m_Param;
	private NetworkRequestFriendGood.Response m_ResponseData;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestFriendGood(string friend_id)
	{
		NetworkRequestBase.Debug.Log("call:FriendGood.Constructor");
		// The friend ID goes into the send data; Perther later reads it back as
		// m_Param.friend_user_id.
		this.m_Param = new NWFriendGood.SendData(friend_id);
		this.m_Suicide = false;
	}

	/// <summary>
	/// リクエスト処理を呼び出す
	/// </summary>
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:FriendGood.Request");
		NWFriendGood APIObject = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFriendGood>();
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
		NetworkRequestBase.Debug.Log("call:FriendGood.Perther");
		NWFriendGood ResponseData = networkBase as NWFriendGood;
		this.m_ResponseData = new NetworkRequestFriendGood.Response();
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)ResponseData.response_code;
		
		//フレポイ追加
		m_ResponseData.friend_point = ResponseData.friend_point;
		// The same amount that is reported in the response is added to the local player's own
		// profile.
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddFriendPoint(ResponseData.friend_point);

		//フレポイ相手側もを更新
		if (App.SingletonMonoBehaviour<OtherUserDataManager>.Instance.IsLoadedUserData(m_Param.friend_user_id))
		{
			// The friend is looked up by the ID that was sent, and only after IsLoadedUserData
			// confirms the data is loaded, so an unloaded friend is skipped.
			OtherUserData userData = App.SingletonMonoBehaviour<OtherUserDataManager>.Instance.GetUserData(m_Param.friend_user_id);
			userData.Profile.AddFriendPoint(ResponseData.friend_point);
		}
	}


	/// <summary>
	/// リクエストKO時の処理内容
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:FriendGood.ErrorPerther");
		this.m_ResponseData = new NetworkRequestFriendGood.Response();
		// A failed call changes neither profile.
		this.m_ResponseData.result_code = status;
	}


	/// <summary>
	/// リクエスト終了時、最後に呼び出される処理
	/// </summary>
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:FriendGood.Destroy");
		if(this.m_NWObj == null)
		{
			return;
		}
		// Releases the NWFriendGood object obtained in Request.
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendGood>();
	}

	/// <summary>
	/// 直近のレスポンスデータを取得します
	/// </summary>
	public NetworkRequestFriendGood.Response response
	{
		get { return this.m_ResponseData; }
	}
}
