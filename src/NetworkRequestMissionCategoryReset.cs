/*
 * Sends one category number to the server and returns only the result code. The constructor packs
 * the number into NWMissionCategoryReset.SendData, and Request connects the NWMissionCategoryReset
 * from NetWorkHelper with the base callbacks. Perther or ErrorPerther fills Response with a
 * status, and Destroy releases the network object; no local mission data changes here.
 */
using UnityEngine;

public class NetworkRequestMissionCategoryReset : NetworkRequestBase
{
	private NWMissionCategoryReset.SendData m_Param = null;
    private Response m_ResponseData = null;

    public class Response : NetworkRequestBase.Response
    {
    }

    public Response response
    {
        get { return m_ResponseData; }
    }

	public NetworkRequestMissionCategoryReset (int Category)
	{
        Debug.Log("call:MissionCategoryReset.Constructor");
		m_Param = new NWMissionCategoryReset.SendData(Category);
		m_Suicide = true;
	}

	public override void Request ()
	{
		Debug.Log ("call:MissionCategoryReset.Request");
				
		NWMissionCategoryReset rw = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWMissionCategoryReset>();

		if (rw != null) 
		{
			rw.Connect(m_Param,m_OnNetworkSuccess,m_OnNetworkFail);
		}
		m_NWObj = rw;
	}

	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
        Debug.Log("call:MissionCategoryReset.Perther");
        NWMissionCategoryReset nwClass = networkBase as NWMissionCategoryReset;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;
	}

	public override void ErrorPerther (NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
        Debug.Log("call:MissionCategoryReset.ErrorPerther");
        m_ResponseData = new Response();
        // On failure the status passed in takes the place of a server code.
        m_ResponseData.result_code = status;
	}

	public override void Destroy()
	{
		Debug.Log ("call:MissionCategoryReset.Destroy");
		// Null when GetNWClass returned null in Request, and then the release is skipped.
		if (m_NWObj == null) {
            return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWMissionCategoryReset> ();
	}

}
