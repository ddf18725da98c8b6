/// <summary>
/// Sends a year and month to the server and records only the result code, taken either from the
/// reply or from the error status. Request starts the connection, one of the two callbacks fills
/// response, and Destroy releases the connection object if Request obtained one.
/// </summary>
public class NetworkRequestBirthdaySet : NetworkRequestBase
{
    private NWBirthdaySet.SendData m_Param;
    private Response m_ResponseData;

    //---コンストラクタ---
    public NetworkRequestBirthdaySet(int year_in, int month_in)
    {
        Debug.Log("call:BirthdaySet.Constructor");
        // The values are fixed at construction, and Request sends whatever was captured here.
        m_Param = new NWBirthdaySet.SendData( year_in, month_in );
        m_Suicide = true;
    }

    //---リクエスト---
    public override void Request()
    {
        Debug.Log("call:BirthdaySet.Request");
        NWBirthdaySet NW = NetWorkHelper.Instance.GetNWClass<NWBirthdaySet>();

        if (NW != null)
        {
            NW.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }

        m_NWObj = NW;
    }

    //---成功処理---
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:BirthdaySet.Perther");
        NWBirthdaySet obj = networkBase as NWBirthdaySet;
        // Unlike the birthday check, this method writes nothing back into the user profile.
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)obj.response_code;
    }

    //---エラー処理---
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:BirthdaySet.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    //---リスポンス---
    public Response response
    {
        get { return m_ResponseData; }
    }

    //---デストラクタ---
    public override void Destroy() 
    {
        Debug.Log("call:BirthdaySet.Destroy");
        if (m_NWObj == null)
        {
            return;
        }

        NetWorkHelper.Instance.DelNWClass<NWBirthdaySet>() ;
    }

    //---リスポンスデータクラス---
    public new class Response : NetworkRequestBase.Response
    {
    }
}
