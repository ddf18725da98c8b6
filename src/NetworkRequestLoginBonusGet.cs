/*
 * Claims one login bonus by id and returns the server reply through Response. The constructor
 * packs the id into NWLoginBonusGet.SendData, and Request connects the NWLoginBonusGet from
 * NetWorkHelper. Perther copies the bonus info, contents and friend bonus, and Destroy releases
 * the network object; nothing is written to the user profile.
 */
using UnityEngine;

public class NetworkRequestLoginBonusGet : NetworkRequestBase
{
    private NWLoginBonusGet.SendData m_Param = null;
    private Response m_ResponseData = null;

    public class Response : NetworkRequestBase.Response
    {
        public NWLoginBonusGet.LoginBonusInfo login_bonus_info;
        public NWLoginBonusGet.LoginBonusContents[] login_bonus_contents;
        public NWLoginBonusGet.FriendBonusInfo friend_bonus;
        public bool is_last_date;
    }

    public Response response
    {
        get { return m_ResponseData; }
    }

    public NetworkRequestLoginBonusGet(int loginBonusId)
    {
        Debug.Log("call:LoginBonusGet.Constructor");
        m_Param = new NWLoginBonusGet.SendData(loginBonusId);
        m_Suicide = true;
    }

    public override void Request()
    {
        Debug.Log("call:LoginBonusGet.Request");
        NWLoginBonusGet rw = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWLoginBonusGet>();
        if (rw != null)
        {
            rw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        m_NWObj = rw;
    }

    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:LoginBonusGet.Perther");
        NWLoginBonusGet nwClass = networkBase as NWLoginBonusGet;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;
        m_ResponseData.login_bonus_info = nwClass.login_bonus_info;
        m_ResponseData.login_bonus_contents = nwClass.login_bonus_contents;
        m_ResponseData.friend_bonus = nwClass.friend_bonus;
        // Only a last_day of exactly 1 gives true; 0, 2 or any other value gives false.
        m_ResponseData.is_last_date = (nwClass.last_day == 1);
    }

    public override void ErrorPerther (NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log ("call:LoginBonusGet.ErrorPerther");
        // On failure the bonus fields stay null and is_last_date stays false, so callers should
        // check result_code first.
        m_ResponseData = new Response ();
        m_ResponseData.result_code = status;
    }

    public override void Destroy()
    {
        Debug.Log ("call:LoginBonusGet.Destroy");
        // Skips the release when Request obtained no network object.
        if (m_NWObj == null) {
            return;
        }
        App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWLoginBonusGet> ();
    }
}
