/*
 * Sends a world ID and a map ID through NWLilizabethAppear and returns nothing but the result
 * code. Request connects the object taken from NetWorkHelper, Perther or ErrorPerther builds the
 * Response, and Destroy releases the object. No profile or item state is changed here.
 */
using UnityEngine;

public class NetworkRequestLilizabethAppear : NetworkRequestBase
{
	//パラメータ.
	private NWLilizabethAppear.SendData m_Param;
	private Response m_ResponseData;

	// リクエストを作る.
	public NetworkRequestLilizabethAppear ( int worldId, int mapId )
	{
		NetworkRequestBase.Debug.Log ("call:LilizabethAppear.Constructor");
		m_Param = new NWLilizabethAppear.SendData ( worldId, mapId );
		m_Suicide = false;
	}


	/// <summary>
	/// 通信リクエストを発行
	/// </summary>
	public override void Request() {
		NetworkRequestBase.Debug.Log ("call:LilizabethAppear.Request");
		// 指定した通信用グローバルオブジェクトを取得
		NWLilizabethAppear lilizabethAppear = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWLilizabethAppear> ();
		// A missing object means no request goes out, and the null stored in m_NWObj makes Destroy
		// return early.
		if( lilizabethAppear != null )
		{
			//ここで通信リクエスト.
			lilizabethAppear.Connect ( m_Param, m_OnNetworkSuccess, m_OnNetworkFail );
		}
		// 通信オブジェクト登録
		m_NWObj = lilizabethAppear;
	}

	// 解析関数
	public override void Perther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:LilizabethAppear.Perther");
		// Expects the NWLilizabethAppear instance, because any other type gives null here.
		NWLilizabethAppear networkScript = networkBase as NWLilizabethAppear;
		//情報をまとめる.
		m_ResponseData = new NetworkRequestLilizabethAppear.Response ();
		// The Response carries nothing else, so result_code is the whole outcome of this call.
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)networkScript.response_code;
	}

	// 解析関数(エラーが発生したとき)
	public override void ErrorPerther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:LilizabethAppear.ErrorPerther");
		//情報をまとめる.
		m_ResponseData = new NetworkRequestLilizabethAppear.Response ();
		// On failure the status passed in becomes the result code.
		m_ResponseData.result_code = status;
	}


	/// <summary>
	/// 通信リクエストを正常完了した後に実行される.
	/// </summary>
	/// <remarks>このクラス(通信リクエストの実体)は、通信完了したらDestroyされます.</remarks>
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log ("call:LilizabethAppear.Destroy");
		// Returns without releasing when Request found no object.
		if (m_NWObj == null) {
			return;
		}
		//NetWorkHelperに通知
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWLilizabethAppear> ();
	}

	/// <summary>
	/// Null until Perther or ErrorPerther has run.
	/// </summary>
	public Response response { get { return m_ResponseData; } }

	public class Response : NetworkRequestBase.Response
	{

	}
}
