/*
 * Sends a list of mission ids for deletion and reports only the result code. Request connects an
 * NWMissionDelete from NetWorkHelper. On success Perther takes the code from the reply, on failure
 * ErrorPerther uses the status it is given, and Destroy releases the network object if Request
 * obtained one.
 */
using UnityEngine;

public class NetworkRequestMissionDelete : NetworkRequestBase
{
	private NWMissionDelete.SendData m_Param = null;
    private Response m_ResponseData = null;

    public class Response : NetworkRequestBase.Response
    {
    }

    public Response response
    {
        get { return m_ResponseData; }
    }

	public NetworkRequestMissionDelete (int[] mission_ids)
	{
        Debug.Log("call:MissionDelete.Constructor");
		// The id array goes to SendData as passed; this class does not update the local mission
		// records in UserDataManager.
		m_Param = new NWMissionDelete.SendData(mission_ids);
		m_Suicide = true;
	}

	public override void Request ()
	{
		Debug.Log ("call:MissionDelete.Request");
				
		NWMissionDelete rw = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWMissionDelete>();

		if (rw != null) 
		{
			rw.Connect(m_Param,m_OnNetworkSuccess,m_OnNetworkFail);
		}
		m_NWObj = rw;
	}

	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
        Debug.Log("call:MissionDelete.Perther");
        NWMissionDelete nwClass = networkBase as NWMissionDelete;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;
	}

	public override void ErrorPerther (NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
        Debug.Log("call:MissionDelete.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
	}

	public override void Destroy()
	{
		Debug.Log ("call:MissionDelete.Destroy");
		if (m_NWObj == null) {
            return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWMissionDelete> ();
	}

}
