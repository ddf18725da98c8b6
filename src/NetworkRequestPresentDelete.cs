/*
 * Sends a present id for deletion and keeps only the result code of the reply. The constructor
 * wraps the id in send data. Request starts the NWPresentDelete call through NetWorkHelper.
 * Perther reads the code from the network object, and ErrorPerther records the status argument.
 * Destroy releases the network object only when Request obtained one.
 */
using UnityEngine;

public class NetworkRequestPresentDelete : NetworkRequestBase {

	private NWPresentDelete.SendData	m_Param;

	private Response	m_ResponseData = null;

	//================================================================================
	// リクエスト情報クラス
	//--------------------------------------------------------------------------------
	public class Response : NetworkRequestBase.Response {

        public string auth_code;
    }

	//================================================================================
	// コンストラクタ
	//--------------------------------------------------------------------------------
	public NetworkRequestPresentDelete(int id) {

		Debug.Log("call:PresentDelete.Constructor");

		m_Param = new NWPresentDelete.SendData(id);

		// Set true here; the base class handles the flag.
		m_Suicide = true;
	}

	//================================================================================
	// リクエスト発行
	//--------------------------------------------------------------------------------
	public override void Request() {

		Debug.Log("call:PresentDelete.Request");

		NWPresentDelete obj = NetWorkHelper.Instance.GetNWClass<NWPresentDelete>();

		if (obj != null) {
			
			obj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}
			
		// A null value means Connect was skipped, and Destroy then has nothing to release.
		m_NWObj = obj;
	}

	//================================================================================
	// 通信結果取得(正常)
	//--------------------------------------------------------------------------------
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:PresentDelete.Perther");

		// networkBase has to be an NWPresentDelete, or response is null and reading response_code
		// throws.
		NWPresentDelete response = networkBase as NWPresentDelete;

		m_ResponseData = new Response();
		// Only result_code is filled; auth_code stays null on this path.
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)response.response_code;

	} 

	//================================================================================
	// 通信結果取得(エラー検出)
	//--------------------------------------------------------------------------------
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:PresentDelete.ErrorPerther");

		m_ResponseData = new Response();
		// The status passed in becomes the result, and networkBase is left unread.
		m_ResponseData.result_code = status;
	}

	//================================================================================
	// 破棄処理
	//--------------------------------------------------------------------------------
	public override void Destroy() {

		Debug.Log("call:PresentDelete.Destroy");

		if (m_NWObj == null) {
			return;
		}

        NetWorkHelper netWorkHelper = NetWorkHelper.Instance;
        // Runs only after Request obtained an object.
        netWorkHelper.DelNWClass<NWPresentDelete>();
	}

	//================================================================================
	// 取得処理
	//--------------------------------------------------------------------------------
	public Response response {
		// Null before Perther or ErrorPerther has run.
		get { return m_ResponseData; }
	}
}
