/*
 * Loads the utility shop lineup along with two integer arrays of tab sale and tab limit values.
 * The request carries only the common fields, which SetPost fills with the access password before
 * serializing. GetReturnData parses the reply, and the lineup, tab_sale and tab_limit properties
 * hand out the parsed arrays.
 */
using System;

public class NWBenriitemShopLineup : NetWorkBase
{
  private NWBenriitemShopLineup.SendData m_SendData;
  [UnityEngine.SerializeField] private NWBenriitemShopLineup.Response m_Response;

  public int response_code
  {
    get
    {
      return this.m_Response.Status;
    }
  }

  /// <summary>
  /// Returns the array held by m_Response itself, so a caller's changes show up in later reads
  /// until the next reply replaces it.
  /// </summary>
  public NWBenriitemShopLineup.LineupInfo[] lineup
  {
    get
    {
      return this.m_Response.List;
    }
  }

  public int[] tab_sale
  {
    get
    {
      return this.m_Response.tab_sale;
    }
  }

  public int[] tab_limit
  {
    get
    {
      return this.m_Response.tab_limit;
    }
  }

  protected override void SetRequestAPI()
  {
    this.m_RequestAPI = "gshop/utility/list";
  }

  protected override void SetPost()
  {
    this.m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;
    this.m_PostData = UnityEngine.JsonUtility.ToJson(this.m_SendData);
  }

  protected override void GetReturnData()
  {
    base.GetReturnData();
    this.m_Response = UnityEngine.JsonUtility.FromJson<NWBenriitemShopLineup.Response>(this.m_JsonText);
  }

  public NWBenriitemShopLineup Connect(NWBenriitemShopLineup.SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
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
    public NWBenriitemShopLineup.LineupInfo[] List;
    public int[] tab_sale;
    public int[] tab_limit;
  }

  [System.Serializable]
  public class LineupInfo
  {
    public int shop_contents_id;
    public int icon_id;
    public int priority;
    public int sort;
    public int category;
    public int item_id;
    public int count;
    public string description;
    public int price_type;
    public int price_value;
    public int limit_num;
    /// <summary>
    /// Date and time values stay as raw strings; JsonUtility does not parse them, so any conversion
    /// is left to the reader.
    /// </summary>
    public string limit_interval_date;
    public int sale_type;
    public int sale_value;
    public string exist_start_date;
    public string exist_end_date;
    public string week_day;
    public string month_day;
    public string open_time;
    public string close_time;
    public string biginner_hour;
    /// <summary>
    /// buy_enable, buy_num and rest_buy arrive from the server for each entry; this class does not
    /// compute them.
    /// </summary>
    public bool buy_enable;
    public int buy_num;
    public int rest_buy;
  }
}
