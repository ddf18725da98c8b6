/*
 * Submits a serial code and display ID through the shared NWHandOverCodeInput object and turns the
 * reply into a Response that holds the result code. Request fetches that object from NetWorkHelper
 * and connects it with the base class's success and failure callbacks. After that, Perther or
 * ErrorPerther builds the Response, and Destroy hands the object back to NetWorkHelper.
 */
using UnityEngine;

public class NetworkRequestHandOverCodeInput : NetworkRequestBase
{
	//パラメータ.
	private NWHandOverCodeInput.SendData m_Param;
	private Response m_ResponseData;

	// リクエストを作る.
	public NetworkRequestHandOverCodeInput ( string serialCode, string displayId)
	{
		NetworkRequestBase.Debug.Log ("call:HandOverCodeInput.Constructor");
		m_Param = new NWHandOverCodeInput.SendData ( serialCode, displayId);
		m_Suicide = true;
	}


	/// <summary>
	/// 通信リクエストを発行
	/// </summary>
	public override void Request() {
		NetworkRequestBase.Debug.Log ("call:HandOverCodeInput.Request");
		// 指定した通信用グローバルオブジェクトを取得
		NWHandOverCodeInput handOverCodeInput = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWHandOverCodeInput> ();
		// If NetWorkHelper returns no object, no connection is made, but m_NWObj is still assigned
		// below, as null, and that later makes Destroy skip the release.
		if( handOverCodeInput != null )
		{
			//ここで通信リクエスト.
			handOverCodeInput.Connect ( m_Param, m_OnNetworkSuccess, m_OnNetworkFail );
		}
		// 通信オブジェクト登録
		m_NWObj = handOverCodeInput;
	}

	// 解析関数
	public override void Perther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:HandOverCodeInput.Perther");
		// networkBase has to be the NWHandOverCodeInput instance, because any other type gives
		// null here before response_code is read.
		NWHandOverCodeInput networkScript = networkBase as NWHandOverCodeInput;
		//情報をまとめる.
		m_ResponseData = new NetworkRequestHandOverCodeInput.Response ();
		// The server's numeric code is cast to ErrorStatus unchanged, and the status argument is
		// not used on this path.
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)networkScript.response_code;

	}

	// 解析関数(エラーが発生したとき)
	public override void ErrorPerther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:HandOverCodeInput.ErrorPerther");
		//情報をまとめる.
		m_ResponseData = new NetworkRequestHandOverCodeInput.Response ();
		// On failure only result_code is filled, so every other Response field keeps its default.
		m_ResponseData.result_code = status;
	}


	/// <summary>
	/// 通信リクエストを正常完了した後に実行される.
	/// </summary>
	/// <remarks>このクラス(通信リクエストの実体)は、通信完了したらDestroyされます.</remarks>
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log ("call:HandOverCodeInput.Destroy");
		// m_NWObj is null when Request never ran or found no object, so there is nothing to hand
		// back.
		if (m_NWObj == null) {
			return;
		}
		//NetWorkHelperに通知
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWHandOverCodeInput> ();
	}

	/// <summary>
	/// Stays null until Perther or ErrorPerther has run.
	/// </summary>
	public Response response { get { return m_ResponseData; } }

	public class Response : NetworkRequestBase.Response
	{
		public string serial_code;

	}
}
