/*
 * Sends a new mutter string and records only the result code of the reply. The constructor wraps
 * the string in send data. Request starts the NWMutterChange call. Perther reads the code from the
 * network object, and ErrorPerther uses the status passed in. Destroy releases the network object
 * when Request obtained one.
 */
using UnityEngine;

public class NetworkRequestMutterChange : NetworkRequestBase {

	private NWMutterChange.SendData	m_Param;

	private Response	m_ResponseData = null;

	//================================================================================
	// リクエスト情報クラス
	//--------------------------------------------------------------------------------
	public class Response : NetworkRequestBase.Response {

	}

	//================================================================================
	// コンストラクタ
	//--------------------------------------------------------------------------------
	public NetworkRequestMutterChange(string mutter) {

		Debug.Log("call:MutterChange.Constructor");

		m_Param = new NWMutterChange.SendData(mutter);

		// Set true for this request; its handling belongs to the base class.
		m_Suicide = true;
	}

	//================================================================================
	// リクエスト発行
	//--------------------------------------------------------------------------------
	public override void Request() {

		Debug.Log("call:MutterChange.Request");

		NWMutterChange obj = NetWorkHelper.Instance.GetNWClass<NWMutterChange>();

		if (obj != null) {
			
			obj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}
			
		// A null here means Connect never ran, and Destroy then skips DelNWClass.
		m_NWObj = obj;
	}

	//================================================================================
	// 通信結果取得(正常)
	//--------------------------------------------------------------------------------
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:MutterChange.Perther");

		// networkBase must be an NWMutterChange; any other type gives null and the cast of
		// response_code would throw.
		NWMutterChange response = networkBase as NWMutterChange;

		m_ResponseData = new Response();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)response.response_code;

	} 

	//================================================================================
	// 通信結果取得(エラー検出)
	//--------------------------------------------------------------------------------
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:MutterChange.ErrorPerther");

		m_ResponseData = new Response();
		// Both result paths produce a Response, so the caller can check result_code either way.
		m_ResponseData.result_code = status;
	}

	//================================================================================
	// 破棄処理
	//--------------------------------------------------------------------------------
	public override void Destroy() {

		Debug.Log("call:MutterChange.Destroy");

		if (m_NWObj == null) {
			return;
		}

        NetWorkHelper netWorkHelper = NetWorkHelper.Instance;
        // Runs only when Request obtained an object.
        netWorkHelper.DelNWClass<NWMutterChange>();
	}

	//================================================================================
	// 取得処理
	//--------------------------------------------------------------------------------
	public Response response {
		// Null before Perther or ErrorPerther.
		get { return m_ResponseData; }
	}
}
