/*
 * Fetches the banner list for one place id from the server and keeps it for the caller. Connect
 * stores the request and posts it. SetPost adds the access password and serializes the request,
 * and GetReturnData parses the reply into m_Response, which response_code and banner read.
 */
using System;

public class NWBannerGet : NetWorkBase
{
  private NWBannerGet.SendData m_SendData;
  [UnityEngine.SerializeField] private NWBannerGet.Response m_Response;

  public int response_code
  {
    get
    {
      return this.m_Response.Status;
    }
  }

  public NWBannerGet.BannerInfo[] banner
  {
    get
    {
      return this.m_Response.Banner;
    }
  }

  protected override void SetRequestAPI()
  {
    this.m_RequestAPI = "banner/get";
  }

  protected override void SetPost()
  {
    this.m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
    this.m_PostData = UnityEngine.JsonUtility.ToJson(this.m_SendData);
  }

  protected override void GetReturnData()
  {
    base.GetReturnData();
    this.m_Response = UnityEngine.JsonUtility.FromJson<NWBannerGet.Response>(this.m_JsonText);
  }

  public NWBannerGet Connect(NWBannerGet.SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
  {
    this.m_SendData = sendData;
    this.SetAction(onSuccess, onFailure);
    this.Post();
    return this;
  }

  [System.Serializable]
  public class SendData : NetWorkBase.SendDataCommon
  {
    public int place_id;

    public SendData(int placeId)
    {
      this.place_id = placeId;
    }
  }

  /// <summary>
  /// Numbering starts at 1 and each later member counts up by one, so Rotation is 11 and 0 names no
  /// member.
  /// </summary>
  public enum BANNER_ID : int
  {
      CordeNormal = 1,
      CordeEvent,
      EventTop,
      EventHome,
      GachaNormal,
      GachaEvent,
      PickupEvent,
      PickupSale,
      News,
      EventTopFull,
      Rotation,       // ホームのローテーションバナー (UserDataManager)
  }

	[System.Serializable]
  public class Response
  {
    public int Status;
    public NWBannerGet.BannerInfo[] Banner;
  }

  [System.Serializable]
  public class BannerInfo
  {
    public int target_id;
    /// <summary>
    /// The image path and link stay as the strings the server sent; JsonUtility leaves them null
    /// when a key is missing.
    /// </summary>
    public string image_path;
    public int link_id;
    public string link_url;
  }
}
