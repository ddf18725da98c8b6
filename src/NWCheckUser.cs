/*
 * Sends a token, a uid, a channel code and an SDK type to the quick/sdk/quick/check/user endpoint,
 * and reports only the status. Connect stores the request and posts it. SetPost adds the access
 * password and serializes the request, and GetReturnData parses the reply for response_code.
 */
using System;

public class NWCheckUser : NetWorkBase
{
  private NWCheckUser.SendData m_SendData;
  [UnityEngine.SerializeField] private NWCheckUser.Response m_Response;

  public int response_code
  {
    get
    {
      return this.m_Response.Status;
    }
  }

  protected override void SetRequestAPI()
  {
    this.m_RequestAPI = "quick/sdk/quick/check/user";
  }

  protected override void SetPost()
  {
    this.m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
    this.m_PostData = UnityEngine.JsonUtility.ToJson(this.m_SendData);
  }

  protected override void GetReturnData()
  {
    base.GetReturnData();
    this.m_Response = UnityEngine.JsonUtility.FromJson<NWCheckUser.Response>(this.m_JsonText);
  }

  public NWCheckUser Connect(NWCheckUser.SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
  {
    this.m_SendData = sendData;
    this.SetAction(onSuccess, onFailure);
    this.Post();
    return this;
  }

  [System.Serializable]
  public class SendData : NetWorkBase.SendDataCommon
  {
    public string token;
    public string uid;
    public string channel_code;
    public string sdk_type;

    /// <summary>
    /// The capitalized parameters map one to one onto the lower-case JSON fields. JsonUtility
    /// writes a null string as an empty string.
    /// </summary>
    public SendData(string Token, string Uid, string Channel_code, string Sdk_type)
    {
      this.token = Token;
      this.uid = Uid;
      this.channel_code = Channel_code;
      this.sdk_type = Sdk_type;
    }
  }

  [System.Serializable]
  public class Response
  {
    public int Status;
  }
}
