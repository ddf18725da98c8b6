/*
 * Posts a delivery count for one contents id on one map of a world, and reads back the crystal id
 * and number the server returns. Connect stores the request and posts it. SetPost writes the
 * access password into it and serializes it, and GetReturnData parses the reply so crystal_id and
 * crystal_num can read it.
 */
using System;

public class NWCheckPointDelivery : NetWorkBase
{
  private NWCheckPointDelivery.SendData m_SendData;
  [UnityEngine.SerializeField] private NWCheckPointDelivery.Response m_Response;

  public int response_code
  {
    get
    {
      return this.m_Response.Status;
    }
  }

  public int crystal_id
  {
    get
    {
      return this.m_Response.CrystalId;
    }
  }

  public int crystal_num
  {
    get
    {
      return this.m_Response.CrystalNum;
    }
  }

  protected override void SetRequestAPI()
  {
    this.m_RequestAPI = "checkpoint/delivery";
  }

  protected override void SetPost()
  {
    this.m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
    this.m_PostData = UnityEngine.JsonUtility.ToJson(this.m_SendData);
  }

  protected override void GetReturnData()
  {
    base.GetReturnData();
    this.m_Response = UnityEngine.JsonUtility.FromJson<NWCheckPointDelivery.Response>(this.m_JsonText);
  }

  public NWCheckPointDelivery Connect(NWCheckPointDelivery.SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
  {
    this.m_SendData = sendData;
    this.SetAction(onSuccess, onFailure);
    this.Post();
    return this;
  }

  [System.Serializable]
  public class SendData : NetWorkBase.SendDataCommon
  {
    public int world_id;
    public int map_id;
    public int contents_id;
    public int delivery_count;

    /// <summary>
    /// Arguments map in order to world_id, map_id, contents_id and delivery_count, so new
    /// SendData(1, 5, 30, 2) sends world 1, map 5, contents 30 and count 2.
    /// </summary>
    public SendData(int worldId, int mapId, int contentsId, int deliveryCount)
    {
      this.world_id = worldId;
      this.map_id = mapId;
      this.contents_id = contentsId;
      this.delivery_count = deliveryCount;
    }
  }

	[System.Serializable]
  public class Response
  {
    public int Status;
    /// <summary>
    /// Both values stay 0 when the reply leaves them out.
    /// </summary>
    public int CrystalId;
    public int CrystalNum;
	}
}
