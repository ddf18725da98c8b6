/*
 * Looks up receive information for one checkpoint: a contents id, a received number, laps and a
 * reward-up value. Connect stores the checkpoint request and posts it. SetPost writes the access
 * password in and serializes the request, and GetReturnData parses the reply for the four
 * properties and response_code.
 */
using System;

public class NWCheckPointReceiveInfo : NetWorkBase
{
  private NWCheckPointReceiveInfo.SendData m_SendData;
  [UnityEngine.SerializeField] private NWCheckPointReceiveInfo.Response m_Response;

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

  public int receive_num
  {
    get
    {
      return this.m_Response.ReceiveNum;
    }
  }

  public int laps
  {
    get
    {
      return this.m_Response.Laps;
    }
  }

  public int reward_up
  {
    get
    {
      return this.m_Response.RewardUp;
    }
  }

  protected override void SetRequestAPI()
  {
    this.m_RequestAPI = "checkpoint/receiveinformation";
  }

  protected override void SetPost()
  {
    this.m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
    this.m_PostData = UnityEngine.JsonUtility.ToJson(this.m_SendData);
  }

  protected override void GetReturnData()
  {
    base.GetReturnData();
    this.m_Response = UnityEngine.JsonUtility.FromJson<NWCheckPointReceiveInfo.Response>(this.m_JsonText);
  }

  public NWCheckPointReceiveInfo Connect(NWCheckPointReceiveInfo.SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
  {
    this.m_SendData = sendData;
    this.SetAction(onSuccess, onFailure);
    this.Post();
    return this;
  }

  [System.Serializable]
  public class SendData : NetWorkBase.SendDataCommon
  {
    public int checkpoint_id;

    /// <summary>
    /// The checkpoint id is the only field specific to this request; the rest comes from
    /// SendDataCommon.
    /// </summary>
    public SendData(int checkpointId)
    {
      this.checkpoint_id = checkpointId;
    }
  }

  [System.Serializable]
  public class Response
  {
    public int Status;
    public int ContentsId;
    public int ReceiveNum;
    /// <summary>
    /// Laps and RewardUp are plain integers from the server. A missing key leaves 0, which a caller
    /// cannot tell apart from a real zero.
    /// </summary>
    public int Laps;
    public int RewardUp;
  }
}
