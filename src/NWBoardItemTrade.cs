/*
 * Trades one board item for another on the server and returns the item counts in the reply.
 * Connect stores the request and posts it. SetPost writes the access password in and serializes
 * the request, and GetReturnData parses the reply so items can hand out its ItemList.
 */
using System;

public class NWBoardItemTrade : NetWorkBase
{
  private NWBoardItemTrade.SendData m_SendData;
  [UnityEngine.SerializeField] private NWBoardItemTrade.Response m_Response;

  public int response_code
  {
    get
    {
      return this.m_Response.Status;
    }
  }

  public NWBoardItemTrade.ItemInfo[] items
  {
    get
    {
      return this.m_Response.ItemList;
    }
  }

  protected override void SetRequestAPI()
  {
    this.m_RequestAPI = "boarditem/trade";
  }

  protected override void SetPost()
  {
    this.m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
    this.m_PostData = UnityEngine.JsonUtility.ToJson(this.m_SendData);
  }

  protected override void GetReturnData()
  {
    base.GetReturnData();
    this.m_Response = UnityEngine.JsonUtility.FromJson<NWBoardItemTrade.Response>(this.m_JsonText);
  }

  public NWBoardItemTrade Connect(NWBoardItemTrade.SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
  {
    this.m_SendData = sendData;
    this.SetAction(onSuccess, onFailure);
    this.Post();
    return this;
  }

  [System.Serializable]
  public class SendData : NetWorkBase.SendDataCommon
  {
    public int item_id;
    public int trade_item_id;

    /// <summary>
    /// useItemId is sent as item_id and getItemId as trade_item_id, so new SendData(4, 9) gives
    /// item_id 4 and trade_item_id 9.
    /// </summary>
    public SendData(int useItemId, int getItemId)
    {
      this.item_id = useItemId;
      this.trade_item_id = getItemId;
    }
  }

  [System.Serializable]
  public class Response
  {
    public int Status;
    public NWBoardItemTrade.ItemInfo[] ItemList;
  }

	[System.Serializable]
  public class ItemInfo
  {
    /// <summary>
    /// Holds an item id with its count as sent in the reply; nothing in this class adjusts it.
    /// </summary>
    public int item_id;
    public int item_num;
  }
}
