/*
 * Fetches the open areas for one world id and rebuilds the board's world and area-open state from
 * them. Request connects the NWAreaOpenList instance from NetWorkHelper. Perther records the
 * result code and then either replays each returned entry into the board or, when the list is
 * empty, falls back to world 1 and area level 1. ErrorPerther records the failure status and
 * leaves the board untouched.
 */
using UnityEngine;

public class NetworkRequestAreaOpenList : NetworkRequestBase
{
    /// <summary>
    /// リクエストパラメータ
    /// </summary>
    NWAreaOpenList.SendData m_Param;

    /// <summary>
    /// レスポンスデータ
    /// </summary>
    Response m_ResponseData;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NetworkRequestAreaOpenList(int worldId)
    {
        Debug.Log("call:AreaOpenList.Constructor");
        m_Param = new NWAreaOpenList.SendData(worldId);
        m_Suicide = true;
    }

    /// <summary>
    /// リクエスト送信
    /// </summary>
    public override void Request()
    {
        Debug.Log("call:AreaOpenList.Request");
        NWAreaOpenList networkObj = NetWorkHelper.Instance.GetNWClass<NWAreaOpenList>();
        if (networkObj != null)
        {
            networkObj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }
        // Stored even if null, so Destroy can tell whether DelNWClass is needed.
        m_NWObj = networkObj;

    }

    /// <summary>
    /// 通信成功時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:AreaOpenList.Perther");
        NWAreaOpenList networkClass = networkBase as NWAreaOpenList;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)networkClass.response_code;
		// A non-empty list resets the open areas once and then applies the entries in order.
		if(networkClass.areaopen_list.Length > 0)
		{
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.AreaOpenReset();
            // Each entry sets its world and then its area level. Example: entries (world 1, area
            // 3) then (world 2, area 1) call WorldSet(1), AreaOpenLvSet(3), WorldSet(2) and
            // AreaOpenLvSet(1), so the last entry's world is the one left set.
            for (int i = 0; i < networkClass.areaopen_list.Length; i++)
			{
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.WorldSet(networkClass.areaopen_list[i].world_id);
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.AreaOpenLvSet(networkClass.areaopen_list[i].area_no);
			}            
        }
		else
		{
            // For an empty list, world 1 is set before the reset and area level 1 after it.
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.WorldSet(1);
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.AreaOpenReset();
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.AreaOpenLvSet(1);
        }            
    }

    /// <summary>
    /// 通信失敗時
    /// </summary>
    /// <param name="status"></param>
    /// <param name="networkBase"></param>
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:AreaOpenList.ErrorPerther");
        m_ResponseData = new Response();
        m_ResponseData.result_code = status;
    }

    /// <summary>
    /// 後始末
    /// </summary>
    public override void Destroy()
    {
        Debug.Log("call:AreaOpenList.Destroy");
        if (m_NWObj == null)
        {
            return;
        }
        NetWorkHelper.Instance.DelNWClass<NWAreaOpenList>();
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
        public NWAreaOpenList.AreaOpenList areaopen_list;
    }
}
