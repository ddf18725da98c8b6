/*
 * Fetches all outfit sets from the server and writes them into the local profile, then stores the
 * bonus values on the selected outfit. The constructor builds an empty request, Request connects a
 * shared NWCordeSetGet from NetWorkHelper, and Perther fills m_ResponseData, copies each set into
 * the profile and applies the bonuses. ErrorPerther only records the status, and Destroy releases
 * the network instance when Request stored one.
 */
using UnityEngine;

/// <summary>
/// 成型クラス
/// リクエスト
/// </summary>
public class NetworkRequestCordeSetGet : NetworkRequestBase
{
	// '送信用
	private NWCordeSetGet.SendData m_Param;

	// ゲット用
	private NetworkRequestCordeSetGet.Response m_ResponseData;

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
	public NetworkRequestCordeSetGet()
	{
		Debug.Log("call:CordeSetGet.Constructor");
		// 送信用の作成
		m_Param = new NWCordeSetGet.SendData();
		// 自殺設定
		m_Suicide = true;
	}

	/// <summary>
	/// リクエスト
	/// </summary>
	public override void Request()
	{
		Debug.Log("call:CordeSetGet.Request");
		// 生成
		NWCordeSetGet nw = NetWorkHelper.Instance.GetNWClass<NWCordeSetGet>();
		// If the helper gives no instance, no request is sent and m_NWObj stays null, so Destroy
		// does nothing.
		if(nw != null)
		{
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
		Debug.Log("call:CordeSetGet.Perther");
		// 取得
		NWCordeSetGet nw = networkBase as NWCordeSetGet;
		// A networkBase of another type leaves nw null and the next field read throws; only the
		// first entry of result_list is read.
		this.m_ResponseData = new NetworkRequestCordeSetGet.Response();

		// ステータスを取得する
		this.m_ResponseData.result_code = (NetWorkError.ErrorStatus)nw.response_code;
		// コルデ情報を格納する
		for (int i = 0; i < nw.result_list[0].CordeList.Length; i++)
		{
			// セットIDが0はデフォルト
			if (nw.result_list[0].CordeList[i].SetId == 0)
			{
				// SetId 0 is the default outfit; any other id is one-based, so SetId 1 goes to
				// wear index 0 and SetId 3 to index 2.
				UserDataManager.Instance.Profile.AvatarWearDefaultSet(nw.result_list[0].CordeList[i].CordeSet);
			}
			else
			{
				// コルデセットIDから-1した値が実際の配列値
				int WearId = nw.result_list[0].CordeList[i].SetId - 1;
				// ボーナス無しのコルデを格納
				UserDataManager.Instance.Profile.AvatarWearSet(WearId, nw.result_list[0].CordeList[i].CordeSet);
			}
		}

		// ボーナス情報格納用
		int[] shopBonus = new int[10];
		// Both arrays start at 0, so when bonus_info is null BonusInport still runs with all
		// zeros; it targets m_SelectedWear after the sets above are stored.
		int[] fashionBonus = new int[10];

		// ボーナス情報
		if (nw.bonus_info != null)
		{
			// 服ボーナス情報
			shopBonus[0] = nw.bonus_info.DressBonus.blue_red_add_value;
			// Dress values fill pairs 0 and 1, 3 and 4, 5 and 6, 8 and 9; deco harvest fills slot
			// 7 only and slot 2 stays 0.
			shopBonus[1] = nw.bonus_info.DressBonus.blue_red_add_value;
			shopBonus[3] = nw.bonus_info.DressBonus.luckey_add_value;
			shopBonus[4] = nw.bonus_info.DressBonus.luckey_add_value;
			shopBonus[5] = nw.bonus_info.DressBonus.lilizabeth_sub_value;
			shopBonus[6] = nw.bonus_info.DressBonus.lilizabeth_sub_value;
			shopBonus[8] = nw.bonus_info.DressBonus.goal_reward_value;
			shopBonus[9] = nw.bonus_info.DressBonus.goal_reward_value;
			shopBonus[7] = nw.bonus_info.DressBonus.deco_harvest_value;

			// セット一覧
			for (int i = 0; i < nw.bonus_info.SeriesBonus.Length; ++i)
			{
				// お店関連
				fashionBonus[0] += nw.bonus_info.SeriesBonus[i].blue_coin_add;
				// Sums every series entry: two entries with luckey_apple_add 4 and 1 give
				// fashionBonus[4] = 5.
				fashionBonus[1] += nw.bonus_info.SeriesBonus[i].red_coin_add;
				fashionBonus[2] += nw.bonus_info.SeriesBonus[i].red_coin_sub;
				fashionBonus[3] += nw.bonus_info.SeriesBonus[i].luckey_coin_add;
				fashionBonus[4] += nw.bonus_info.SeriesBonus[i].luckey_apple_add;
				fashionBonus[5] += nw.bonus_info.SeriesBonus[i].lilizabeth_coin_sub;
				fashionBonus[6] += nw.bonus_info.SeriesBonus[i].lilizabeth_apple_sub;
				fashionBonus[8] += nw.bonus_info.SeriesBonus[i].goal_reward;
				fashionBonus[9] += nw.bonus_info.SeriesBonus[i].goal_reward;
				// ファッションチェック関連
				fashionBonus[7] += nw.bonus_info.SeriesBonus[i].deco_harvest;
			}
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
		Debug.Log("call:CordeSetGet.ErrorPerther");
		// On failure the profile keeps its previous outfits and bonuses.
		this.m_ResponseData = new NetworkRequestCordeSetGet.Response();
		this.m_ResponseData.result_code = status;
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public override void Destroy()
	{
		Debug.Log("call:CordeSetGet.Destroy");
		// No release when Request never ran or the helper returned null.
		if(m_NWObj == null)
		{
			return;
		}
		// 通信クラスを破棄
		NetWorkHelper.Instance.DelNWClass<NWCordeSetGet>();
	}

	/// <summary>
	/// レスポンスを取得
	/// </summary>
	/// <value>The response.</value>
	public Response response { get { return m_ResponseData; } }
}
