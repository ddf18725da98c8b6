/*
 * Sends a returnType value through NWLilizabethReturn and reports only the result code. Request
 * connects the object taken from NetWorkHelper, Perther or ErrorPerther builds the Response, and
 * Destroy releases the object. Nothing else in the game state is updated.
 */
using UnityEngine;

public class NetworkRequestLilizabethReturn : NetworkRequestBase
{
	//パラメータ.
	private NWLilizabethReturn.SendData m_Param;
	private Response m_ResponseData;

	// リクエストを作る.
	public NetworkRequestLilizabethReturn ( int returnType )
	{
		NetworkRequestBase.Debug.Log ("call:LilizabethReturn.Constructor");
		m_Param = new NWLilizabethReturn.SendData ( returnType );
		m_Suicide = false;
	}


	/// <summary>
	/// 通信リクエストを発行
	/// </summary>
	public override void Request() {
		NetworkRequestBase.Debug.Log ("call:LilizabethReturn.Request");
		// 指定した通信用グローバルオブジェクトを取得
		NWLilizabethReturn lilizabethReturn = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWLilizabethReturn> ();
		// With no object nothing is sent, and m_NWObj stays null so Destroy does nothing.
		if( lilizabethReturn != null )
		{
			//ここで通信リクエスト.
			lilizabethReturn.Connect ( m_Param, m_OnNetworkSuccess, m_OnNetworkFail );
		}
		// 通信オブジェクト登録
		m_NWObj = lilizabethReturn;
	}

	// 解析関数
	public override void Perther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:LilizabethReturn.Perther");
		// Expects the NWLilizabethReturn instance, because any other type gives null.
		NWLilizabethReturn networkScript = networkBase as NWLilizabethReturn;
		//情報をまとめる.
		m_ResponseData = new NetworkRequestLilizabethReturn.Response ();
		// The server's response code is cast to ErrorStatus unchanged.
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)networkScript.response_code;
	}

	// 解析関数(エラーが発生したとき)
	public override void ErrorPerther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:LilizabethReturn.ErrorPerther");
		//情報をまとめる.
		m_ResponseData = new NetworkRequestLilizabethReturn.Response ();
		// On failure the given status is stored as the result code.
		m_ResponseData.result_code = status;
	}


	/// <summary>
	/// 通信リクエストを正常完了した後に実行される.
	/// </summary>
	/// <remarks>このクラス(通信リクエストの実体)は、通信完了したらDestroyされます.</remarks>
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log ("call:LilizabethReturn.Destroy");
		// A null m_NWObj means no object was taken, so DelNWClass is not called.
		if (m_NWObj == null) {
			return;
		}
		//NetWorkHelperに通知
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWLilizabethReturn> ();
	}

	/// <summary>
	/// Null until a parse method has run.
	/// </summary>
	public Response response { get { return m_ResponseData; } }

	public class Response : NetworkRequestBase.Response
	{

	}
}
