/*
 * Reports arrival at a multi-goal destination and turns the reply into a rank, a bonus and one
 * flat reward array. The constructor packs the world id and map id. Request starts the
 * NWMultiGoalArrival call. Perther copies rank and bonus, then merges the reward list and the
 * present list into CityArrivalMultiBonusWindow.Reward entries marked by source. ErrorPerther
 * records only the status, and Destroy frees the network object when Request obtained one.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkRequestMultiGoalArrival : NetworkRequestBase {

	private NWMultiGoalArrival.SendData	m_Param;

	private Response	m_ResponseData = null;

	//================================================================================
	// リクエスト情報クラス
	//--------------------------------------------------------------------------------
	public class Response : NetworkRequestBase.Response
	{
		public int rank;
		public int bonus;
		public CityArrivalMultiBonusWindow.Reward[] rewardList;
	}

	//================================================================================
	// コンストラクタ
	//--------------------------------------------------------------------------------
	public NetworkRequestMultiGoalArrival(int worldId, int mapId) {

		Debug.Log("call:MultiGoalArrival.Constructor");

		m_Param = new NWMultiGoalArrival.SendData(worldId, mapId);

		// Set false for this request; its meaning lies in NetworkRequestBase.
		m_Suicide = false;
	}

	//================================================================================
	// リクエスト発行
	//--------------------------------------------------------------------------------
	public override void Request() {

		Debug.Log("call:MultiGoalArrival.Request");

		NWMultiGoalArrival obj = NetWorkHelper.Instance.GetNWClass<NWMultiGoalArrival>();

		if (obj != null) {
			
			obj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}
			
		// Null is stored when no object was available, which later makes Destroy skip DelNWClass.
		m_NWObj = obj;
	}

	//================================================================================
	// 通信結果取得(正常)
	//--------------------------------------------------------------------------------
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:MultiGoalArrival.Perther");

		// networkBase has to be an NWMultiGoalArrival, or response becomes null and the next read
		// throws.
		NWMultiGoalArrival response = networkBase as NWMultiGoalArrival;

		m_ResponseData = new Response();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)response.response_code;

		m_ResponseData.rank = response.rank;
		m_ResponseData.bonus = response.bonus;

		List<CityArrivalMultiBonusWindow.Reward> rewardlist = new List<CityArrivalMultiBonusWindow.Reward>();

		// Both lists are null-checked, so either may be missing; when both are null rewardList
		// ends up as an empty array rather than null.
		if (response.reward_list != null) {

			bool present = false;
			for (int i = 0; i < response.reward_list.Length; ++i) {

				// Plain rewards are added first with the present flag false.
				rewardlist.Add(new CityArrivalMultiBonusWindow.Reward(response.reward_list[i], present));
			}
		}

		if (response.present_list != null) {

			bool present = true;
			for (int i = 0; i < response.present_list.Length; ++i) {

				// Presents follow with the flag true; for example, two rewards and one present
				// give three entries, with only the last marked as a present.
				rewardlist.Add(new CityArrivalMultiBonusWindow.Reward(response.present_list[i], present));
			}
		}

		m_ResponseData.rewardList = rewardlist.ToArray();
	} 

	//================================================================================
	// 通信結果取得(エラー検出)
	//--------------------------------------------------------------------------------
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:MultiGoalArrival.ErrorPerther");

		m_ResponseData = new Response();
		// rank, bonus and rewardList stay at their defaults of 0, 0 and null on this path.
		m_ResponseData.result_code = status;
	}

	//================================================================================
	// 破棄処理
	//--------------------------------------------------------------------------------
	public override void Destroy() {

		Debug.Log("call:MultiGoalArrival.Destroy");

		if (m_NWObj == null) {
			return;
		}

        NetWorkHelper netWorkHelper = NetWorkHelper.Instance;
        netWorkHelper.DelNWClass<NWMultiGoalArrival>();
	}

	//================================================================================
	// 取得処理
	//--------------------------------------------------------------------------------
	public Response response {
		// Null until Perther or ErrorPerther has filled it.
		get { return m_ResponseData; }
	}
}
