using System;
using UnityEngine;

/// <summary>
/// コルデセット取得
/// </summary>
public class NWCordeSetGet : NetWorkBase
{
	/// <summary> 送信データ </summary>
	[Serializable]
	public class SendData : SendDataCommon
	{
	}

	/// <summary> レスポンスデータ </summary>
	[Serializable]
	public class Response
	{
		/// <summary> ステータスコード </summary>
		public int Status;

		/// <summary> リスト </summary>
		public ResultInfo[] Result;

		/// <summary> ボーナス </summary>
		public BonusInfo[] Skill;
	}

	/// <summary> 取得情報 </summary>
	[Serializable]
	public class ResultInfo
	{
		/// <summary> ユーザID </summary>
		public string UserId;

		/// <summary> コルデリスト </summary>
		public SetInfo[] CordeList;
	}

	/// <summary> コルデセット管理情報 </summary>
	[Serializable]
	public class SetInfo
	{
		/// <summary> セットID </summary>
		public int SetId;

		/// <summary> コルドリスト </summary>
		public int[]CordeSet;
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

	/// <summary> 送信データ </summary>
	SendData m_SendData;

	/// <summary> レスポンスデータ </summary>
	[SerializeField]
	Response m_Response;

	/// <summary> リクエストAPI設定 </summary>
	protected override void SetRequestAPI()
	{
		// Returns every saved set together with the bonus list.
		m_RequestAPI = "corde/get";
	}

	/// <summary> Post情報設定 </summary>
	protected override void SetPost()
	{
		// Adds the password here, since the SendData itself has no fields to set.
		m_SendData.password = UserDataManager.Instance.AccessPassword;
		m_PostData = JsonUtility.ToJson(m_SendData);
	}

	/// <summary> 返却された情報を取得 </summary>
	protected override void GetReturnData()
	{
		// Base processing sets m_JsonText before it is deserialized here.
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
	public NWCordeSetGet Connect(
		SendData sendData,
		Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null,
		Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null
	)
	{
		// Payload first, callbacks second, request last; the request reads both.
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

	/// <summary> コルデセットリスト </summary>
	public ResultInfo[] result_list
	{
		get 
		{
			// One ResultInfo per user, each holding that user's SetInfo entries; may be null if
			// the key is absent.
			return m_Response.Result;
		}
	}

	/// <summary> ボーナス情報 </summary>
	public BonusInfo bonus_info
	{
		get
		{
			// An empty Skill array yields null rather than throwing, so callers must check for
			// null. A missing array still throws here.
			if (m_Response.Skill.Length == 0) return null;

			// Only the first bonus entry is exposed; any later ones are ignored.
			return m_Response.Skill [0];
		}
	}
}
