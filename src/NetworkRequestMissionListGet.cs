/*
 * Downloads the user's mission list and rebuilds the local mission store in UserDataManager from
 * it. Request connects an NWMissionListGet from NetWorkHelper. On success Perther clears the
 * store, restores each mission from the reply and then runs the event-mission check. ErrorPerther
 * records only the status and leaves the store as it was.
 */
using UnityEngine;

public class NetworkRequestMissionListGet : NetworkRequestBase
{
	private NWMissionListGet.SendData m_Param = null;
    private Response m_ResponseData = null;

    public class Response : NetworkRequestBase.Response
    {
		public NWMissionListGet.Mission mission;
    }

    public Response response
    {
        get { return m_ResponseData; }
    }

	public NetworkRequestMissionListGet ()
	{
        Debug.Log("call:MissionListGet.Constructor");
		m_Param = new NWMissionListGet.SendData();
		m_Suicide = true;
	}

	public override void Request ()
	{
		Debug.Log ("call:MissionListGet.Request");
				
		NWMissionListGet rw = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWMissionListGet>();

		if (rw != null) 
		{
			rw.Connect(m_Param,m_OnNetworkSuccess,m_OnNetworkFail);
		}
		m_NWObj = rw;
	}

	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
        Debug.Log("call:MissionListGet.Perther");
        NWMissionListGet nwClass = networkBase as NWMissionListGet;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;

        // Clearing first means missions missing from the reply do not remain; with an empty list
        // nothing is restored before the event check runs.
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.ClearUserMissionsData();					// Initialize
        for (int i = 0; i < nwClass.mission_list.Length; i++) {
            NWMissionListGet.Mission mission = nwClass.mission_list[i];
            // Each of the four integer flags becomes true for any nonzero value, e.g. an achieved
            // of 1 or 2 gives true and 0 gives false.
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.RestoreUserMissionsData(
                        mission.mission_id, (mission.achieved == 0) ? false : true, (mission.rewarded == 0) ? false : true, mission.current_value, mission.base_value, mission.reg_time, (mission.indicate_new == 0) ? false : true, (mission.indicate_notice == 0) ? false : true);
        }
        // Runs once after the loop, so it sees the fully restored list.
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.CheckAndRestoreEventCommonMissions();                // Secure PlayEventMission
	}

	public override void ErrorPerther (NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
        Debug.Log("call:MissionListGet.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
	}

	public override void Destroy()
	{
		Debug.Log ("call:MissionListGet.Destroy");
		if (m_NWObj == null) {
            return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWMissionListGet> ();
	}
}
