/*
 * Sends the tutorial-end request and records only the result code. The constructor builds the
 * parameter object with no arguments. Request passes it with the base-class success and failure
 * callbacks to the shared NWTutorialEnd instance. Perther or ErrorPerther then create the data
 * read through response, and Destroy releases the instance only if Request obtained one.
 */
using UnityEngine;

public class NetworkRequestTutorialEnd : NetworkRequestBase
{
	private NWTutorialEnd.SendData m_Param = null;
	private Response m_ResponseData = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NetworkRequestTutorialEnd()
    {
        Debug.Log("call:TutorialEnd.Constructor");

        m_Param = new NWTutorialEnd.SendData();

        m_Suicide = true;
    }

    /// <summary>
    /// リクエスト
    /// </summary>
    public override void Request()
    {
        Debug.Log("call:TutorialEnd.Request");

        // When GetNWClass returns null, nothing is sent, m_NWObj stays null and Destroy does
        // nothing.
        NWTutorialEnd nwClass = NetWorkHelper.Instance.GetNWClass<NWTutorialEnd>();
        if (nwClass != null)
        {
            nwClass.Connect(
                m_Param,
                m_OnNetworkSuccess,
                m_OnNetworkFail
            );
        }

        m_NWObj = nwClass;
    }


    /// <summary>
    /// 通信成功時処理
    /// </summary>
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:TutorialEnd.Perther");

        NWTutorialEnd nwClass = networkBase as NWTutorialEnd;

        m_ResponseData = new Response();

        // The server's response code is cast to ErrorStatus; the status argument is not used on
        // this path.
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;
    }


    /// <summary>
    /// 通信失敗時処理
    /// </summary>
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:TutorialEnd.ErrorPerther");

        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }




    /// <summary>
    /// 破棄
    /// </summary>
    public override void Destroy()
    {
        Debug.Log("call:TutorialEnd.Destroy");

        if ( m_NWObj == null ) 
        {
            return;
        }

        NetWorkHelper.Instance.DelNWClass<NWTutorialEnd>();
    }
    /// <summary>
    /// レスポンスデータ
    /// </summary>
    public Response response
    {
        get
        {
            // null until Perther or ErrorPerther has run.
            return m_ResponseData;
        }
    }


    /// <summary>
    /// レスポンスデータ
    /// </summary>
    public class Response : NetworkRequestBase.Response
    {
    }
}
