/*
 * Sends the field-list request for one world and, on success, rebuilds the local board's field
 * ownership from the returned list. The constructor builds the send data. Request takes the shared
 * NWFieldListGet object from NetWorkHelper and connects it with the base class's success and fail
 * callbacks. Perther or ErrorPerther then fills m_ResponseData, and Destroy releases the network
 * object only when Request obtained one.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// フィールド一覧取得時のAPIリクエスト/レスポンス処理
/// </summary>
public class NetworkRequestFieldListGet : NetworkRequestBase
{
	/// <summary>
	/// レスポンスデータ
	/// </summary>
	public class Response : NetworkRequestBase.Response
	{
		public string auth_code;
	}

	/// <summary>
	/// Built once in the constructor and reused unchanged by every Request call.
	/// </summary>
	private NWFieldListGet.SendData m_Param;
	/// <summary>
	/// Stays null until Perther or ErrorPerther runs, so reading response before the request
	/// finishes returns null.
	/// </summary>
	private NetworkRequestFieldListGet.Response m_ResponseData;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestFieldListGet(int worldId)
	{
		NetworkRequestBase.Debug.Log("call:FieldListGet.Constructor");
		this.m_Param = new NWFieldListGet.SendData(worldId);
		this.m_Suicide = true;
	}

	/// <summary>
	/// リクエスト処理を呼び出す
	/// </summary>
	public override void Request()
	{
		NetworkRequestBase.Debug.Log("call:FieldListGet.Request");
		// When no NWFieldListGet object is returned, Connect is skipped and neither result handler
		// in this class runs.
		NWFieldListGet APIObject = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWFieldListGet>();
		if(APIObject != null)
		{
			APIObject.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		// Stored even when null, which is what makes Destroy skip DelNWClass.
		this.m_NWObj = APIObject;
	}


	/// <summary>
	/// リクエストOK時の処理内容
	/// データ更新など基本的な処理はここに記述してください
	/// </summary>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:FieldListGet.Perther");
		NWFieldListGet ResponseData = networkBase as NWFieldListGet;
		this.m_ResponseData = new NetworkRequestFieldListGet.Response();
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)ResponseData.response_code;

        // Clearing first leaves the board holding exactly the returned entries; an empty
        // field_list leaves no ownership at all.
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.ClearFieldOwnership();
        for (int i = 0; i < ResponseData.field_list.Length; i++)
        {
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.AddFieldOwnership(ResponseData.field_list[i]);
        }
    }


	/// <summary>
	/// リクエストKO時の処理内容
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		NetworkRequestBase.Debug.Log("call:FieldListGet.ErrorPerther");
		this.m_ResponseData = new NetworkRequestFieldListGet.Response();
		this.m_ResponseData.result_code = status;
	}


	/// <summary>
	/// リクエスト終了時、最後に呼び出される処理
	/// </summary>
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log("call:FieldListGet.Destroy");
		// Releases the NWFieldListGet object only when Request actually obtained one.
		if(this.m_NWObj == null)
		{
			return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWFieldListGet>();
	}

	/// <summary>
	/// 直近のレスポンスデータを取得します
	/// </summary>
	public NetworkRequestFieldListGet.Response response
	{
		get { return this.m_ResponseData; }
	}
}
