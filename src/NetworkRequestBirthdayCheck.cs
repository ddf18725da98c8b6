/// <summary>
/// Asks the server for the stored birth year and month, age and total, and on success writes them
/// both into a Response and into the user profile. Request starts the connection, Perther or
/// ErrorPerther fills response, and Destroy releases the connection object when one was obtained.
/// On failure only the status is recorded, and the profile is left as it was.
/// </summary>
public class NetworkRequestBirthdayCheck : NetworkRequestBase
{
    private NWBirthdayCheck.SendData m_Param;
    private Response m_ResponseData;

    //---コンストラクタ---
    public NetworkRequestBirthdayCheck()
    {
        Debug.Log("call:BirthdayCheck.Constructor");
        m_Param = new NWBirthdayCheck.SendData();
        m_Suicide = true;
    }

    //---リクエスト---
    public override void Request()
    {
        Debug.Log("call:BirthdayCheck.Request");
        NWBirthdayCheck NW = NetWorkHelper.Instance.GetNWClass<NWBirthdayCheck>();

        if (NW != null)
        {
            NW.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }

        // Kept even if null, because Destroy checks it before calling DelNWClass.
        m_NWObj = NW;
    }

    //---成功処理---
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:BirthdayCheck.Perther");
        NWBirthdayCheck obj = networkBase as NWBirthdayCheck;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)obj.response_code;
        m_ResponseData.birth_year = obj.birth_year;
        m_ResponseData.birth_month = obj.birth_month;
        m_ResponseData.age = obj.age;
        m_ResponseData.total = obj.total;

        //生年月日登録画面に来る汎用人
        if (UserDataManager.Instance != null)
        {
            UserDataManager.Instance.Profile.m_BirthYear = obj.birth_year;
            UserDataManager.Instance.Profile.m_BirthMonth = obj.birth_month;
            UserDataManager.Instance.Profile.m_UserAge = obj.age;
            UserDataManager.Instance.Profile.m_TotalMonthPay = obj.total;
        }
    }

    //---エラー処理---
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:BirthdayCheck.ErrorPerther");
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
        Debug.Log("call:BirthdayCheck.Destroy");
        if (m_NWObj == null)
        {
            return;
        }

        NetWorkHelper.Instance.DelNWClass<NWBirthdayCheck>();
    }

    //---リスポンスデータクラス---
    public new class Response : NetworkRequestBase.Response
    {
        public int birth_year;
        public int birth_month;
        public int age;
        public int total;
    }
}
