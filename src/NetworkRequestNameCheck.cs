/*
 * Sends a user name for checking and keeps only the result code of the reply. The constructor
 * wraps the name in send data. Request starts the NWNameCheck call. Perther takes the code from
 * the network object, and ErrorPerther takes the status argument. Destroy releases the NWNameCheck
 * object only when Request obtained one.
 */
using UnityEngine;

public class NetworkRequestNameCheck : NetworkRequestBase {

	private NWNameCheck.SendData	m_Param;

	private Response	m_ResponseData = null;

	//================================================================================
	// リクエスト情報クラス
	//--------------------------------------------------------------------------------
	public class Response : NetworkRequestBase.Response {

	}

	//================================================================================
	// コンストラクタ
	//--------------------------------------------------------------------------------
	public NetworkRequestNameCheck(string user_name) {

		Debug.Log("call:NameCheck.Constructor");

		m_Param = new NWNameCheck.SendData(user_name);

		// Set true for this request; the base class acts on it.
		m_Suicide = true;
	}

	//================================================================================
	// リクエスト発行
	//--------------------------------------------------------------------------------
	public override void Request() {

		Debug.Log("call:NameCheck.Request");

		NWNameCheck obj = NetWorkHelper.Instance.GetNWClass<NWNameCheck>();

		if (obj != null) {
			
			obj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}
			
		// Null is stored when no object was available, which makes Destroy return early.
		m_NWObj = obj;
	}

	//================================================================================
	// 通信結果取得(正常)
	//--------------------------------------------------------------------------------
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:NameCheck.Perther");

		// networkBase must be an NWNameCheck, or response becomes null and the next read throws.
		NWNameCheck response = networkBase as NWNameCheck;

		m_ResponseData = new Response();
		// Nothing else is read from the reply; the caller judges the name by result_code alone.
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)response.response_code;

	} 

	//================================================================================
	// 通信結果取得(エラー検出)
	//--------------------------------------------------------------------------------
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:NameCheck.ErrorPerther");

		m_ResponseData = new Response();
		// The status argument is used directly; networkBase is ignored.
		m_ResponseData.result_code = status;
	}

	//================================================================================
	// 破棄処理
	//--------------------------------------------------------------------------------
	public override void Destroy() {

		Debug.Log("call:NameCheck.Destroy");

		if (m_NWObj == null) {
			return;
		}

        NetWorkHelper netWorkHelper = NetWorkHelper.Instance;
        // Runs only after Request obtained an object.
        netWorkHelper.DelNWClass<NWNameCheck>();
	}

	//================================================================================
	// 取得処理
	//--------------------------------------------------------------------------------
	public Response response {
		// Null before either result handler has run.
		get { return m_ResponseData; }
	}
}
