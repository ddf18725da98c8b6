/*
 * Rebuilds all outfit sets on the server from the local profile, then stores the bonuses the
 * server returns and logs the resulting outfit to Unity Analytics. The constructor snapshots the
 * default outfit and three wear slots into the request, Request connects a shared NWCordeSetChange
 * from NetWorkHelper, and Perther fills m_ResponseData, updates the selected outfit's bonuses and
 * sends the event. ErrorPerther keeps only the status, and Destroy releases the network instance
 * when Request stored one.
 */
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// 成型クラス
/// リクエスト
/// </summary>
public class NetworkRequestCordeSetChange : NetworkRequestBase
{
	// 送信用
	private NWCordeSetChange.SendData m_Param;

	// レスポンス用
	private NetworkRequestCordeSetChange.Response m_ResponseData;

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
	public NetworkRequestCordeSetChange()
	{
		// Sends the selected slot one-based, so m_SelectedWear 2 is sent as 3, together with the
		// four parts lists.
		Debug.Log("call:CordeSetChange.Constructor");
		// 再構築するコルデ
		int[][] corde = new int[4][];
		// Order is default outfit first, then m_Wears[0] to m_Wears[2]; m_Wears needs at least
		// three entries or this throws.
		corde[0] = UserDataManager.Instance.Profile.m_DefaultWears.PartsList;
		corde[1] = UserDataManager.Instance.Profile.m_Wears[0].PartsList;
		corde[2] = UserDataManager.Instance.Profile.m_Wears[1].PartsList;
		corde[3] = UserDataManager.Instance.Profile.m_Wears[2].PartsList;

		// 現在のコルデを取得
		m_Param = new NWCordeSetChange.SendData(UserDataManager.Instance.Profile.m_SelectedWear + 1, corde);
		// 自殺設定
		m_Suicide = true;
	}

	/// <summary>
	/// リクエスト
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:CordeSetChange.Request");
		// 生成
		NWCordeSetChange nw = NetWorkHelper.Instance.GetNWClass<NWCordeSetChange>();
		// With no instance from the helper nothing is sent and m_NWObj is null, which makes
		// Destroy a no-op.
		if(nw != null)
		{
			// コルデセット変更APIを叩く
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
		Debug.Log("call:CordeSetChange.Perther");
		// 取得
		NWCordeSetChange nw = networkBase as NWCordeSetChange;
		// A networkBase that is not an NWCordeSetChange leaves nw null and the next field read
		// throws.
		this.m_ResponseData = new NetworkRequestCordeSetChange.Response();

		// ステータスを取得する
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nw.response_code;

		// ボーナス情報格納用
		int[] shopBonus = new int[10];
		// Same slot layout as in NetworkRequestCordeChange: paired dress slots in shopBonus,
		// series sums in fashionBonus, both written to the outfit at m_SelectedWear as read now.
		int[] fashionBonus = new int[10];

		// 服ボーナス情報
		shopBonus[0] = nw.dress_bonus_info.blue_red_add_value;
		// Slot 2 of shopBonus is never written and stays 0; deco harvest goes only to slot 7.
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
			// An empty series list leaves every sum at 0; three entries each with red_coin_sub 2
			// give fashionBonus[2] = 6.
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

		// アナリティクスイベント：コルデを作成
		int selectedWear = UserDataManager.Instance.Profile.m_SelectedWear;
		// The event reads the parts list of the selected outfit after the bonuses are stored; it
		// sends indexes 1 and 3 to 7 only, so the list needs at least eight entries.
		int[] parts = UserDataManager.Instance.Profile.m_Wears[selectedWear].PartsList; 
		Analytics.CustomEvent("SetupCorde", new System.Collections.Generic.Dictionary<string, object>{
			{"Head_ID",			parts[1]},
			{"Face_ID",			parts[3]},
			{"Tops_ID",			parts[4]},
			{"Bottoms_ID", 		parts[5]},
			{"Hand_ID",			parts[6]},
			{"Other_ID",		parts[7]}
		});
	}

	/// <summary>
	/// 通信失敗時の処理
	/// </summary>
	/// <param name="status">Status.</param>
	/// <param name="networkBase">Network base.</param>
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase)
	{
		Debug.Log("call:CordeSetChange.ErrorPerther");
		this.m_ResponseData = new NetworkRequestCordeSetChange.Response();
		// On failure no bonuses are stored and no analytics event is sent.
		this.m_ResponseData.result_code = status;
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:CordeSetChange.Destroy");
		// Skips the release when Request never ran or the helper returned no instance.
		if(m_NWObj == null)
		{
			return;
		}
		// 通信クラスを破棄
		NetWorkHelper.Instance.DelNWClass<NWCordeSetChange>();
	}

	/// <summary>
	/// レスポンスを取得
	/// </summary>
	/// <value>The response.</value>
	public Response response { get { return m_ResponseData; } }
}
