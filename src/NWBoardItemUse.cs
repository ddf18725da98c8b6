/*
 * Uses one board item in a given world and returns the effects the server reports. Connect stores
 * the request and posts it. SetPost writes the access password in and serializes the request, and
 * GetReturnData parses the reply into m_Response for response_code and effect_info.
 */
using System;

public class NWBoardItemUse : NetWorkBase
{
  private NWBoardItemUse.SendData m_SendData;
  [UnityEngine.SerializeField] private NWBoardItemUse.Response m_Response;

  public int response_code
  {
    get
    {
      return this.m_Response.Status;
    }
  }

  public NWBoardItemUse.EffectInfo[] effect_info
  {
    get
    {
      return this.m_Response.Effect_info;
    }
  }

  protected override void SetRequestAPI()
  {
    this.m_RequestAPI = "boarditem/use";
  }

  protected override void SetPost()
  {
    this.m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
    this.m_PostData = UnityEngine.JsonUtility.ToJson(this.m_SendData);
  }

  protected override void GetReturnData()
  {
    base.GetReturnData();
    this.m_Response = UnityEngine.JsonUtility.FromJson<NWBoardItemUse.Response>(this.m_JsonText);
  }

  public NWBoardItemUse Connect(NWBoardItemUse.SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
  {
    this.m_SendData = sendData;
    this.SetAction(onSuccess, onFailure);
    this.Post();
    return this;
  }

  [System.Serializable]
  public class SendData : NetWorkBase.SendDataCommon
  {
    public int item_id;
    public int world_id;

    /// <summary>
    /// The world id comes first in the parameter list but is assigned second. new SendData(2, 15)
    /// gives world_id 2 and item_id 15, so swapping the arguments sends the wrong item.
    /// </summary>
    public SendData(int worldId, int itemId)
    {
      this.item_id = itemId;
      this.world_id = worldId;
    }
  }

	[System.Serializable]
  public class Response
  {
    public int Status;
    public NWBoardItemUse.EffectInfo[] Effect_info;
  }

  [System.Serializable]
  public class EffectInfo
  {
    /// <summary>
    /// These entries have the same shape as the effect entries returned by NWBoardItemEffect: one
    /// per active item, with its remaining turns.
    /// </summary>
    public int use_type;
    public int item_id;
    public int     remained_turn;
  }
}
