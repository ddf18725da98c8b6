using System;
using UnityEngine;

/// <summary>
/// コルデセット変更
/// </summary>
public class NWCordeSetChange : NetWorkBase
{
	/// <summary>
	/// Request body for corde/set: a set id and four slot arrays, named corde_set0 through
	/// corde_set3 on the wire.
	/// </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary> コルデセットID </summary>
		public int corde_set_id;
		/// <summary> コルデセット(1) </summary>
		public int[] corde_set0;
		/// <summary> コルデセット(2) </summary>
		public int[] corde_set1;
		/// <summary> コルデセット(3) </summary>
		public int[] corde_set2;
		/// <summary> コルデセット(4) </summary>
		public int[] corde_set3;

		/// <summary> コンストラクタ </summary>
		/// <param name="cordeNo">コルデNo</param>
		/// <param name="cordeSet">コルデセット</param>
		public SendData(int cordeNo, int[][] cordeSet)
		{
			// Identifies which saved set is overwritten.
			corde_set_id = cordeNo;
			// cordeSet needs at least four entries or an IndexOutOfRangeException is thrown; any
			// extra entries are ignored. The arrays are shared by reference, not copied.
			corde_set0 = cordeSet[0];
			corde_set1 = cordeSet[1];
			corde_set2 = cordeSet[2];
			// A null inner array is left as the field's value when sent; how JsonUtility writes it
			// is up to the library.
			corde_set3 = cordeSet[3];
		}
	}

	/// <summary>
	/// Same shape as the corde/change reply but declared separately, so a change to the server
	/// format has to be made in both classes.
	/// </summary>
	[Serializable]
	public class Response
	{
		/// <summary> ステータスコード </summary>
		public int Status;

		/// <summary> スキル </summary>
		public BonusInfo Skill;
	}

	/// <summary> コルデドレス点ボーナス情報 </summary>
	[Serializable]
	public class DressBonusInfo
	{
		/// <summary> コルデドレスボーナスID </summary>
		public int dress_point_id;

		/// <summary> ブルーレッド追加ID </summary>
		public int blue_red_add_id;
		/// <summary> ブルーレッド追加値 </summary>
		public int blue_red_add_value;

		/// <summary> ろぼ村追加ID </summary>
		public int luckey_add_id;
		/// <summary> ろぼ村追加値 </summary>
		public int luckey_add_value;

		/// <summary> リリザベス減少ID </summary>
		public int lilizabeth_sub_id;
		/// <summary> リリザベス減少値 </summary>
		public int lilizabeth_sub_value;

		/// <summary> ゴール報酬追加ID </summary>
		public int goal_reward_id;
		/// <summary> ゴール報酬追加値 </summary>
		public int goal_reward_value;

		/// <summary> 収穫量ボーナスID </summary>
		public int deco_harvest_id;
		/// <summary> 収穫量ボーナス値 </summary>
		public int deco_harvest_value;
	}

	/// <summary> コルデコーデボーナス情報 </summary>
	[Serializable]
	public class SeriesBonusInfo
	{
		/// <summary> コルデドレスボーナスID </summary>
		public int corde_seriese_id;
		/// <summary> ボーナスID </summary>
		public int bonus_id;

		/// <summary> ブルーコインボーナス </summary>
		public int blue_coin_add;
		/// <summary> レッドコインボーナス </summary>
		public int red_coin_add;
		/// <summary> レッドコイン減少 </summary>
		public int red_coin_sub;
		/// <summary> ろぼ村コインボーナス </summary>
		public int luckey_coin_add;
		/// <summary> ろぼ村リンゴボーナス </summary>
		public int luckey_apple_add;
		/// <summary> リリザベスコイン消費 </summary>
		public int lilizabeth_coin_sub;
		/// <summary> リリザベスリンゴ消費 </summary>
		public int lilizabeth_apple_sub;
		/// <summary> ゴール報酬ボーナス </summary>
		public int goal_reward;
		/// <summary> 収穫量ボーナス </summary>
		public int deco_harvest;
	}

	/// <summary> ボーナス情報 </summary>
	[Serializable]
	public class BonusInfo
	{
		/// <summary> ドレスボーナス情報 </summary>
		public DressBonusInfo DressBonus;
		/// <summary> コーデボーナス情報 </summary>
		public SeriesBonusInfo[] SeriesBonus;
	}

	/// <summary>
	/// Assigned only by Connect.
	/// </summary>
	SendData m_SendData;

	[SerializeField]
	Response m_Response;

	/// <summary> リクエストAPI設定 </summary>
	protected override void SetRequestAPI()
	{
		// Saving a set returns the recomputed bonuses in Skill.
		m_RequestAPI = "corde/set";
	}

	/// <summary> Post情報設定 </summary>
	protected override void SetPost()
	{
		// Fills the password at send time, after the caller built the payload.
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson(m_SendData);
	}

	/// <summary> 返却された情報を取得 </summary>
	protected override void GetReturnData()
	{
		// Parsing depends on m_JsonText, which the base call sets.
		base.GetReturnData();
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
	}

	/// <summary>
	/// 通信呼び出し
	/// </summary>
	/// <param name="sendData">送信データ</param>
	/// <param name="onSuccess">成功時処理</param>
	/// <param name="onFailure">失敗時処理</param>
	/// <returns>自身のインスタンス</returns>
	public NWCordeSetChange Connect(
		SendData sendData,
		Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
		Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null
	)
	{
		// Store the payload before Post reads it.
		m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		Post ();
		return this;
	}

	/// <summary> レスポンスコード </summary>
	public int response_code
	{
		get { return m_Response.Status; }
	}

	/// <summary> ドレスボーナス </summary>
	public DressBonusInfo dress_bonus_info
	{
		// Throws when Skill is missing from the reply.
		get { return m_Response.Skill.DressBonus; }
	}

	/// <summary> シリーズボーナス </summary>
	public SeriesBonusInfo[] series_bonus_info
	{
		// May be null or empty when no set bonus applies.
		get { return m_Response.Skill.SeriesBonus; }
	}
}
