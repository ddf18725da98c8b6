/*
 * Sends a world ID and a map ID through NWLilizabethMove and reports only the result code. The
 * calls run in a fixed order: Request connects the object from NetWorkHelper, one of the parse
 * methods fills the Response, and Destroy releases the object. Unlike the Appear request, this one
 * sets m_Suicide to true.
 */
using UnityEngine;

public class NetworkRequestLilizabethMove : NetworkRequestBase
{
	//パラメータ.
	private NWLilizabethMove.SendData m_Param;
	private Response m_ResponseData;

	// リクエストを作る.
	public NetworkRequestLilizabethMove ( int worldId, int mapId )
	{
		NetworkRequestBase.Debug.Log ("call:LilizabethMove.Constructor");
		m_Param = new NWLilizabethMove.SendData ( worldId, mapId );
		m_Suicide = true;
	}


	/// <summary>
	/// 通信リクエストを発行
	/// </summary>
	public override void Request() {
		NetworkRequestBase.Debug.Log ("call:LilizabethMove.Request");
		// 指定した通信用グローバルオブジェクトを取得
		NWLilizabethMove lilizabethMove = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWLilizabethMove> ();
		// No object means no connection, and m_NWObj is left null for Destroy.
		if( lilizabethMove != null )
		{
			//ここで通信リクエスト.
			lilizabethMove.Connect ( m_Param, m_OnNetworkSuccess, m_OnNetworkFail );
		}
		// 通信オブジェクト登録
		m_NWObj = lilizabethMove;
	}

	// 解析関数
	public override void Perther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:LilizabethMove.Perther");
		// networkBase has to be an NWLilizabethMove, because other types give null.
		NWLilizabethMove networkScript = networkBase as NWLilizabethMove;
		//情報をまとめる.
		m_ResponseData = new NetworkRequestLilizabethMove.Response ();
		// The numeric server code is cast to ErrorStatus as it is.
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)networkScript.response_code;
	}

	// 解析関数(エラーが発生したとき)
	public override void ErrorPerther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:LilizabethMove.ErrorPerther");
		//情報をまとめる.
		m_ResponseData = new NetworkRequestLilizabethMove.Response ();
		// Only the failure status is kept, and the Response has no other fields.
		m_ResponseData.result_code = status;
	}


	/// <summary>
	/// 通信リクエストを正常完了した後に実行される.
	/// </summary>
	/// <remarks>このクラス(通信リクエストの実体)は、通信完了したらDestroyされます.</remarks>
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log ("call:LilizabethMove.Destroy");
		// A null m_NWObj means nothing was taken from NetWorkHelper, so there is nothing to hand
		// back.
		if (m_NWObj == null) {
			return;
		}
		//NetWorkHelperに通知
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWLilizabethMove> ();
	}

	/// <summary>
	/// Null until a parse method runs.
	/// </summary>
	public Response response { get { return m_ResponseData; } }

	public class Response : NetworkRequestBase.Response
	{

	}
}
