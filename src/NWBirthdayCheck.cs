/*
 * Asks the server for the stored birth year and month, an age and a total, and exposes each one as
 * a property. SendData adds no fields, so the request is just the common data with the access
 * password that SetPost writes in. GetReturnData parses the reply into m_Response.
 */
using System;

public class NWBirthdayCheck : NetWorkBase
{
  private NWBirthdayCheck.SendData m_SendData;
  [UnityEngine.SerializeField] private NWBirthdayCheck.Response m_Response;

  public int response_code
  {
    get
    {
      return this.m_Response.Status;
    }
  }

  public int birth_year
  {
    get
    {
      return this.m_Response.BirthYear;
    }
  }

  public int birth_month
  {
    get
    {
      // Reads the BirthdMonth field. JsonUtility matches keys to field names exactly, so the reply
      // key must be spelled that way or this stays 0.
      return this.m_Response.BirthdMonth;
    }
  }

  public int age
  {
    get
    {
      return this.m_Response.Age;
    }
  }

  public int total
  {
    get
    {
      return this.m_Response.Total;
    }
  }

  protected override void SetRequestAPI()
  {
    this.m_RequestAPI = "gshop/birthday/check";
  }

  protected override void SetPost()
  {
    this.m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
    this.m_PostData = UnityEngine.JsonUtility.ToJson(this.m_SendData);
  }

  protected override void GetReturnData()
  {
    base.GetReturnData();
    this.m_Response = UnityEngine.JsonUtility.FromJson<NWBirthdayCheck.Response>(this.m_JsonText);
  }

  public NWBirthdayCheck Connect(NWBirthdayCheck.SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
    public int BirthYear;
    public int BirthdMonth;
    public int Age;
    public int Total;
  }
}
