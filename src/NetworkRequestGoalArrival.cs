/*
 * Reports reaching a goal at a map id and returns the goal reward, the next goal's reward, an
 * early bonus turn count and an unlocked item id. Request connects the NWGoalArrival object from
 * NetWorkHelper, and Perther copies the four values into Response. Response.Copy lets a caller
 * keep a separate copy of the result. m_Suicide is false so the result can be held across scenes.
 */
using UnityEngine;
using App;

//------------------------------------------------------------------------------------/
//
// ゴール到達 リクエスト
//
//------------------------------------------------------------------------------------/
public class NetworkRequestGoalArrival : NetworkRequestBase
{
	//--------------------------------------------------/
	// メンバ変数
	//--------------------------------------------------/
	private NWGoalArrival.SendData m_Param = null;

	/** 成功時のレスポンスデータ. */
	private Response m_ResponseData = null;
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="placeId">マップid</param>
	/// <param name="state">呼ぶタイミング</param>
	public NetworkRequestGoalArrival(int placeId, int state = 0)
	{
		Debug.Log("call:GoalArrival.SendData");
		// state defaults to 0, the value of State.Reading; State.Arrival is 1.
		this.m_Param = new NWGoalArrival.SendData(placeId, state);

		// シーン越しで使うためfalse
		this.m_Suicide = false;
	}

	/// <summary>
	/// リクエスト送信.
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:GoalArrival.SendData");
		NWGoalArrival request = null;
		request = App.SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWGoalArrival>();
		if(request != null)
		{
			// If NetWorkHelper returns null, nothing is sent and m_NWObj stays null.
			request.Connect(this.m_Param, this.m_OnNetworkSuccess, this.m_OnNetworkFail);
		}
		this.m_NWObj = request;
	}

	/// <summary>
	/// リクエストの結果取得.
	/// </summary>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:GoalArrival.SendData");
		NWGoalArrival tmp = networkBase as NWGoalArrival;
		this.m_ResponseData = new Response();
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)(tmp.response_code);

		//m_ResponseData にデータ詰め込む
		this.m_ResponseData.GoalReward = tmp.goal_reward;
		this.m_ResponseData.NextGoalReward = tmp.next_goal_reward;
		this.m_ResponseData.EarlyBonusTurn = tmp.early_bonus_turn;
		this.m_ResponseData.UnlockItemId = tmp.unlock_item_id;
	}

	/// <summary>
	/// リクエストの結果取得+エラー発生の場合用.
	/// </summary>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:GoalArrival.SendData");
		this.m_ResponseData = new Response();
		// Errors store only the status, so GoalReward and NextGoalReward stay null.
		this.m_ResponseData.result_code = status;
	}

	/// <summary>
	/// パケット削除(SuicideがTrue、かつコールバック呼出し後に自動で呼び出される).
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:GoalArrival.SendData");
		// Skips the release when Request obtained no NWGoalArrival object.
		if(null == this.m_NWObj)
		{
			return;
		}
		App.SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGoalArrival>();
	}

	//--------------------------------------------------/
	// アクセッサ
	//--------------------------------------------------/
	
	public Response response
	{
		get
		{
			return this.m_ResponseData;
		}
	}

	/// <summary>
	/// レスポンスデータ(NetworkRequestGoalArrival専用).
	/// </summary>
	public class Response:NetworkRequestBase.Response
	{
		/// <summary>ゴール報酬</summary>
		public NWGoalArrival.Reward GoalReward;
		
		/// <summary>次のゴール報酬</summary>
		public NWGoalArrival.Reward NextGoalReward;
		
		/// <summary>早期ボーナスターン数</summary>
		public int EarlyBonusTurn;
		
		/// <summary>
		/// 解禁アイテム 解禁アイテムが無い場合は、0
		/// </summary>
		public int UnlockItemId;

		/// <summary>コンストラクタ</summary>
		public Response() {}
		
		/// <summary>ディープコピー作成</summary>
		/// <returns>ディープコピーしたオブジェクト</returns>
		public NetworkRequestGoalArrival.Response Copy()
		{
			// Each reward is copied through its own Copy, and a null reward stays null in the
			// copy; the two ints are copied by value. result_code is not set on the copy.
			Response response = new Response();
			if(null != this.GoalReward)
			{
				response.GoalReward = this.GoalReward.Copy();
			}
			if(null != this.NextGoalReward)
			{
				response.NextGoalReward = this.NextGoalReward.Copy();
			}
			response.EarlyBonusTurn = this.EarlyBonusTurn;
			response.UnlockItemId = this.UnlockItemId;
			
			return response;
		}
	}

	//--------------------------------------------------/
	// enum
	//--------------------------------------------------/
	
	/// <summary>
	/// リクエスト時のコード
	/// </summary>
	public enum State
	{
		/// <summary>読み取り</summary>
		Reading = 0,
		
		/// <summary>報酬</summary>
		Arrival = 1
	}
}
