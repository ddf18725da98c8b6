/*
 * Wraps one mission-registration call. The constructor packs the mission id and base value into
 * send data. Request gets the NWMissionRegist object from NetWorkHelper and starts Connect with
 * the base-class success and fail callbacks. Perther or ErrorPerther then fills m_ResponseData,
 * and only Perther writes the returned mission into the user's mission data. Destroy releases the
 * NWMissionRegist object only if Request obtained one.
 */
using UnityEngine;

public class NetworkRequestMissionRegist : NetworkRequestBase {

	private NWMissionRegist.SendData	m_Param;

	private Response	m_ResponseData = null;

	//================================================================================
	// リクエスト情報クラス
	//--------------------------------------------------------------------------------
	public class Response : NetworkRequestBase.Response
	{
		public NWMissionRegist.MissionInfo mission;
	}

	//================================================================================
	// コンストラクタ
	//--------------------------------------------------------------------------------
	public NetworkRequestMissionRegist(int missionId, int baseValue) {

		Debug.Log("call:MissionRegist.Constructor");

		m_Param = new NWMissionRegist.SendData(missionId, baseValue);

		// m_Suicide is only assigned here, false for this request, while some sibling requests set
		// it true; the base class decides what it changes.
		m_Suicide = false;
	}

	//================================================================================
	// リクエスト発行
	//--------------------------------------------------------------------------------
	public override void Request() {

		Debug.Log("call:MissionRegist.Request");

		NWMissionRegist obj = NetWorkHelper.Instance.GetNWClass<NWMissionRegist>();

		if (obj != null) {
			
			obj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}
			
		// Stored even when null, so that Destroy can tell whether a network object was ever
		// obtained.
		m_NWObj = obj;
	}

	//================================================================================
	// 通信結果取得(正常)
	//--------------------------------------------------------------------------------
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {
        Debug.Log("call:MissionRegist.Perther");

		// networkBase must be an NWMissionRegist: the as-cast gives null for any other type, and
		// reading response_code would then throw.
		NWMissionRegist response = networkBase as NWMissionRegist;

		m_ResponseData = new Response();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)response.response_code;

		NWMissionRegist.MissionInfo mission = response.mission_info;

        UserDataManager userData = UserDataManager.Instance;
        // Integer flags become booleans by != 0, so 0 gives false and any other value, such as 2,
        // gives true. Restore is given the single returned mission.
        userData.Mission.RestoreUserMissionsData(mission.mission_id, (mission.achieved != 0), (mission.rewarded != 0), mission.current_value, mission.base_value, mission.reg_time, (mission.indicate_new != 0), (mission.indicate_notice != 0));
    } 

	//================================================================================
	// 通信結果取得(エラー検出)
	//--------------------------------------------------------------------------------
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:MissionRegist.ErrorPerther");

		m_ResponseData = new Response();
		// The status argument becomes the result and networkBase is not read, so mission data is
		// left as it was on this path.
		m_ResponseData.result_code = status;
	}

	//================================================================================
	// 破棄処理
	//--------------------------------------------------------------------------------
	public override void Destroy() {

		Debug.Log("call:MissionRegist.Destroy");

		if (m_NWObj == null) {
			return;
		}

        NetWorkHelper netWorkHelper = NetWorkHelper.Instance;
        netWorkHelper.DelNWClass<NWMissionRegist>();

    }

	//================================================================================
	// 取得処理
	//--------------------------------------------------------------------------------
	public Response response {
		// Null until Perther or ErrorPerther has run.
		get { return m_ResponseData; }
	}
}
