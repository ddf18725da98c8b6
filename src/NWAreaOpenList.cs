/*
 * Asks the server which areas are open in one world and keeps the parsed reply. Connect stores the
 * request, registers the callbacks and posts. SetPost writes the access password from
 * UserDataManager into that stored request and serializes it, so it needs Connect to have set
 * m_SendData first. GetReturnData turns the reply text into m_Response, which response_code and
 * areaopen_list read.
 */
using System;

public class NWAreaOpenList : NetWorkBase
{
  private NWAreaOpenList.SendData m_SendData;
  [UnityEngine.SerializeField] private NWAreaOpenList.Response m_Response;

  public int response_code
  {
    get
    {
      return this.m_Response.Status;
    }
  }

  public NWAreaOpenList.AreaOpenList[] areaopen_list
  {
    get
    {
      return this.m_Response.AreaOpenList;
    }
  }

  protected override void SetRequestAPI()
  {
    this.m_RequestAPI = "areaopen/list";
  }

  protected override void SetPost()
  {
    this.m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
    this.m_PostData = UnityEngine.JsonUtility.ToJson(this.m_SendData);
  }

  protected override void GetReturnData()
  {
    base.GetReturnData();
    // JsonUtility matches keys to field names exactly, so the reply must use Status and
    // AreaOpenList; a key that is missing leaves its field at 0 or null.
    this.m_Response = UnityEngine.JsonUtility.FromJson<NWAreaOpenList.Response>(this.m_JsonText);
  }

  public NWAreaOpenList Connect(NWAreaOpenList.SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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

    public SendData(int worldId)
    {
      this.world_id = worldId;
    }
  }

  [System.Serializable]
  public class Response
  {
    public int Status;
    public NWAreaOpenList.AreaOpenList[] AreaOpenList;
  }

  [System.Serializable]
  public class AreaOpenList
  {
    public int world_id;
    public int area_no;
  }
}
