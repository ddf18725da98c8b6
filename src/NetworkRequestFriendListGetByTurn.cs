/*
 * Fetches the per-turn friend list for one world and refreshes the local board's friend data from
 * it. Request obtains the NWFriendListGetByTurn object and connects it with the base success and
 * fail callbacks. Perther updates the board when the list is non-empty and calls
 * ClearFriendDatasFromAPI when it is empty. Unlike NetworkRequestFriendListGet, it calls Update
 * rather than Setup and never checks for a running tutorial. Destroy releases the network object
 * only when Request obtained one.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;

/// <summary>
/// フレンド一覧（ターン毎）取得時のAPIリクエスト/レスポンス処理
/// </summary>
public class NetworkRequestFriendListGetByTurn : NetworkRequestBase
{
	/// <summary>
	/// レスポンスデータ
	/// </summary>
	public class Response : NetworkRequestBase.Response
	{
		public NWFriendListGetByTurn.NpcList npcList = null;
	}

	private NWFriendListGetByTurn.SendData m_Param;
	private NetworkRequestFriendListGetByTurn.Response m_ResponseData;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestFriendListGetByTurn(int worldId)
	{
		NetworkRequestBase.Debug.Log("call:FriendListGetByTurn.Constructor");
		// The world ID is fixed at construction and sent unchanged on every Request.
		this.m_Param = new NWFriendListGetByTurn.SendData(worldId);
		this.m_Suicide = true;
	}

	/// <summary>
	/// リクエスト処理を呼び出す
	/// </summary>
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:FriendListGetByTurn.Request");
		NWFriendListGetByTurn APIObject = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFriendListGetByTurn>();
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
        NetworkRequestBase.Debug.Log("call:FriendListGetByTurn.Perther");
        NWFriendListGetByTurn ResponseData = networkBase as NWFriendListGetByTurn;
        this.m_ResponseData = new NetworkRequestFriendListGetByTurn.Response();
        this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)ResponseData.response_code;

        // Only the length decides the branch: a list of 1 or more goes to UpdateFriendDataFromAPI.
        if (ResponseData.friendList.Length > 0)
        {
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.UpdateFriendDataFromAPI(ResponseData.friendList);
        }
        else
        {
            // For an empty list, this calls ClearFriendDatasFromAPI rather than the
            // ClearFriendDatasAll that NetworkRequestFriendListGet uses.
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.ClearFriendDatasFromAPI();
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

    private string GetRandomDebugUserID()
    {
        int randomValue = UnityEngine.Random.Range(0, 30);
        return randomValue.ToString();
    }

	/// <summary>
	/// リクエストKO時の処理内容
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:FriendListGetByTurn.ErrorPerther");
		this.m_ResponseData = new NetworkRequestFriendListGetByTurn.Response();
		// On failure the board's friend data is left as it was.
		this.m_ResponseData.result_code = status;
	}


	/// <summary>
	/// リクエスト終了時、最後に呼び出される処理
	/// </summary>
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:FriendListGetByTurn.Destroy");
		if(this.m_NWObj == null)
		{
			return;
		}
		// Releases the NWFriendListGetByTurn object obtained in Request.
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFriendListGetByTurn>();
	}

	/// <summary>
	/// 直近のレスポンスデータを取得します
	/// </summary>
	public NetworkRequestFriendListGetByTurn.Response response
	{
		get { return this.m_ResponseData; }
	}
}
