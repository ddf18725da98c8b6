/*
 * Checks whether the server is under maintenance before play and records whether the user is
 * registered. Request first installs MaintenanceView as the fail callback and then connects an
 * NWMaintenanceCheck, so a failure reply goes through that handler. A maintenance status opens the
 * maintenance dialog, and any other status goes to NetworkManager.CommonErrorCall. On success
 * Perther stores user_isregisted, which NetworkRequestLogin.Perther later reads to decide whether
 * to report a new role.
 */
using UnityEngine;

public class NetworkRequestMaintenanceCheck : NetworkRequestBase
{
	private NWMaintenanceCheck.SendData m_Param = null;
    private Response m_ResponseData = null;

    public class Response : NetworkRequestBase.Response
    {
    }

    public Response response
    {
        get { return m_ResponseData; }
    }

	public NetworkRequestMaintenanceCheck ()
	{
        Debug.Log("call:MaintenanceCheck.Constructor");
		m_Param = new NWMaintenanceCheck.SendData();
		m_Suicide = false;
	}

	public override void Request ()
	{
        Debug.Log("call:MaintenanceCheck.Request");
        // Registered before Connect so the handler is already in place if the request fails.
        SetFailCallback(MaintenanceView);

		NWMaintenanceCheck rw = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWMaintenanceCheck>();

		if (rw != null) 
		{
			rw.Connect(m_Param,m_OnNetworkSuccess,m_OnNetworkFail);
		}
		m_NWObj = rw;
	}

    private void MaintenanceView(NetWorkError.ErrorStatus status, string message, NetWorkBase networkBase)
    {
        // Only MAINTENANCE breaks out to the dialog path; any other status goes to CommonErrorCall
        // and the method returns.
        switch ((int)status)
        {
            case (int)NetWorkError.ErrorStatus.MAINTENANCE:
                break;
            default:
                App.SingletonMonoBehaviour<NetworkManager>.Instance.CommonErrorCall(status, message, networkBase, null, true);
                return;
        }

        Debug.Log("Maintenance of game server");
        if (App.SingletonMonoBehaviour<MenuDialogManager>.Instance != null)
        {
            App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.Maintenance);
        }
        // Called whether or not the dialog manager exists, so the maintenance path always marks
        // the request as done.
        App.SingletonMonoBehaviour<NetworkManager>.Instance.DoneSet(networkBase);
        return;
    }

	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
        Debug.Log("call:MaintenanceCheck.Perther");
        NWMaintenanceCheck nwClass = networkBase as NWMaintenanceCheck;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;

        App.SingletonMonoBehaviour<UserDataManager>.Instance.IsRegisted = nwClass.user_isregisted;
	}

	public override void ErrorPerther (NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
        Debug.Log("call:MaintenanceCheck.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
	}

	public override void Destroy()
	{
        Debug.Log("call:MaintenanceCheck.Destroy");
		if (m_NWObj == null) {
            return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWMaintenanceCheck> ();
	}
}
