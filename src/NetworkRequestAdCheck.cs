/*
 * Requests the ad-bonus status list and mirrors it into the user's board data. The constructor
 * sends an argument-free NWAdCheck.SendData, and Request connects the NWAdCheck instance from
 * NetWorkHelper. Perther copies the contents array into the Response and rebuilds the board's ad
 * status entries, marking each one stopped unless its cm_id is listed in get_id. ErrorPerther
 * records only the failure status and leaves the board alone.
 */
using UnityEngine;

public class NetworkRequestAdCheck : NetworkRequestBase
{
    /// <summary>
    /// リクエストパラメータ
    /// </summary>
    NWAdCheck.SendData m_Param;

    /// <summary>
    /// レスポンスデータ
    /// </summary>
    Response m_ResponseData;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NetworkRequestAdCheck()
    {
        Debug.Log("call:AdCheck.Constructor");
        m_Param = new NWAdCheck.SendData();
        m_Suicide = true;
    }

    /// <summary>
    /// リクエスト送信
    /// </summary>
    public override void Request()
    {
        Debug.Log("call:AdCheck.Request");
        NWAdCheck networkObj = NetWorkHelper.Instance.GetNWClass<NWAdCheck>();
        if (networkObj != null)
        {
            networkObj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        // Kept even when null, so Destroy can skip DelNWClass when no network object was obtained.
        m_NWObj = networkObj;

    }

    /// <summary>
    /// 通信成功時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:AdCheck.Perther");
        NWAdCheck networkClass = networkBase as NWAdCheck;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)networkClass.response_code;
        // The array reference is shared with the network object, not copied.
        m_ResponseData.ad_bonus_contents = networkClass.contents;
        // 広告フラグの初期化
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.AdStatusDatas.Clear();

        // AdStatusDatas was cleared just above, so the board gets one AddAdStatus call per
        // contents entry and nothing older; an empty contents array leaves it empty.
        for (int n = 0; n < networkClass.contents.Length; n++ )
        {
            NWAdCheck.AdBonusContents contents = networkClass.contents[n];
            // Defaults to stopped, and only a match in get_id clears it. Example: contents cm_ids
            // 3 and 5 with get_id [5] store 3 as stopped and 5 as not stopped, while an empty
            // get_id stores every entry as stopped.
            bool isStop = true;

            // 停止フラグの確認
            for (int i = 0; i < networkClass.get_id.Length; i++ )
            {
                if (networkClass.get_id[i] == contents.cm_id )
                {
                    isStop = false;
                    break;
                }
            }

            // データの保存
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.AddAdStatus(contents.cm_id, isStop, contents.category, contents.item_id, contents.count, contents.send_to, contents.cm_usage);
        }
    }

    /// <summary>
    /// 通信失敗時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:AdCheck.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    /// <summary>
    /// 後始末
    /// </summary>
    public override void Destroy()
    {
        Debug.Log("call:AdCheck.Destroy");
        if (m_NWObj == null)
        {
            return;
        }
        NetWorkHelper.Instance.DelNWClass<NWAdCheck>();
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
        public NWAdCheck.AdBonusContents[] ad_bonus_contents;
    }
}
