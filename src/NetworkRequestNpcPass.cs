/*
 * Sends a world id and a set of NPC pass ids, and keeps only the result code of the reply. The
 * constructor packs both into send data. Request starts the NWNpcPass call through NetWorkHelper.
 * Perther reads the code from the network object, and ErrorPerther uses the status given. Destroy
 * frees the network object when Request got one.
 */
using UnityEngine;

public class NetworkRequestNpcPass : NetworkRequestBase {

	private NWNpcPass.SendData	m_Param;

	private Response	m_ResponseData = null;

	//================================================================================
	// リクエスト情報クラス
	//--------------------------------------------------------------------------------
	public class Response : NetworkRequestBase.Response {

	}

	//================================================================================
	// コンストラクタ
	//--------------------------------------------------------------------------------
	public NetworkRequestNpcPass(int worldId, string[] npcPassId) {

		Debug.Log("call:NpcPass.Constructor");

		m_Param = new NWNpcPass.SendData(worldId, npcPassId);

		// Left false for this request; what it changes lies in the base class.
		m_Suicide = false;
	}

	//================================================================================
	// リクエスト発行
	//--------------------------------------------------------------------------------
	public override void Request() {

		Debug.Log("call:NpcPass.Request");

		NWNpcPass obj = NetWorkHelper.Instance.GetNWClass<NWNpcPass>();

		if (obj != null) {
			
			obj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}
			
		// Kept even when null, so Destroy can skip DelNWClass.
		m_NWObj = obj;
	}

	//================================================================================
	// 通信結果取得(正常)
	//--------------------------------------------------------------------------------
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:NpcPass.Perther");

		// networkBase must be an NWNpcPass; another type leaves response null and the next line
		// throws.
		NWNpcPass response = networkBase as NWNpcPass;

		m_ResponseData = new Response();
		// Only the code is kept, and no local data is changed by this reply.
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)response.response_code;

	} 

	//================================================================================
	// 通信結果取得(エラー検出)
	//--------------------------------------------------------------------------------
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:NpcPass.ErrorPerther");

		m_ResponseData = new Response();
		// networkBase is not read; the status argument becomes the result.
		m_ResponseData.result_code = status;
	}

	//================================================================================
	// 破棄処理
	//--------------------------------------------------------------------------------
	public override void Destroy() {

		Debug.Log("call:NpcPass.Destroy");

		if (m_NWObj == null) {
			return;
		}
        NetWorkHelper netWorkHelper = NetWorkHelper.Instance;
        // Reached only when Request obtained an object.
        netWorkHelper.DelNWClass<NWNpcPass>();
	}

	//================================================================================
	// 取得処理
	//--------------------------------------------------------------------------------
	public Response response {
		// Null until a result has been handled.
		get { return m_ResponseData; }
	}
}
