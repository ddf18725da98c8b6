/*
 * Sends a face id and hair id pair through NWAvatarChange and reports how the server answered. The
 * constructor packs both ids into the send data, and Request connects the NWAvatarChange instance
 * from NetWorkHelper with the base callbacks. Either Perther or ErrorPerther then creates the
 * Response with result_code set. Destroy frees the network object only when Request obtained one.
 */
using UnityEngine;

public class NetworkRequestAvatarChange : NetworkRequestBase
{
    /// <summary>
    /// リクエストパラメータ
    /// </summary>
    NWAvatarChange.SendData m_Param;

    /// <summary>
    /// レスポンスデータ
    /// </summary>
    Response m_ResponseData;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NetworkRequestAvatarChange(int faceId, int hairId)
    {
        Debug.Log("call:AvatarChange.Constructor");
        m_Param = new NWAvatarChange.SendData(faceId, hairId);
        m_Suicide = true;
    }

    /// <summary>
    /// リクエスト送信
    /// </summary>
    public override void Request()
    {
        Debug.Log("call:AvatarChange.Request");
        NWAvatarChange networkObj = NetWorkHelper.Instance.GetNWClass<NWAvatarChange>();
        if (networkObj != null)
        {
            networkObj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        // Saved even when null, because the null check in Destroy depends on it.
        m_NWObj = networkObj;
    }

    /// <summary>
    /// 通信成功時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:AvatarChange.Perther");
        NWAvatarChange networkClass = networkBase as NWAvatarChange;
        m_ResponseData = new Response();
        // The server's numeric response_code is cast straight to NetWorkError.ErrorStatus, so
        // success and failure codes share one enum.
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)networkClass.response_code;
    }

    /// <summary>
    /// 通信失敗時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:AvatarChange.ErrorPerther");
        m_ResponseData = new Response();
        // Here result_code is the status passed in by the failure path, not a field read from the
        // server reply.
        m_ResponseData.result_code = status;
    }

    /// <summary>
    /// 後始末
    /// </summary>
    public override void Destroy()
    {
        Debug.Log("call:AvatarChange.Destroy");
        if (m_NWObj == null)
        {
            return;
        }
        NetWorkHelper.Instance.DelNWClass<NWAvatarChange>();
    }

    /// <summary>
    /// レスポンスデータの取得
    /// </summary>
    public Response response
    {
        // Null until Perther or ErrorPerther has run.
        get { return m_ResponseData; }
    }

    /// <summary>
    /// レスポンスデータ
    /// </summary>
    public class Response : NetworkRequestBase.Response
    {
        public string auth_code;
    }
}
