/*
 * Sends a world ID and an isSelf flag through NWLilizabethPlay. On success it passes back a
 * hit_key and an array of NWLilizabethPlay.CardInfo along with the result code. Request connects
 * the object from NetWorkHelper, Perther or ErrorPerther fills the Response, and Destroy releases
 * the object. No profile state is touched.
 */
using UnityEngine;

public class NetworkRequestLilizabethPlay : NetworkRequestBase
{
	//パラメータ.
	private NWLilizabethPlay.SendData m_Param;
	private Response m_ResponseData;

	// リクエストを作る.
	public NetworkRequestLilizabethPlay ( int worldId, bool isSelf)
	{
		NetworkRequestBase.Debug.Log ("call:LilizabethPlay.Constructor");
		m_Param = new NWLilizabethPlay.SendData ( worldId, isSelf );
		m_Suicide = false;
	}


	/// <summary>
	/// 通信リクエストを発行
	/// </summary>
	public override void Request() {
		NetworkRequestBase.Debug.Log ("call:LilizabethPlay.Request");
		// 指定した通信用グローバルオブジェクトを取得
		NWLilizabethPlay lilizabethPlay = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWLilizabethPlay> ();
		// If no object is returned the request is not sent, and the null in m_NWObj makes Destroy
		// return early.
		if( lilizabethPlay != null )
		{
			//ここで通信リクエスト.
			lilizabethPlay.Connect ( m_Param, m_OnNetworkSuccess, m_OnNetworkFail );
		}
		// 通信オブジェクト登録
		m_NWObj = lilizabethPlay;
	}

	// 解析関数
	public override void Perther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:LilizabethPlay.Perther");
		// Only an NWLilizabethPlay instance works here, because other types give null.
		NWLilizabethPlay networkScript = networkBase as NWLilizabethPlay;
		//情報をまとめる.
		m_ResponseData = new NetworkRequestLilizabethPlay.Response ();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)networkScript.response_code;
		// hit_key and card_info are set only on success, and after a failure they keep their
		// defaults, 0 and null.
		m_ResponseData.hit_key = networkScript.hit_key;
		// The array is passed by reference, so the Response and the network object share the same
		// elements.
		m_ResponseData.card_info = networkScript.card_info;
	}

	// 解析関数(エラーが発生したとき)
	public override void ErrorPerther( NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
		NetworkRequestBase.Debug.Log ("call:LilizabethPlay.ErrorPerther");
		//情報をまとめる.
		m_ResponseData = new NetworkRequestLilizabethPlay.Response ();
		// After a failure only result_code is meaningful.
		m_ResponseData.result_code = status;
	}


	/// <summary>
	/// 通信リクエストを正常完了した後に実行される.
	/// </summary>
	/// <remarks>このクラス(通信リクエストの実体)は、通信完了したらDestroyされます.</remarks>
	public override void Destroy()
	{
		NetworkRequestBase.Debug.Log ("call:LilizabethPlay.Destroy");
		// Skips the release when Request never obtained an object.
		if (m_NWObj == null) {
			return;
		}
		//NetWorkHelperに通知
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWLilizabethPlay> ();
	}

	/// <summary>
	/// Null until Perther or ErrorPerther has run.
	/// </summary>
	public Response response { get { return m_ResponseData; } }

	public class Response : NetworkRequestBase.Response
	{
		public int hit_key;
		public NWLilizabethPlay.CardInfo[] card_info;
	}
}
