/*
 * Sends a harvest request for a friend's decorations and records the returned harvested IDs on
 * that friend's cached data. Request obtains the NWFriendDecoHarvest object and connects it with
 * the base success and fail callbacks. Perther stores the result code and updates
 * OtherUserDataManager only when the friend is already loaded. ErrorPerther keeps only the status.
 * Destroy releases the network object only when Request obtained one.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// フレンドのデコ収穫時のAPIリクエスト/レスポンス処理
/// </summary>
public class NetworkRequestFriendDecoHarvest : NetworkRequestBase
{
	/// <summary>
	/// レスポンスデータ
	/// </summary>
	public class Response : NetworkRequestBase.Response
	{
		public string auth_code;
	}

	private NWFriendDecoHarvest.SendData m_Param;
	private NetworkRequestFriendDecoHarvest.Response m_ResponseData;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestFriendDecoHarvest(string friendId, int[] uniqueIds)
	{
		NetworkRequestBase.Debug.Log("call:FriendDecoHarvest.Constructor");
		// The friend ID and the decoration unique IDs are packed into the send data once and
		// reused on every Request.
		this.m_Param = new NWFriendDecoHarvest.SendData(friendId, uniqueIds);
		this.m_Suicide = true;
	}

	/// <summary>
	/// リクエスト処理を呼び出す
	/// </summary>
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:FriendDecoHarvest.Request");
		NWFriendDecoHarvest APIObject = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFriendDecoHarvest>();
		if(APIObject != null)
		{
			APIObject.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		// A null here makes Destroy return without calling DelNWClass.
		this.m_NWObj = APIObject;
	}


	/// <summary>
	/// リクエストOK時の処理内容
	/// データ更新など基本的な処理はここに記述してください
	/// </summary>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:FriendDecoHarvest.Perther");
		NWFriendDecoHarvest ResponseData = networkBase as NWFriendDecoHarvest;
		this.m_ResponseData = new NetworkRequestFriendDecoHarvest.Response();
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)ResponseData.response_code;

		// The lookup uses user_info.user_id from the response, not the friendId that was sent.
		OtherUserData otherUserData = App.SingletonMonoBehaviour<OtherUserDataManager>.Instance.GetUserData(ResponseData.user_info.user_id);

		// If that friend's data is not loaded, the harvest_list is dropped, although
		// m_ResponseData still carries the result code.
		if(otherUserData != null)
		{
			otherUserData.AddHarvestedDecoID(ResponseData.harvest_list);
		}
	}


	/// <summary>
	/// リクエストKO時の処理内容
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:FriendDecoHarvest.ErrorPerther");
		this.m_ResponseData = new NetworkRequestFriendDecoHarvest.Response();
		// On failure only the status is recorded; no cached friend data is touched.
		this.m_ResponseData.result_code = status;
	}


	/// <summary>
	/// リクエスト終了時、最後に呼び出される処理
	/// </summary>
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:FriendDecoHarvest.Destroy");
		if(this.m_NWObj == null)
		{
			return;
		}
		// Releases the NWFriendDecoHarvest object obtained in Request.
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendDecoHarvest>();
	}

	/// <summary>
	/// 直近のレスポンスデータを取得します
	/// </summary>
	public NetworkRequestFriendDecoHarvest.Response response
	{
		get { return this.m_ResponseData; }
	}
}
