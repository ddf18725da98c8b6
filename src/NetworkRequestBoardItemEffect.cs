/*
 * Asks the server for the board effects active in one world and applies them to shared game state
 * rather than to the Response. On success the board item manager is reset and refilled from the
 * reply, and the board's closed-road list is replaced. The Response itself carries only the result
 * code.
 */
using App;

public class NetworkRequestBoardItemEffect : NetworkRequestBase
{
    private NWBoardItemEffect.SendData m_Param;
    private Response m_ResponseData;

    //---コンストラクタ---
    public NetworkRequestBoardItemEffect(int world_id)
    {
        Debug.Log("call:BoardItemEffect.Constructor");
        m_Param = new NWBoardItemEffect.SendData( world_id );
        m_Suicide = true;
    }

    //---リクエスト---
    public override void Request()
    {
        Debug.Log("call:BoardItemEffect.Request");
        NWBoardItemEffect NW = NetWorkHelper.Instance.GetNWClass<NWBoardItemEffect>();

        if (NW != null)
        {
            NW.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }

        m_NWObj = NW;
    }

    //---成功処理---
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:BoardItemEffect.Perther");
        NWBoardItemEffect obj = networkBase as NWBoardItemEffect;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)obj.response_code;

        //桝効果
        //API結果
        BoardItemManager.Instance.ResetItem();
        // ResetItem runs before this loop, so every LoadBoardItemFromAPI call comes after it. With
        // an empty effect_info, nothing is loaded after the reset.
        for ( int i = 0; i < obj.effect_info.Length; ++i )
        {
            // use_type arrives as an int and is cast directly to ItemUserType.
            BoardItemManager.Instance.LoadBoardItemFromAPI(
                obj.effect_info[i].item_id,
                (BoardItemManager.ItemUserType)obj.effect_info[i].use_type,
                obj.effect_info[i].remained_turn
            );
        }

        //通行止め
        if (obj.brock != 0)
        {
            UserDataManager.Instance.Board.RoadClosed = new Vector2i[1] { new Vector2i( obj.brock / 1000, obj.brock % 1000 ) };
        }
        else
        {
            UserDataManager.Instance.Board.RoadClosed = new Vector2i[0];
        }
    }

    //---エラー処理---
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:BoardItemEffect.ErrorPerther");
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
        Debug.Log("call:BoardItemEffect.Destroy");
        if (m_NWObj == null)
        {
            return;
        }

        NetWorkHelper.Instance.DelNWClass<NWBoardItemEffect>();
    }

    //---リスポンスデータクラス---
    public new class Response : NetworkRequestBase.Response
    {
        private int dummy;
    }
}
