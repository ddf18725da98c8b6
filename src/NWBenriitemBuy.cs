/*
 * Buys a number of one utility shop item on the server and reports only a status code. Connect
 * stores the request, registers the callbacks and posts. SetPost writes the access password into
 * that request before serializing it, and GetReturnData parses the reply so response_code can read
 * Status.
 */
using System;

public class NWBenriitemBuy : NetWorkBase
{
  private NWBenriitemBuy.SendData m_SendData;
  [UnityEngine.SerializeField] private NWBenriitemBuy.Response m_Response;

  public int response_code
  {
    get
    {
      return this.m_Response.Status;
    }
  }

  protected override void SetRequestAPI()
  {
    this.m_RequestAPI = "gshop/utility/buy";
  }

  protected override void SetPost()
  {
    this.m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
    this.m_PostData = UnityEngine.JsonUtility.ToJson(this.m_SendData);
  }

  protected override void GetReturnData()
  {
    base.GetReturnData();
    this.m_Response = UnityEngine.JsonUtility.FromJson<NWBenriitemBuy.Response>(this.m_JsonText);
  }

  public NWBenriitemBuy Connect(NWBenriitemBuy.SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
  {
    this.m_SendData = sendData;
    this.SetAction(onSuccess, onFailure);
    this.Post();
    return this;
  }

  [System.Serializable]
  public class SendData : NetWorkBase.SendDataCommon
  {
    public int shop_contents_id;
    public int count;

    /// <summary>
    /// The first argument goes to shop_contents_id and the second to count, so new SendData(12, 3)
    /// asks for 3 of entry 12.
    /// </summary>
    public SendData(int shopContentsId, int countBuy)
    {
      this.shop_contents_id = shopContentsId;
      this.count = countBuy;
    }
  }

  [System.Serializable]
  public class Response
  {
    public int Status;
  }
}
