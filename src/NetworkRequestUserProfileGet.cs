/*
 * Fetches a user's profile by user id and reshapes the result for callers. The constructor builds
 * the parameters, and Request sends them through the shared NWUserProfileGet instance with the
 * base-class callbacks. Perther copies user_info, corde_info, the social counters and the
 * happy-point list into a Response, lowering set ids by one and putting the list's total in front.
 * ErrorPerther keeps only the failure status, and Destroy releases the network instance if Request
 * obtained one.
 */
using UnityEngine;

public class NetworkRequestUserProfileGet : NetworkRequestBase
{
	private NWUserProfileGet.SendData m_Param = null;
	private Response m_ResponseData = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="strUserID">ユーザID</param>
    public NetworkRequestUserProfileGet(string strUserID)
    {
        Debug.Log("call:UserProfileGet.Constructor");

        m_Param = new NWUserProfileGet.SendData(strUserID);

        m_Suicide = true;
    }

    /// <summary>
    /// リクエスト
    /// </summary>
    public override void Request()
    {
        Debug.Log("call:UserProfileGet.Request");

        NWUserProfileGet nwClass = NetWorkHelper.Instance.GetNWClass<NWUserProfileGet>();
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
        Debug.Log("call:UserProfileGet.Perther");

        NWUserProfileGet nwClass = networkBase as NWUserProfileGet;

        m_ResponseData = new Response();

        m_ResponseData.result_code = (NetWorkError.ErrorStatus)nwClass.response_code;
        m_ResponseData.user_info = nwClass.user_info;
        // A positive corde_set_id is lowered by one and 0 is kept; for example, 3 becomes 2 and 0
        // stays 0.
        if (m_ResponseData.user_info.corde_set_id > 0)
        {
            m_ResponseData.user_info.corde_set_id--;
        }

        m_ResponseData.corde_info = nwClass.corde_info;
        // Each SetId string gets the same adjustment, parsed and written back as text; for
        // example, "5" becomes "4" and "0" stays "0". A non-numeric SetId makes int.Parse throw.
        for(int i = 0;i < m_ResponseData.corde_info.CordeList.Length;i++)
        {
            int setId = int.Parse(m_ResponseData.corde_info.CordeList[i].SetId);
            if(setId > 0)
            {
                setId--;
            }
            m_ResponseData.corde_info.CordeList[i].SetId = setId.ToString();
        }

        m_ResponseData.fame = nwClass.response.fame;      //勇者の証取得
        m_ResponseData.good_count = nwClass.response.good_count;      //よしよしの数取得
        m_ResponseData.good_Enable = nwClass.response.goodEnable;      //よしよし可能判定
        m_ResponseData.FriendStatus = nwClass.response.FriendStatus;	//フレンド状態取得
        m_ResponseData.InterractionCount = nwClass.response.InteractionCount;	//交流回数

        // Slot 0 holds the sum and the server values move up one index; for example, [3, 5]
        // becomes [8, 3, 5]. An empty server list gives [0].
        m_ResponseData.HappyPointList = new int[nwClass.happy_point_list.Length + 1];
        int totalPoint = 0;
        for (int i = 0; i < nwClass.happy_point_list.Length; i++)
        {
            totalPoint += nwClass.happy_point_list[i];
            m_ResponseData.HappyPointList[i + 1] = nwClass.happy_point_list[i];
        }
        m_ResponseData.HappyPointList[0] = totalPoint;
    }


    /// <summary>
    /// 通信失敗時処理
    /// </summary>
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:UserProfileGet.ErrorPerther");

        m_ResponseData = new Response();
        // On failure, every other field keeps its default, so user_info, corde_info and
        // HappyPointList are null.
        m_ResponseData.result_code = status;
    }




    /// <summary>
    /// 破棄
    /// </summary>
    public override void Destroy()
    {
        Debug.Log("call:UserProfileGet.Destroy");

        // Nothing to release when Request was not called or found no network instance.
        if ( m_NWObj == null ) 
        {
            return;
        }

        NetWorkHelper.Instance.DelNWClass<NWUserProfileGet>();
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
        //ユーザー情報
        public NWUserProfileGet.UserInfo user_info;
        //勇者の証
        public string fame;
        //よしよし数
        public int good_count;
        //よしよし可否
        public bool good_Enable;
        //フレンド状態
        public int FriendStatus;
        //交流回数
        public int InterractionCount;
        //達成状況
        public int[] HappyPointList;

        public NWUserProfileGet.CordeInfo corde_info;
    }
}
