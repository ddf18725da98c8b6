/*
 * Requests checkpoint delivery totals: a contents id and an overall and a solo delivery count. The
 * request has no fields beyond the common ones, which SetPost fills with the access password
 * before serializing. GetReturnData parses the reply, and the three properties read from it.
 */
using System;

public class NWCheckPointDeliveryInfo : NetWorkBase
{
  private NWCheckPointDeliveryInfo.SendData m_SendData;
  [UnityEngine.SerializeField] private NWCheckPointDeliveryInfo.Response m_Response;

  public int response_code
  {
    get
    {
      return this.m_Response.Status;
    }
  }

  public int contents_id
  {
    get
    {
      return this.m_Response.ContentsId;
    }
  }

  public int all_delivery_count
  {
    get
    {
      return this.m_Response.AllDeliveryCount;
    }
  }

  public int solo_delivery_count
  {
    get
    {
      return this.m_Response.SoloDeliveryCount;
    }
  }

  protected override void SetRequestAPI()
  {
    this.m_RequestAPI = "checkpoint/deliveryinformation";
  }

  protected override void SetPost()
  {
    this.m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
    this.m_PostData = UnityEngine.JsonUtility.ToJson(this.m_SendData);
  }

  protected override void GetReturnData()
  {
    base.GetReturnData();
    this.m_Response = UnityEngine.JsonUtility.FromJson<NWCheckPointDeliveryInfo.Response>(this.m_JsonText);
  }

  public NWCheckPointDeliveryInfo Connect(NWCheckPointDeliveryInfo.SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
    public int DataVersion;
    public int ContentsId;
    /// <summary>
    /// AllDeliveryCount and SoloDeliveryCount are separate server values; neither is derived from
    /// the other here.
    /// </summary>
    public int AllDeliveryCount;
    public int SoloDeliveryCount;
  }
}
