/*
 * Asks the server for the current multi-goal destination of one world and stores it on the user's
 * board. The constructor keeps the world id. Request starts the NWMultiGoalNowInformation call
 * through NetWorkHelper. Perther copies is_goal and now_info into the response and hands them to
 * Board.UpdateMultiDistination. ErrorPerther records the status alone, and Destroy releases the
 * network object only if Request got one.
 */
using UnityEngine;


public class NetworkRequestMultiGoalNowInformation : NetworkRequestBase {

	private NWMultiGoalNowInformation.SendData	m_Param;

	private Response	m_ResponseData = null;

	//================================================================================
	// リクエスト情報クラス
	//--------------------------------------------------------------------------------
	public class Response : NetworkRequestBase.Response {

		public int is_goal;
		public NWMultiGoalTodaySchedule.TodaySchedule now_info;
	}

	//================================================================================
	// コンストラクタ
	//--------------------------------------------------------------------------------
	public NetworkRequestMultiGoalNowInformation(int worldId) {

		Debug.Log("call:MultiGoalNowInformatio.Constructor");

		m_Param = new NWMultiGoalNowInformation.SendData(worldId);

		// Set true for this request; the base class reads the flag.
		m_Suicide = true;
	}

	//================================================================================
	// リクエスト発行
	//--------------------------------------------------------------------------------
	public override void Request() {

		Debug.Log("call:MultiGoalNowInformatio.Request");

		NWMultiGoalNowInformation obj = NetWorkHelper.Instance.GetNWClass<NWMultiGoalNowInformation>();

		if (obj != null) {
			
			obj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}
			
		// Kept even when null, so Destroy can skip releasing an object that was never obtained.
		m_NWObj = obj;
	}

	//================================================================================
	// 通信結果取得(正常)
	//--------------------------------------------------------------------------------
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:MultiGoalNowInformatio.Perther");

		// A networkBase of the wrong type leaves response null, and the next line would throw.
		NWMultiGoalNowInformation response = networkBase as NWMultiGoalNowInformation;

		m_ResponseData = new Response();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)response.response_code;

		// Both values are copied into the response first, so the caller sees the same data that
		// the board receives.
		m_ResponseData.is_goal = response.is_goal;
		m_ResponseData.now_info = response.now_info;

        UserDataManager userData = UserDataManager.Instance;
		// is_goal becomes a boolean by != 0; a value of 1 or any other nonzero value marks a goal.
		userData.Board.UpdateMultiDistination(m_ResponseData.now_info, (m_ResponseData.is_goal != 0));

	} 

	//================================================================================
	// 通信結果取得(エラー検出)
	//--------------------------------------------------------------------------------
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:MultiGoalNowInformatio.ErrorPerther");

		m_ResponseData = new Response();
		// The board is not updated on this path, so the previous destination stays in place.
		m_ResponseData.result_code = status;
	}

	//================================================================================
	// 破棄処理
	//--------------------------------------------------------------------------------
	public override void Destroy() {

		Debug.Log("call:MultiGoalNowInformatio.Destroy");

		if (m_NWObj == null) {
			return;
		}

        NetWorkHelper netWorkHelper = NetWorkHelper.Instance;
        netWorkHelper.DelNWClass<NWMultiGoalNowInformation>();
    }

	//================================================================================
	// 取得処理
	//--------------------------------------------------------------------------------
	public Response response {
		// Null before a result arrives.
		get { return m_ResponseData; }
	}
}
