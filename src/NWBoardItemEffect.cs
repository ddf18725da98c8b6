/*
 * Fetches the board item effects active in one world, plus a BlockWay value, from the server.
 * Connect stores the world request and posts it. SetPost adds the access password and serializes
 * the request, and GetReturnData parses the reply into m_Response, which effect_info and brock
 * read.
 */
using System;

public class NWBoardItemEffect : NetWorkBase
{
  private NWBoardItemEffect.SendData m_SendData;
  [UnityEngine.SerializeField] private NWBoardItemEffect.Response m_Response;

  public int response_code
  {
    get
    {
      return this.m_Response.Status;
    }
  }

  public NWBoardItemEffect.EffectInfo[] effect_info
  {
    get
    {
      return this.m_Response.Effect_info;
    }
  }

  public int brock
  {
    get
    {
      // brock returns the BlockWay field unchanged; it is 0 when the reply has no such key.
      return this.m_Response.BlockWay;
    }
  }

  protected override void SetRequestAPI()
  {
    this.m_RequestAPI = "boarditem/effect";
  }

  protected override void SetPost()
  {
    this.m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
    this.m_PostData = UnityEngine.JsonUtility.ToJson(this.m_SendData);
  }

  protected override void GetReturnData()
  {
    base.GetReturnData();
    this.m_Response = UnityEngine.JsonUtility.FromJson<NWBoardItemEffect.Response>(this.m_JsonText);
  }

  public NWBoardItemEffect Connect(NWBoardItemEffect.SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
    public NWBoardItemEffect.EffectInfo[] Effect_info;
    public int BlockWay;
  }

  [System.Serializable]
  public class EffectInfo
  {
    /// <summary>
    /// Each entry pairs a use type and an item id with the turns it still has left, as sent by the
    /// server.
    /// </summary>
    public int use_type;
    public int item_id;
    public int remained_turn;
  }
}
