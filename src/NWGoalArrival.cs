/*
 * Posts a goal judgement for one city to the server and exposes the parsed reply. The caller
 * builds a SendData and passes it to Connect, which stores it, registers the callbacks and calls
 * Post. SetPost stamps the access password from UserDataManager onto that request and turns it
 * into JSON with JsonUtility. GetReturnData parses m_JsonText into m_Response, which every
 * property reads. Reward.Copy lets callers keep a reward that is separate from the parsed reply.
 */
using System;
using UnityEngine;

/**
@brief 加盟街のゴール判定した際に叩くAPI
@note 叩いたら街のマスターデータ情報を更新
*/
public class NWGoalArrival : NetWorkBase {

	[System.Serializable]
	public class SendData : NetWorkBase.SendDataCommon {
		public int city_id;//		加盟街Id
		public int goal;//		判定した街ゴールの種別(0~2)
					
		/// <summary>
		/// Parameter names differ from the fields: mapId fills city_id and state fills goal, so
		/// SendData(12, 1) sends city_id 12 and goal 1.
		/// </summary>
		public SendData(int mapId, int state) {
			this.city_id = mapId;
			this.goal = state;
		}
			
	}
		
	[System.Serializable]
	public class Response {
		public int Status;
		public Reward GoalReward;//	今回ゴールしたゴール報酬の詳細
		public Reward NextGoalReward;//	次回ゴールしたゴール報酬の詳細
		public int EarlyBonusTurn;//		早めにゴール判定していたらボーナスターンが付く
		public UnlockItem UnlockLineup; // 今の街で解禁されているラインナップ（ないときはnull)
	}
		
	//	今回ゴールしたゴール報酬の詳細
	[System.Serializable]
	public class Reward {
		public RewardItem[] early_bonus;//		早め報酬
		public RewardItem[] first_bonus;//		初回報酬
		public RewardItem[] normal_bonus;//		通常報酬
		
		/// <summary>
		/// Builds a new array and new RewardItem objects for each of the three lists, copying the
		/// three int fields one by one, so later edits to the copy leave this reward untouched. A
		/// list that is null here stays null in the copy, because the copy's fields start as null.
		/// For example, an early_bonus of two items yields a new two-item array with matching ids,
		/// types and counts.
		/// </summary>
		public Reward Copy() {
			Reward copy = new Reward ();

			if (this.early_bonus != null) {
				copy.early_bonus = new RewardItem[this.early_bonus.Length];
				for (int i = 0; i < copy.early_bonus.Length; i++) {
					copy.early_bonus [i] = new RewardItem ();
					copy.early_bonus [i].reward_item_id = this.early_bonus [i].reward_item_id;
					copy.early_bonus [i].reward_item_type = this.early_bonus [i].reward_item_type;
					copy.early_bonus [i].reward_item_num = this.early_bonus [i].reward_item_num;
				}
			}
			if (this.first_bonus != null) {
				copy.first_bonus = new RewardItem[this.first_bonus.Length];
				for (int i = 0; i < copy.first_bonus.Length; i++) {
					copy.first_bonus [i] = new RewardItem ();
					copy.first_bonus [i].reward_item_id = this.first_bonus [i].reward_item_id;
					copy.first_bonus [i].reward_item_type = this.first_bonus [i].reward_item_type;
					copy.first_bonus [i].reward_item_num = this.first_bonus [i].reward_item_num;
				}
			}
			if (this.normal_bonus != null) {
				copy.normal_bonus = new RewardItem[this.normal_bonus.Length];
				for (int i = 0; i < copy.normal_bonus.Length; i++) {
					copy.normal_bonus [i] = new RewardItem ();
					copy.normal_bonus [i].reward_item_id = this.normal_bonus [i].reward_item_id;
					copy.normal_bonus [i].reward_item_type = this.normal_bonus [i].reward_item_type;
					copy.normal_bonus [i].reward_item_num = this.normal_bonus [i].reward_item_num;
				}
			}
			return copy;
		}
	}
	
	[System.Serializable]
	public class RewardItem {
		public int reward_item_id;//		報酬アイテムId
		public int reward_item_type;//		報酬アイテムTYPE(0はコイン,1はりんご,2はコーデ,3はダイス)
		public int reward_item_num;//		報酬アイテム量
	}
	
	[System.Serializable]
	public class UnlockItem {
		public int shop_item_id; // 解禁されたアイテムがリストに含まれない場合は-1
	}

	SendData m_SendData;
		
	[SerializeField]
	private Response m_Response;
	
	#region プロパティ
		
	public int response_code {
		get {
			return m_Response.Status;
		}
	}
	
	public Reward goal_reward {
		get {
			return m_Response.GoalReward;
		}
	}
	
	public Reward next_goal_reward {
		get {
			return m_Response.NextGoalReward;
		}
	}
	
	public int early_bonus_turn {
		get {
			return m_Response.EarlyBonusTurn;
		}
	}
				
	/// <summary>
	/// Reads through UnlockLineup, so the nested object must be present in the parsed reply before
	/// this is called.
	/// </summary>
	public int unlock_item_id {
		get {
			return m_Response.UnlockLineup.shop_item_id;
		}
	}
		
	#endregion
		
	protected override void SetRequestAPI() {
		m_RequestAPI = "city/information";
	}
		
	/// <summary>
	/// Depends on Connect having stored m_SendData first, because it writes the password onto that
	/// object before serializing it. The JSON keys are the field names, such as city_id and goal.
	/// </summary>
	protected override void SetPost() {
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson (m_SendData);
	}
		
	protected override void GetReturnData() {
		base.GetReturnData ();
		m_Response = JsonUtility.FromJson<Response> (m_JsonText);
	}
		
	/// <summary>
	/// Stores the request first so that SetPost has data to send, then attaches the callbacks and
	/// starts the request. It returns this instance so the caller can hold on to it and read the
	/// properties later.
	/// </summary>
	public NWGoalArrival Connect(
	SendData sendData
	,Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null
	, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null) {
	    m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}

}
