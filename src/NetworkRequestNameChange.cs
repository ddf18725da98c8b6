/*
 * Sends a new user name and keeps only the result code of the reply. The constructor wraps the
 * name in send data. Request starts the NWNameChange call through NetWorkHelper. Perther takes the
 * code from the network object, while ErrorPerther uses the status argument. Destroy frees the
 * network object when one was obtained.
 */
using UnityEngine;

public class NetworkRequestNameChange : NetworkRequestBase {

	private NWNameChange.SendData	m_Param;

	private Response	m_ResponseData = null;

	//================================================================================
	// リクエスト情報クラス
	//--------------------------------------------------------------------------------
	public class Response : NetworkRequestBase.Response {

	}

	//================================================================================
	// コンストラクタ
	//--------------------------------------------------------------------------------
	public NetworkRequestNameChange(string user_name) {

		Debug.Log("call:NameChange.Constructor");

		m_Param = new NWNameChange.SendData(user_name);

		// Set true here; its use is decided in NetworkRequestBase.
		m_Suicide = true;
	}

	//================================================================================
	// リクエスト発行
	//--------------------------------------------------------------------------------
	public override void Request() {

		Debug.Log("call:NameChange.Request");

		NWNameChange obj = NetWorkHelper.Instance.GetNWClass<NWNameChange>();

		if (obj != null) {
			
			obj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}
			
		// Stored even when null, so Destroy knows whether to release anything.
		m_NWObj = obj;
	}

	//================================================================================
	// 通信結果取得(正常)
	//--------------------------------------------------------------------------------
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:NameChange.Perther");

		// A networkBase of another type makes response null, and the next line would throw.
		NWNameChange response = networkBase as NWNameChange;

		m_ResponseData = new Response();
		// No local profile data is changed here; only the code is recorded for the caller.
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)response.response_code;

	} 

	//================================================================================
	// 通信結果取得(エラー検出)
	//--------------------------------------------------------------------------------
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:NameChange.ErrorPerther");

		m_ResponseData = new Response();
		// The status is copied as is, and networkBase is not read.
		m_ResponseData.result_code = status;
	}

	//================================================================================
	// 破棄処理
	//--------------------------------------------------------------------------------
	public override void Destroy() {

		Debug.Log("call:NameChange.Destroy");

		if (m_NWObj == null) {
			return;
		}

        NetWorkHelper netWorkHelper = NetWorkHelper.Instance;
        // Skipped when Request found no object.
        netWorkHelper.DelNWClass<NWNameChange>();
	}

	//================================================================================
	// 取得処理
	//--------------------------------------------------------------------------------
	public Response response {
		// Null until a result has been handled.
		get { return m_ResponseData; }
	}
}
