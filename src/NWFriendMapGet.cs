/*
 * Loads a friend's map from friend/map for the given friend user id. Connect stores the id,
 * registers the callbacks and starts Post. SetPost adds the access password and serializes the
 * data to JSON. GetReturnData parses the reply into a status, a friend flag, the friend's map id,
 * a profile, a list of harvested decoration ids and a DecoInfo array. Each accessor returns one
 * part of that parsed reply.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NWFriendMapGet : NetWorkBase {

  [Serializable]
  public class SendData : SendDataCommon {
    public string friend_user_id;

    public SendData(string friend_id) {
      friend_user_id = friend_id;
    }
  }

  [Serializable]
  public class Response
  {
    public int Status;
    public int IsFriend;
    public int FriendMapId;
    public FriendProfile FriendInfo;
    public int[] HarvestDecoIdList;
    public DecoInfo[] DecoList;
  }

  [Serializable]
  public class FriendProfile
  {
    public string user_id;
    public string user_name;
    public int user_level;
    public int exp_point;
    public int happy_point;
    public int happy_point_max;
    public int movable_count_remain;
    public int movable_count_max;
    public string last_movable_count_update;
    public string last_goal_shuffle_date;
    public int dice_ticket_num;
    public int kitty_coins_num;
    public int apples_num;
    public int kitty_gems_num;
    public int friend_point;
    public int gacha_ticket;
    public int corde_set_id;
    public int current_world_no;
  }

  [Serializable]
  public class DecoInfo {
    public int id;
    public int decoparts_id;
    public int world_id;
    public int region;
    public int reversal;
    public int position_x;
    public int position_y;
    public int level;
    public int harvest_count_offset;
    public string last_harvest_date;
  }

	private SendData m_SendData;
	[SerializeField]
    private Response m_Response;

	public int response_code
	{
		get { return m_Response.Status; }
	}
  public FriendProfile friend_info
	{
		get { return m_Response.FriendInfo; }
	}

  public DecoInfo[] deco_list
  {
    get { return m_Response.DecoList; }
  }

  public int[] harvest_decoId_list
  {
    get { return m_Response.HarvestDecoIdList; }
  }

  /// <summary>
  /// This is exposed as an int, not a bool, because the reply field is parsed into an int.
  /// </summary>
  public int is_friend
  {
    get { return m_Response.IsFriend; }
  }

  public int friend_mapid
  {
    get { return m_Response.FriendMapId; }
  }

  protected override void SetRequestAPI()
  {
    m_RequestAPI = "friend/map";
  }

  protected override void SetPost()
  {

		m_SendData.password = App.SingletonMonoBehaviour<UserDataManager>.Instance.AccessPassword;

		m_PostData = JsonUtility.ToJson(m_SendData);
  }

  protected override void GetReturnData()
  {
    base.GetReturnData();

		// JsonUtility fills nested classes and arrays by exact key name, so FriendInfo, DecoList
		// and HarvestDecoIdList must match the reply's casing. An int key the reply omits stays 0;
		// for example, is_friend then reads 0.
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
  }

  public NWFriendMapGet Connect(SendData sendData, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
  {
		m_SendData = sendData;

    SetAction(onSuccess, onFailure);

    Post();

    return this;
  }

}
