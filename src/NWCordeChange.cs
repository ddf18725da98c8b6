using System;
using UnityEngine;

/// <summary>
/// コルデ変更
/// </summary>
public class NWCordeChange : NetWorkBase
{
	/// <summary>
	/// Request body for corde/change. JsonUtility serializes its public fields, so corde_set_id is
	/// the key the server reads; renaming the field changes the wire format.
	/// </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
		/// <summary> コルデNo </summary>
		public int corde_set_id;

		/// <summary> コンストラクタ </summary>
		/// <param name="cordeNo">コルデNo</param>
		public SendData(int cordeNo)
		{
			// The value is sent unchanged as the id of the set to switch to.
			corde_set_id = cordeNo; 
		}
	}

	/// <summary>
	/// Mirrors the reply JSON. JsonUtility matches field names exactly, so Status and Skill must
	/// keep the server's spelling and casing.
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
	/// Stays null until Connect assigns it, so SetPost must not run before Connect.
	/// </summary>
	SendData m_SendData;

	/// <summary>
	/// Serialized so the last reply can be inspected on the component.
	/// </summary>
	[SerializeField]
	Response m_Response;

	/// <summary> リクエストAPI設定 </summary>
	protected override void SetRequestAPI()
	{
		m_RequestAPI = "corde/change";
	}

	/// <summary> Post情報設定 </summary>
	protected override void SetPost()
	{
		// The password is filled in here, right before serializing, so it always carries the
		// current value from UserDataManager rather than one captured when the SendData was built.
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson(m_SendData);
	}

	/// <summary> 返却された情報を取得 </summary>
	protected override void GetReturnData()
	{
		// The base call runs first because it supplies m_JsonText, which the parse below reads.
		base.GetReturnData();
		// Fields absent from the reply keep their defaults: zero for ints, null for objects.
		m_Response = JsonUtility.FromJson<Response>(m_JsonText);
	}

	/// <summary>
	/// 通信呼び出し
	/// </summary>
	/// <param name="sendData">送信データ</param>
	/// <param name="onSuccess">成功時処理</param>
	/// <param name="onFailure">失敗時処理</param>
	/// <returns>自身のインスタンス</returns>
	public NWCordeChange Connect(
		SendData sendData,
		Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
		Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null
	)
	{
		// Must be set before Post, since the request build reads m_SendData.
		m_SendData = sendData;
		SetAction (onSuccess, onFailure);
		// Returns this so the caller can hold the request and read the reply getters once a
		// callback fires.
		Post ();
		return this;
	}

	/// <summary> レスポンスコード </summary>
	public int response_code
	{
		// Throws if read before a reply has been parsed, because m_Response is still unset.
		get { return m_Response.Status; }
	}

	/// <summary> ドレスボーナス </summary>
	public DressBonusInfo dress_bonus_info
	{
		// Throws a null reference when the reply has no Skill object.
		get { return m_Response.Skill.DressBonus; }
	}

	/// <summary> シリーズボーナス </summary>
	public SeriesBonusInfo[] series_bonus_info
	{
		get { return m_Response.Skill.SeriesBonus; }
	}
}
