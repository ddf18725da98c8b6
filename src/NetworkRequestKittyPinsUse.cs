/*
 * Sends a use count through NWKittyPinsUse and, when the call succeeds, logs a Unity Analytics
 * custom event carrying that count. The order of calls matches the other request classes: Request
 * connects, Perther or ErrorPerther builds the Response, and Destroy releases the network object
 * to NetWorkHelper.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class NetworkRequestKittyPinsUse : NetworkRequestBase
{
	//パラメータ.
	private NWKittyPinsUse.SendData m_Param;
	private Response m_ResponseData;

	// リクエストを作る.
	public NetworkRequestKittyPinsUse (int useCount)
	{
		NetworkRequestBase.Debug.Log ("call:KittyPinsUse.Constructor");
		m_Param = new NWKittyPinsUse.SendData ( useCount );
		m_Suicide = false;
	}


	/// <summary>
	/// 通信リクエストを発行
	/// </summary>
	public override void Request() {
		NetworkRequestBase.Debug.Log ("call:KittyPinsUse.Request");
		// 指定した通信用グローバルオブジェクトを取得
		NWKittyPinsUse KittyPinsUse = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWKittyPinsUse> ();
		// Without an object nothing is sent, and m_NWObj ends up null, so Destroy does nothing.
		if( KittyPinsUse != null )
		{
			//ここで通信リクエスト.
			KittyPinsUse.Connect ( m_Param, m_OnNetworkSuccess, m_OnNetworkFail );
		}
		// 通信オブジェクト登録
		m_NWObj = KittyPinsUse;
	}

	// 解析関数
	public override void Perther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:KittyPinsUse.Perther");
		// Relies on networkBase being the NWKittyPinsUse instance, because any other type gives
		// null.
		NWKittyPinsUse networkScript = networkBase as NWKittyPinsUse;
		//情報をまとめる.
		m_ResponseData = new NetworkRequestKittyPinsUse.Response ();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)networkScript.response_code;
		// The analytics event fires only on this success path and reports m_Param.use_count from
		// the data built in the constructor, not a value returned by the server.
		Analytics.CustomEvent("UseLilizabethItem",new Dictionary<string, object>{{"UseNum",  m_Param.use_count}});
	}

	// 解析関数(エラーが発生したとき)
	public override void ErrorPerther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:KittyPinsUse.ErrorPerther");
		//情報をまとめる.
		m_ResponseData = new NetworkRequestKittyPinsUse.Response ();
		// A failed call sends no analytics event and sets only result_code.
		m_ResponseData.result_code = status;
	}


	/// <summary>
	/// 通信リクエストを正常完了した後に実行される.
	/// </summary>
	/// <remarks>このクラス(通信リクエストの実体)は、通信完了したらDestroyされます.</remarks>
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log ("call:KittyPinsUse.Destroy");
		// Skips DelNWClass when Request never obtained an object.
		if (m_NWObj == null) {
			return;
		}
		//NetWorkHelperに通知
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWKittyPinsUse> ();
	}

	/// <summary>
	/// Null until a parse method has filled it.
	/// </summary>
	public Response response { get { return m_ResponseData; } }

	public class Response : NetworkRequestBase.Response
	{

	}
}
