/*
 * Fetches the friend list for one world and initialises or clears the local board's friend data
 * from it. Request obtains the NWFriendListGet object and connects it with the base success and
 * fail callbacks. On success, a non-empty list is applied only when no tutorial is running, but an
 * empty list always clears every friend entry. ErrorPerther records only the status. Destroy
 * releases the network object only when Request obtained one.
 */
using System;
using App;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// フレンド一覧取得時のAPIリクエスト/レスポンス処理
/// </summary>
public class NetworkRequestFriendListGet : NetworkRequestBase
{
	/// <summary>
	/// レスポンスデータ
	/// </summary>
	public class Response : NetworkRequestBase.Response
	{
		public NWFriendListGet.NpcList npcList = null;
	}

	private NWFriendListGet.SendData m_Param;
	private NetworkRequestFriendListGet.Response m_ResponseData;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestFriendListGet(int worldId)
	{
		NetworkRequestBase.Debug.Log("call:FriendListGet.Constructor");
		// The world ID is fixed at construction, so asking for another world needs a new instance.
		this.m_Param = new NWFriendListGet.SendData(worldId);
		this.m_Suicide = true;
	}

	/// <summary>
	/// リクエスト処理を呼び出す
	/// </summary>
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:FriendListGet.Request");
		NWFriendListGet APIObject = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFriendListGet>();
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
		NetworkRequestBase.Debug.Log("call:FriendListGet.Perther");
		NWFriendListGet ResponseData = networkBase as NWFriendListGet;
		this.m_ResponseData = new NetworkRequestFriendListGet.Response();
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)ResponseData.response_code;

		// The outcome depends on the list and the tutorial: with 3 friends and a tutorial running
		// the board is left unchanged; with 3 friends and no tutorial it is set up from the list;
		// with 0 friends it is cleared either way.
		if(ResponseData.friendList.Length > 0)
		{
            // A missing TutorialManager instance also blocks the setup, because the first
            // condition must be true.
            if (
                App.SingletonMonoBehaviour<TutorialManager>.Instance != null &&
                !App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial()
            )
            {
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.SetupInitialFriendDataFromAPI(ResponseData.friendList);
            }
		}
		else
		{
            // The empty case calls ClearFriendDatasAll and does not check the tutorial state.
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.ClearFriendDatasAll();
		}
    }

	private int GetRandomFieldMapIdDebug()
	{
		int[] mapIdList = { 
			112130,
			120118, 120118, 120118, 120118, 120118, 120118, 120118, 120118, 120118,
			112130, 120118, 120118, 120118, 120118, 120118, 120118, 120118, 120118, 120118,
			112130, 120118, 120118, 120118, 120118, 120118, 120118, 120118, 120118, 120118
			};
		int randomValue = UnityEngine.Random.Range(0, 30);
		return mapIdList[randomValue];
	}

	/// <summary>
	/// リクエストKO時の処理内容
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:FriendListGet.ErrorPerther");
		this.m_ResponseData = new NetworkRequestFriendListGet.Response();
		// On failure the board's friend data is left as it was.
		this.m_ResponseData.result_code = status;
	}


	/// <summary>
	/// リクエスト終了時、最後に呼び出される処理
	/// </summary>
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:FriendListGet.Destroy");
		if(this.m_NWObj == null)
		{
			return;
		}
		// Releases the NWFriendListGet object obtained in Request.
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendListGet>();
	}

	/// <summary>
	/// 直近のレスポンスデータを取得します
	/// </summary>
	public NetworkRequestFriendListGet.Response response
	{
		get { return this.m_ResponseData; }
	}
}
