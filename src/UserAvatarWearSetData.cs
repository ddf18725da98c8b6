/*
 * Stores the master ids worn in each avatar part slot and turns them into percentage bonuses per
 * target parameter. BonusCalculate derives a normal bonus from the summed dressing points of worn
 * items and a series bonus when the worn items complete a series in master data. It then computes
 * a total that multiplies the two; BonusInport takes the first two from given arrays instead. Each
 * bonus is held as a CorrectParamBonusPer of multipliers, and the total is rebuilt from those
 * multipliers, so the normal and skill bonuses must be set before GetTotalBonus runs.
 */
using UnityEngine;

[System.Serializable]
public class UserAvatarWearSetData
{
	public UserAvatarWearData[] m_Wears = new UserAvatarWearData[(int)AvatarDefs.Parts.Max];	// 装備しているアイテムのデータ

	// 装備コーデ補正
	[System.Serializable]
	public class CorrectParamBonusPer
	{
		/// <summary>
		/// One multiplier per target parameter, built from whole-number percentages.
		/// </summary>
		private float[] m_Collect = new float[(int)AvatarDefs.TargetParameter.Max];
		public float[] collectValue { get { return m_Collect; } }

		public CorrectParamBonusPer(int[] param)
		{
			for(int i = 0; i < (int)AvatarDefs.TargetParameter.Max; i++)
			{
				// マイナス値は減算
				switch(i)
				{
				// 2:占い時間(%) 5:けい けいかく活動時間(%) 6:こうかん時間(%)
				case 2:
				case 5:
				case 6:
					// These indices shrink as the percentage grows: 20 gives (100 - 20) / 100 =
					// 0.8, and a negative percentage gives a value above 1.
					m_Collect[i] = (100.0f - param[i]) / 100.0f;
					break;
				default:
					// Other indices grow with the percentage: 20 gives (20 + 100) / 100 = 1.2, and
					// 0 gives exactly 1.0.
					m_Collect[i] = ((param[i] + 100.0f) / 100.0f);
					break;
				}
			}
		}

		public bool IsCollect(AvatarDefs.TargetParameter target)
		{
			// The exact comparison works for a zero percentage because 100 / 100 is exactly 1.0.
			if(m_Collect[(int)target] != 1.0f)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// target指定で算出値を取得（小数補正）
		/// </summary>
		/// <param name="target"></param>
		/// <returns></returns>
		public float GetCollectValue(AvatarDefs.TargetParameter target)
		{
			return m_Collect[(int)target];
		}
		/// <summary>
		/// target指定で差分値を取得（小数補正）
		/// </summary>
		/// <param name="target"></param>
		/// <returns></returns>
		public float GetCollectDiff( AvatarDefs.TargetParameter target )
		{
			return m_Collect[(int)target] - 1.0f;
		}
		public int GetCollectIntValue(AvatarDefs.TargetParameter target)
		{
			// The cast truncates toward zero rather than rounding.
			return(int)( m_Collect[(int)target] * 100f );
		}
		public int GetCollectIntDiff(AvatarDefs.TargetParameter target)
		{
			// For indices 2, 5 and 6, a positive input percentage yields a negative diff, since
			// the multiplier is below 1.
			return (int)((m_Collect[(int)target] - 1.0f) * 100f);
		}
	}

	private int m_DressingPoint;
	/// <summary>
	/// Text ids of the six dressing-point range slots, filled by GetNormalBonus.
	/// </summary>
	private int[] m_NormalBonusTextId = new int[6];
	private CorrectParamBonusPer m_NormalBonusPer;
	private CorrectParamBonusPer m_SkillBonusPer;
	private CorrectParamBonusPer m_TotalBonusPer;

	public UserAvatarWearSetData()
	{
		// Every slot gets an object here, so GetPartsID, SetPartsID and PartsList never meet a
		// null entry.
		for (int i = 0; i < (int)AvatarDefs.Parts.Max; i++)
		{
			m_Wears[i] = new UserAvatarWearData();
		}
	}
	/// <summary>
	/// おしゃれポイント
	/// </summary>
	public int dressingPoint { get { return m_DressingPoint; } }
	/// <summary>
	/// 装着補正テキストID配列
	/// </summary>
	public int[] normalBonusTextId { get { return m_NormalBonusTextId; } }
	/// <summary>
	/// 装着補正%
	/// </summary>
	public CorrectParamBonusPer normalBonusPer { get { return m_NormalBonusPer; } }
	/// <summary>
	/// スキル補正%
	/// </summary>
	public CorrectParamBonusPer skillBonusPer { get { return m_SkillBonusPer; } }
	/// <summary>
	/// 総計補正%
	/// </summary>
	public CorrectParamBonusPer totalBonusPer { get { return m_TotalBonusPer; } }

	/// <summary>
	/// 装備箇所の装備アイテムのマスターデータIDを取得する
	/// </summary>
	/// <param name="parts"></param>
	/// <returns></returns>
	public int GetPartsID(AvatarDefs.Parts parts)
	{
		return m_Wears[(int)parts].MasterId;
	}
	/// <summary>
	/// 装備箇所の装備アイテムのマスターデータIDを設定する
	/// </summary>
	/// <param name="parts">装備箇所</param>
	/// <param name="MasterId">マスターデータID</param>
	public void SetPartsID(AvatarDefs.Parts parts, int MasterId)
	{
		m_Wears[(int)parts].MasterId = MasterId;
	}

	public int[] PartsList
	{
		get
		{
			// Returns a fresh copy, so editing the array does not change what is worn.
			int[] partsList = new int[(int)AvatarDefs.Parts.Max];

			for (int i = 0; i < partsList.Length; ++i)
			{
				partsList[i] = m_Wears[i].MasterId;
			}

			return partsList;
		}
		set
		{
			// Reads one value per slot and throws if the given array is shorter than the slot
			// count.
			for (int i = 0; i < (int)AvatarDefs.Parts.Max; ++i)
			{
				m_Wears[i].MasterId = value[i];
			}
		}
	}
	/// <summary>
	/// ボーナス計算
	/// </summary>
	public void BonusCalculate()
	{
		// まずは通常補正値を算出する
		m_NormalBonusPer = new CorrectParamBonusPer(GetNormalBonus());

		// スキル補正値を算出する
		m_SkillBonusPer = new CorrectParamBonusPer(GetSeriesBonus());
		
		// 最後に通常補正値とスキル補正値を掛け合わせた値をTotal値として算出
		m_TotalBonusPer = new CorrectParamBonusPer(GetTotalBonus());
	}

	/// <summary>
	/// Uses the given normal and skill percentages instead of master lookups, so dressingPoint and
	/// normalBonusTextId keep whatever the last GetNormalBonus call left.
	/// </summary>
	public void BonusInport(int[] normalBonus, int[] skillBonus)
	{
		// まずは通常補正値を算出する
		m_NormalBonusPer = new CorrectParamBonusPer(normalBonus);
		
		// スキル補正値を算出する
		m_SkillBonusPer = new CorrectParamBonusPer(skillBonus);
		
		// 最後に通常補正値とスキル補正値を掛け合わせた値をTotal値として算出
		m_TotalBonusPer = new CorrectParamBonusPer(GetTotalBonus());
	}
	/// <summary>
	/// 通常装備による補正値を算出
	/// </summary>
	/// <returns></returns>
	public int[] GetNormalBonus()
	{
		int[] correct = new int[(int)AvatarDefs.TargetParameter.Max];
		// Reset before summing so repeated calls do not accumulate; slots with id 0 are empty, and
		// ids missing from master data add nothing.
		m_DressingPoint = 0;
		for (int i = 0; i < (int)AvatarDefs.Parts.Max; i++)
		{
			if(m_Wears[i].MasterId == 0)
			{
				continue;
			}
			var data = MasterDataManager.Instance.GetMasterCordeData(m_Wears[i].MasterId);
			if(data != null)
			{
				m_DressingPoint += data.DressingPoint;
			}
		}

		// The range record is chosen by the freshly summed total; without one, all percentages
		// stay 0.
		var setdata = MasterDataManager.Instance.GetMasterCordeDressPointRangeData(dressingPoint);
		if(setdata != null)
		{
			// Each of the six range slots feeds one or two parameter indices; indices not named
			// below stay 0.
			for (int i = 0; i < 6; i++)
			{
				m_NormalBonusTextId[i] = setdata.CorrectTextId[i];

				switch (i)
				{
				// こうけん値
				case 0:
					correct[0] = setdata.ParameterCorrectValue[i];
					correct[1] = setdata.ParameterCorrectValue[i];
					break;
				// すきるへんしゅうしゅうしゅうりつ
				case 1:
					correct[3] = setdata.ParameterCorrectValue[i];
					correct[4] = setdata.ParameterCorrectValue[i];
					break;
				// おみくじ時間
				case 2:
					correct[5] = setdata.ParameterCorrectValue[i];
					correct[6] = setdata.ParameterCorrectValue[i];
					break;
				// かきゅう
				case 4:
					correct[8] = setdata.ParameterCorrectValue[i];
					break;
				// はっそう
				case 5:
					correct[9] = setdata.ParameterCorrectValue[i];
					break;
				// けいかく
				case 3:
					correct[7] = setdata.ParameterCorrectValue[i];
					break;
				}
			}
		}
		return correct;
	}
	/// <summary>
	/// イベント補正を出力
	/// </summary>
	/// <returns></returns>
	public int[] GetEventBonus()
	{
		// Returns all zeros, one per target parameter.
		return new int[(int)AvatarDefs.TargetParameter.Max];
	}
	/// <summary>
	/// シリーズボーナスにおける補正値を算出
	/// </summary>
	/// <returns></returns>
	public int[] GetSeriesBonus()
	{
		int[] correct = new int[(int)AvatarDefs.TargetParameter.Max];
		var SeriesData = GetSeriesData();
		if(SeriesData != null)
		{
			// Copies the matched series' percentage for every parameter; without a match, all stay
			// 0.
			for (int i = 0; i < (int)AvatarDefs.TargetParameter.Max; i++)
			{
				correct[i] = SeriesData.ParamaterCorrectValue[i];
			}
		}
        return correct;
	}
	/// <summary>
	/// シリーズデータIDを返す
	/// </summary>
	/// <returns></returns>
	public int GetSeriesId()
	{
		var SeriesData = GetSeriesData();
		if (SeriesData != null)
		{
			// A return of 0 means no complete series is worn.
			return SeriesData.Id;
		}
		return 0;
	}
	/// <summary>
	/// マスターデータのシリーズ情報を取得
	/// </summary>
	/// <returns></returns>
	private MasterData.MasterCordeSerieseData GetSeriesData()
	{
		// Checks candidate series in slot order and returns the first one whose every nonzero
		// CategoryElementId entry equals the id worn in that slot; slots the series leaves at 0
		// may hold anything.
		for (int i = 0; i < (int)AvatarDefs.Parts.Max; i++)
		{
			if(m_Wears[i].MasterId == 0)
			{
				continue;
			}
			// 装着アイテムからシリーズIDを取得
			var data = MasterDataManager.Instance.GetMasterCordeData(m_Wears[i].MasterId);
			if(data != null)
			{
				if (data.SeriesId != 0)
				{
					var SeriesData = MasterDataManager.Instance.GetMasterCordeSerieseData(data.SeriesId);
					if (SeriesData != null)
					{
						bool dataFlag = true;
						for(int j = 0; j < (int)AvatarDefs.Parts.Max; j++)
						{
							if(SeriesData.CategoryElementId[j] == 0)
							{
								continue;
							}
							else if(SeriesData.CategoryElementId[j] != m_Wears[j].MasterId)
							{
								dataFlag = false;
								break;
							}
						}
						if(dataFlag)
						{
							return SeriesData;
						}
					}
				}
			}
		}
		return null;
	}
	public MasterData.MasterCordeData[] GetEventBonusCorde()
	{
		var data = GetEventCordeData();
		// An empty result comes back as null, so callers must check for null rather than for
		// length.
		if(data.Length > 0)
		{
			return data;
		}
		return null;
	}
	/// <summary>
	/// 装着アイテムを走査してイベント補正かかってるやつを返す
	/// </summary>
	/// <returns></returns>
	private MasterData.MasterCordeData[] GetEventCordeData()
	{
		System.Collections.Generic.List<MasterData.MasterCordeData> list = new System.Collections.Generic.List<MasterData.MasterCordeData>();
		for (int i = 0; i < (int)AvatarDefs.Parts.Max; i++)
		{
			if (m_Wears[i].MasterId == 0)
			{
				continue;
			}
			var corde_data = MasterDataManager.Instance.GetMasterCordeData(m_Wears[i].MasterId);
			if (corde_data != null)
			{
				// 装備アイテムにイベント補正がかかっているかどうかチェックする
				if (corde_data.EventBonusId != 0)
				{
					var event_data = MasterDataManager.Instance.GetMasterCordeEventBonusData(corde_data.EventBonusId);
					if(event_data != null)
					{
						// An event counts as active from StartTime inclusive up to EndTime
						// exclusive, using the in-game clock.
						if (event_data.StartTime <= InGameDateTime.Instance.now &&
							event_data.EndTime > InGameDateTime.Instance.now)
						{
							list.Add(corde_data);
						}
					}
				}
			}
		}
		return list.ToArray();
	}
	/// <summary>
	/// コーデ補正をまとめたトータル値
	/// </summary>
	/// <returns></returns>
	public int[] GetTotalBonus()
	{
		int[] correct = new int[(int)AvatarDefs.TargetParameter.Max];

		for (int i = 0; i < (int)AvatarDefs.TargetParameter.Max; i++)
		{
			// つねすうと補正値をかけて大きいほうに補正させる
			float totalLevel = (normalBonusPer.collectValue[i] * skillBonusPer.collectValue[i]) ;
			float result = totalLevel * 100f;
			correct[i] = (int)result - 100;
			// The sign is flipped so that the constructor's (100 - p) / 100 rebuilds the product:
			// 0.8 and 0.9 give 72 - 100 = -28, flipped to 28, which maps back to 0.72.
			if (i == 2 || i == 5 || i == 6)
			{
				correct[i] *= -1;
			}
		}
		return correct;
	}
}
