/*
 * Sends the currently selected outfit slot to the server and stores the bonus values it returns on
 * that outfit. The constructor fixes the request data, Request looks up a shared NWCordeChange
 * instance from NetWorkHelper and connects it with the base class callbacks, and Perther or
 * ErrorPerther then fills m_ResponseData. Destroy hands the instance back to NetWorkHelper only if
 * Request stored one.
 */
using UnityEngine;

/// <summary>
/// 成型クラス
/// リクエスト
/// </summary>
public class NetworkRequestCordeChange : NetworkRequestBase
{
	// 送信用
	private NWCordeChange.SendData m_Param;

	// ゲット用
	private int m_CordeNo;

	// レスポンス用
	private Response m_ResponseData;

	/// <summary>
	/// レスポンスクラス
	/// </summary>
	public class Response: NetworkRequestBase.Response
	{
		public string auth_code;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetworkRequestCordeChange()
	{
		// The slot is read once, here, and sent one-based: with m_SelectedWear 0 the server
		// receives 1.
		Debug.Log("call:CordeChange.Constructor");
		// 現在のコルデを取得
		m_Param = new NWCordeChange.SendData(UserDataManager.Instance.Profile.m_SelectedWear + 1);
		// 自殺設定
		m_Suicide = true;
	}

	/// <summary>
	/// リクエスト
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:CordeChange.Request");
		// 生成
		NWCordeChange nw = NetWorkHelper.Instance.GetNWClass<NWCordeChange>();
		// If the helper returns null, no connection starts and m_NWObj becomes null, so Destroy
		// later skips the release.
		if(nw != null)
		{
			// 設定したコルデの変更を命令
			nw.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}
		m_NWObj = nw;
	}

	/// <summary>
	/// 通信成功時の処理
	/// </summary>
	/// <param name="status">Status.</param>
	/// <param name="networkBase">Network base.</param>
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:CordeChange.Perther");
		// 取得
		NWCordeChange nw = networkBase as NWCordeChange;
		// A networkBase of another type makes nw null and the next field read throws; response
		// stays null until Perther or ErrorPerther runs.
		this.m_ResponseData = new NetworkRequestCordeChange.Response();

		// ステータスを取得する
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nw.response_code;

		// ボーナス情報格納用
		int[] shopBonus = new int[10];
		// shopBonus takes the dress values and fashionBonus sums the series values; both go to the
		// outfit at m_SelectedWear as read when the reply arrives, which can differ from the slot
		// sent.
		int[] fashionBonus = new int[10];

		// 服ボーナス情報
		shopBonus[0] = nw.dress_bonus_info.blue_red_add_value;
		// Each dress value fills a pair of slots (0 and 1, 3 and 4, 5 and 6, 8 and 9), deco
		// harvest fills only slot 7, and slot 2 keeps its default 0.
		shopBonus[1] = nw.dress_bonus_info.blue_red_add_value;
		shopBonus[3] = nw.dress_bonus_info.luckey_add_value;
		shopBonus[4] = nw.dress_bonus_info.luckey_add_value;
		shopBonus[5] = nw.dress_bonus_info.lilizabeth_sub_value;
		shopBonus[6] = nw.dress_bonus_info.lilizabeth_sub_value;
		shopBonus[8] = nw.dress_bonus_info.goal_reward_value;
		shopBonus[9] = nw.dress_bonus_info.goal_reward_value;
		shopBonus[7] = nw.dress_bonus_info.deco_harvest_value;

		// セット一覧
		for(int i = 0; i < nw.series_bonus_info.Length; ++i)
		{
			// お店関連
			fashionBonus[0] += nw.series_bonus_info[i].blue_coin_add;
			// Sums over every series entry, so an empty list leaves all ten slots 0; two entries
			// with goal_reward 5 and 3 give 8 in both slot 8 and slot 9.
			fashionBonus[1] += nw.series_bonus_info[i].red_coin_add;
			fashionBonus[2] += nw.series_bonus_info[i].red_coin_sub;
			fashionBonus[3] += nw.series_bonus_info[i].luckey_coin_add;
			fashionBonus[4] += nw.series_bonus_info[i].luckey_apple_add;
			fashionBonus[5] += nw.series_bonus_info[i].lilizabeth_coin_sub;
			fashionBonus[6] += nw.series_bonus_info[i].lilizabeth_apple_sub;
			fashionBonus[8] += nw.series_bonus_info[i].goal_reward;
			fashionBonus[9] += nw.series_bonus_info[i].goal_reward;
			// ファッションチェック関連
			fashionBonus[7] += nw.series_bonus_info[i].deco_harvest;
		}

		// ボーナス情報
		UserDataManager.Instance.Profile.m_Wears[UserDataManager.Instance.Profile.m_SelectedWear].BonusInport(shopBonus, fashionBonus);

	}

	/// <summary>
	/// 通信失敗時の処理
	/// </summary>
	/// <param name="status">Status.</param>
	/// <param name="networkBase">Network base.</param>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:CordeChange.ErrorPerther");
		// Only the status passed in is kept; auth_code stays null and no profile data changes.
		this.m_ResponseData = new NetworkRequestCordeChange.Response();
		this.m_ResponseData.result_code = status;
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:CordeChange.Destroy");
		// Returns without releasing when Request never ran or got no instance from the helper.
		if(m_NWObj == null)
		{
			return;
		}
		// 通信クラスを破棄
		NetWorkHelper.Instance.DelNWClass<NWCordeChange>();
	}

	/// <summary>
	/// レスポンスを取得
	/// </summary>
	/// <value>The response.</value>
	public Response response { get { return m_ResponseData; } }
}
