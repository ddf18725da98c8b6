/*
 * Sends a birth year and month to the server and reports only the resulting status. Connect stores
 * the request and posts it. SetPost writes the access password into it and serializes it, and
 * GetReturnData parses the reply for response_code.
 */
using System;

public class NWBirthdaySet : NetWorkBase
{
  private NWBirthdaySet.SendData m_SendData;
  [UnityEngine.SerializeField] private NWBirthdaySet.Response m_Response;

  public int response_code
  {
    get
    {
      return this.m_Response.Status;
    }
  }

  protected override void SetRequestAPI()
  {
    this.m_RequestAPI = "gshop/birthday/set";
  }

  protected override void SetPost()
  {
    this.m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
    this.m_PostData = UnityEngine.JsonUtility.ToJson(this.m_SendData);
  }

  protected override void GetReturnData()
  {
    base.GetReturnData();
    this.m_Response = UnityEngine.JsonUtility.FromJson<NWBirthdaySet.Response>(this.m_JsonText);
  }

  public NWBirthdaySet Connect(NWBirthdaySet.SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
  {
    this.m_SendData = sendData;
    this.SetAction(onSuccess, onFailure);
    this.Post();
    return this;
  }

  [System.Serializable]
  public class SendData : NetWorkBase.SendDataCommon
  {
    public int year;
    public int month;

    /// <summary>
    /// Values are copied as given with no range check, so a month of 0 or 13 is sent unchanged.
    /// </summary>
    public SendData(int year_in, int month_in)
    {
      this.year = year_in;
      this.month = month_in;
    }
  }

  [System.Serializable]
  public class Response
  {
    public int Status;
  }
}
