/*
 * Downloads the player's items, with a count for each item id, from the item/list endpoint.
 * SendData carries only the common fields, which SetPost fills with the access password before
 * serializing. GetReturnData parses the reply, and board_item returns its ItemList array.
 */
using System;

public class NWBoardItemGet : NetWorkBase
{
  private NWBoardItemGet.SendData m_SendData;
  [UnityEngine.SerializeField] private NWBoardItemGet.Response m_Response;

  public int response_code
  {
    get
    {
      return this.m_Response.Status;
    }
  }

  public NWBoardItemGet.ItemList[] board_item
  {
    get
    {
      // Returns the parsed array itself. It is null if the reply had no ItemList key, so check for
      // null before iterating.
      return this.m_Response.ItemList;
    }
  }

  protected override void SetRequestAPI()
  {
    this.m_RequestAPI = "item/list";
  }

  protected override void SetPost()
  {
    this.m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
    this.m_PostData = UnityEngine.JsonUtility.ToJson(this.m_SendData);
  }

  protected override void GetReturnData()
  {
    base.GetReturnData();
    this.m_Response = UnityEngine.JsonUtility.FromJson<NWBoardItemGet.Response>(this.m_JsonText);
  }

  public NWBoardItemGet Connect(NWBoardItemGet.SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
  {
    this.m_SendData = sendData;
    this.SetAction(onSuccess, onFailure);
    this.Post();
    return this;
  }

  [System.Serializable]
  public class SendData : NetWorkBase.SendDataCommon
  {
  }

  [System.Serializable]
  public class Response
  {
    public int Status;
    public NWBoardItemGet.ItemList[] ItemList;
  }

  [System.Serializable]
  public class ItemList
  {
    public int item_id;
    public int item_num;
  }
}
