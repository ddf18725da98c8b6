/*
 * Sends a batch of mission progress entries and applies the server's mission list to local data.
 * The constructor wraps the update array in send data. Request starts the NWMissionUpdate call
 * through the object that NetWorkHelper hands out. Perther walks every returned mission and
 * updates the user's mission record for it. ErrorPerther keeps only the status. Destroy frees the
 * network object when one was obtained.
 */
using UnityEngine;


public class NetworkRequestMissionUpdate : NetworkRequestBase {

	private NWMissionUpdate.SendData	m_Param;

	private Response	m_ResponseData = null;

	//================================================================================
	// リクエスト情報クラス
	//--------------------------------------------------------------------------------
	public class Response : NetworkRequestBase.Response
	{
		public NWMissionUpdate.Mission mission;
	}

	//================================================================================
	// コンストラクタ
	//--------------------------------------------------------------------------------
	public NetworkRequestMissionUpdate(NWMissionUpdate.MissionSendInfo[] updateList) {

		Debug.Log("call:MissionUpdate.Constructor");

		m_Param = new NWMissionUpdate.SendData(updateList);

		// Left false for this request; the base class owns what the flag controls.
		m_Suicide = false;
	}

	//================================================================================
	// リクエスト発行
	//--------------------------------------------------------------------------------
	public override void Request() {

		Debug.Log("call:MissionUpdate.Request");

		NWMissionUpdate obj = NetWorkHelper.Instance.GetNWClass<NWMissionUpdate>();

		if (obj != null) {
			
			obj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}
			
		// May be null when NetWorkHelper has no object; in that case Connect was skipped and
		// Destroy does nothing.
		m_NWObj = obj;
	}

	//================================================================================
	// 通信結果取得(正常)
	//--------------------------------------------------------------------------------
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:MissionUpdate.Perther");

		// A networkBase of another type turns response into null, and the read of response_code
		// below would throw.
		NWMissionUpdate response = networkBase as NWMissionUpdate;

		m_ResponseData = new Response();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)response.response_code;

		// mission_list must be non-null; an empty list updates nothing yet still produces a
		// response.
		for (int i = 0; i < response.mission_list.Length; ++i) {

			NWMissionUpdate.Mission mission = response.mission_list[i];
			Debug.Log("=====================================id: " + mission.mission_id + " achieved: "+ mission.achieved);

            UserDataManager userData = UserDataManager.Instance;
            // Update is called once per returned mission, unlike the registration request, which
            // restores a single mission. Integer flags turn true for any nonzero value.
            userData.Mission.UpdateUserMissionsData(mission.mission_id, (mission.achieved != 0), (mission.rewarded != 0), mission.current_value, mission.base_value, mission.reg_time, (mission.indicate_new != 0), (mission.indicate_notice != 0));
		}
	} 

	//================================================================================
	// 通信結果取得(エラー検出)
	//--------------------------------------------------------------------------------
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:MissionUpdate.ErrorPerther");

		m_ResponseData = new Response();
		// No mission data is touched on this path; only the status passed in is kept.
		m_ResponseData.result_code = status;
	}

	//================================================================================
	// 破棄処理
	//--------------------------------------------------------------------------------
	public override void Destroy() {

		Debug.Log("call:MissionUpdate.Destroy");

		if (m_NWObj == null) {
			return;
		}

        NetWorkHelper netWorkHelper = NetWorkHelper.Instance;
        netWorkHelper.DelNWClass<NWMissionUpdate>();
	}

	//================================================================================
	// 取得処理
	//--------------------------------------------------------------------------------
	public Response response {
		// Null until a result has been handled; the mission field of Response is never set by this
		// class.
		get { return m_ResponseData; }
	}
}
