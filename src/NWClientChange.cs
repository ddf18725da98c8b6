/*
 * Requests an auth code from clientChange.php and exposes it along with the status. The request
 * holds only the common fields, which SetPost fills with the access password before serializing.
 * GetReturnData parses the reply, and auth_code returns the string from it.
 */
using System;

public class NWClientChange : NetWorkBase
{
  private NWClientChange.SendData m_SendData;
  [UnityEngine.SerializeField] private NWClientChange.Response m_Response;

  public int response_code
  {
    get
    {
      return this.m_Response.Status;
    }
  }

  public string auth_code
  {
    get
    {
      return this.m_Response.auth_code;
    }
  }

  protected override void SetRequestAPI()
  {
    this.m_RequestAPI = "clientChange.php";
  }

  protected override void SetPost()
  {
    this.m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
    this.m_PostData = UnityEngine.JsonUtility.ToJson(this.m_SendData);
  }

  protected override void GetReturnData()
  {
    base.GetReturnData();
    this.m_Response = UnityEngine.JsonUtility.FromJson<NWClientChange.Response>(this.m_JsonText);
  }

  public NWClientChange Connect(NWClientChange.SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
    /// <summary>
    /// This is null when the reply has no auth_code key, because JsonUtility leaves missing fields
    /// at their defaults.
    /// </summary>
    public string auth_code;
  }
}
