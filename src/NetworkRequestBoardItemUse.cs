/*
 * Tells the server to use one board item in the player's current world, and on success reports the
 * use to Unity Analytics. The world id is read from the profile when the request object is built,
 * so a world change after construction is not seen by Request. The Response carries only the
 * result code.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

public class NetworkRequestBoardItemUse : NetworkRequestBase
{
    private NWBoardItemUse.SendData m_Param;
    private Response m_ResponseData;

    //---コンストラクタ---
    public NetworkRequestBoardItemUse(int itemId)
    {
        // Dereferences UserDataManager.Instance, so user data must exist when the request is
        // constructed.
        int worldId = UserDataManager.Instance.Profile.m_PlayWorld;

        Debug.Log("call:BoardItemUse.Constructor");
        m_Param = new NWBoardItemUse.SendData(worldId, itemId);
        m_Suicide = false;
    }

    //---リクエスト---
    public override void Request()
    {
        Debug.Log("call:BoardItemUse.Request");
        NWBoardItemUse NW = NetWorkHelper.Instance.GetNWClass<NWBoardItemUse>();

        if (NW != null)
        {
            NW.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
        }

        // Kept even when null, so Destroy can skip DelNWClass.
        m_NWObj = NW;
    }

    //---成功処理---
    public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:BoardItemUse.Perther");
        NWBoardItemUse obj = networkBase as NWBoardItemUse;
        m_ResponseData = new Response();
        m_ResponseData.result_code = (NetWorkError.ErrorStatus)obj.response_code;

        // Sent only from the success path and uses the item id captured in m_Param, so failed uses
        // are not recorded.
        Analytics.CustomEvent("UseBoardItem", new Dictionary<string, object>{
            {"ItemMasterID", m_Param.item_id}
        });
    }

    //---エラー処理---
    public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
    {
        Debug.Log("call:BoardItemUse.ErrorPerther");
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
        Debug.Log("call:BoardItemUse.Destroy");
        if (m_NWObj == null)
        {
            return;
        }

        NetWorkHelper.Instance.DelNWClass<NWBoardItemUse>();
    }

    //---リスポンスデータクラス---
    public new class Response : NetworkRequestBase.Response
    {
        private int dummy;
    }
}
