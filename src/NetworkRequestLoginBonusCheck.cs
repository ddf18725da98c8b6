/*
 * Asks the server for login-bonus state and records in the UserDataManager profile whether a bonus
 * is pending and what it contains. Request connects an NWLoginBonusCheck from NetWorkHelper. On
 * success Perther copies the info, contents and pickups into the Response, then clears the
 * profile's pending flag and sets it again only when a bonus record or a pickup list came back.
 * ErrorPerther stores just the status, and Destroy releases the network object.
 */
using UnityEngine;

public class NetworkRequestLoginBonusCheck : NetworkRequestBase
{
    private NWLoginBonusCheck.SendData m_Param = null;
    private Response m_ResponseData = null;

    public class Response : NetworkRequestBase.Response
    {
        public NWLoginBonusCheck.LoginBonusInfo login_bonus_info;
        public NWLoginBonusCheck.LoginBonusContents[] login_bonus_contents;
        public NWLoginBonusCheck.LoginBonusPickups[] login_bonus_pickups;
        public bool last_day;
    }

    public Response response
    {
        get { return m_ResponseData; }
    }

    public NetworkRequestLoginBonusCheck()
    {
        Debug.Log("call:LoginBonusCheck.Constructor");
        m_Param = new NWLoginBonusCheck.SendData();
        m_Suicide = true;
    }

    public override void Request()
    {
        Debug.Log("call:LoginBonusCheck.Request");
        NWLoginBonusCheck rw = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWLoginBonusCheck>();
        if (rw != null)
        {
            rw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        m_NWObj = rw;
    }

    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:LoginBonusCheck.Perther");
        NWLoginBonusCheck nwClass = networkBase as NWLoginBonusCheck;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;
        m_ResponseData.login_bonus_info = nwClass.login_bonus_info;
        m_ResponseData.login_bonus_contents = nwClass.login_bonus_contents;
        m_ResponseData.login_bonus_pickups = nwClass.login_bonus_pickups;

        //---未受取リセット
        if (App.SingletonMonoBehaviour<UserDataManager>.Instance != null)
        {
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsLoginBonus = false;
        }

        //---情報セット
        if (m_ResponseData.login_bonus_info != null && m_ResponseData.login_bonus_info.login_bonus_id >= 0)
        {
            //---漏れなく情報セット
            if (App.SingletonMonoBehaviour<UserDataManager>.Instance != null)
            {
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsLoginBonus = true;
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_LoginBonusInfo = m_ResponseData.login_bonus_info;
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_LoginBonusContents = m_ResponseData.login_bonus_contents;
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_LoginBonusPickups = m_ResponseData.login_bonus_pickups;
            }

        }
        else if (m_ResponseData.login_bonus_pickups != null && m_ResponseData.login_bonus_pickups.Length > 0)
        {
            //---ピックアップのみのセット
            if (App.SingletonMonoBehaviour<UserDataManager>.Instance != null)
            {
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsLoginBonus = true;

                // Info and contents are set to null so values from an earlier check do not remain
                // beside the new pickups.
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_LoginBonusInfo = null;
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_LoginBonusContents = null;
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_LoginBonusPickups = m_ResponseData.login_bonus_pickups;
            }
        }
    }

    public override void ErrorPerther (NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log ("call:LoginBonusCheck.ErrorPerther");
        m_ResponseData = new Response ();
        m_ResponseData.result_code = status;
    }

    public override void Destroy()
    {
        Debug.Log ("call:LoginBonusCheck.Destroy");
        // Null when Request found no NWLoginBonusCheck, and then nothing is released.
        if (m_NWObj == null) {
            return;
        }
        App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWLoginBonusCheck> ();
    }
}
