/*
 * Fills one mission's detail panel from the player's mission record and that record's master data.
 * Setup looks the record up by id and stops, changing nothing, if either the record or its master
 * data is missing. It then runs each setter in a fixed order. SetCharacterData must run before
 * SetMissionInfo, because the Give target sentence reads the character name text that
 * SetCharacterData has just written. Widgets are grouped into serialized classes, and most setters
 * check the individual widgets for null before touching them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using FenreTec;

public class MissionDataDisplay : MonoBehaviour
{
	#region serializable classes

	/// <summary>
	/// Two badges: NewMission is shown when the record is new, and ReportOk when the record is
	/// cleared.
	/// </summary>
	[System.Serializable] public class MissionState
	{
		public Image	NewMission;
		public Image	ReportOk;
	}

	[System.Serializable] public class MissionCharacter
	{
		public Text				Name;
		/// <summary>
		/// Sprite is picked by name, either "ICN" plus the character id or "ICN_daily".
		/// </summary>
		public ImageSelector	Icon;
	}

	[System.Serializable] public class MissionTimer
	{
		/// <summary>
		/// Parent object that is hidden whenever there is no valid unlock window to show.
		/// </summary>
		public GameObject		Root;
		public Text				Timer;
	}
	
	/// <summary>
	/// Serif gets the mission description, Detail gets the target sentence, and Count and Frame
	/// show progress.
	/// </summary>
	[System.Serializable] public class MissonInfomation
	{
		public Text				Serif;
		public Text				Detail;
		public Text				Count;
		public Image			Frame;
	}

	[System.Serializable] public class MissionReward
	{
		public Text				Name;
		public Text				Count;
	}
	#endregion

	[SerializeField] MissionCharacter	m_Character = null;
	[SerializeField] MissionState		m_State = null;
	[SerializeField] MissionTimer		m_Timer = null;
	[SerializeField] MissonInfomation	m_Infomation = null;
	/// <summary>
	/// Slots are filled in order: first the valid reward entries, then one EXP slot, and the rest
	/// are hidden.
	/// </summary>
	[SerializeField] MissionReward[]	m_RewardList = null;

	[SerializeField] Image				m_BackGroundImage = null;
	[SerializeField] Color				m_NormalMissionColor = Color.white;
	[SerializeField] Color				m_ImportanceMissionColor = Color.white;

	public void Setup(int missionId)
	{
		// MissionGet returns null for an unknown id, and then the panel is left exactly as it was.
		UserMissionData.UserMissionInfo missionInfo = App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.MissionGet(missionId); 

		if(missionInfo == null)
		{
			return;
		}
		MasterData.MasterMissionData missionData = missionInfo.MasterData;
		if(missionData == null)
		{
			return;
		}

		// SetCharacterData has to come before SetMissionInfo, since the Give case of
		// SetMissionInfo reuses the name written here.
		SetStateData(missionInfo);
		SetTimerData(missionData);
		SetCharacterData(missionData);
		SetMissionInfo(missionData);
		SetInfomationData(missionInfo, missionData);
		SetRewardData(missionData);
	}

	/// <summary>
	/// m_State itself must be assigned, because only the two images inside it are null-checked.
	/// </summary>
	private void SetStateData(UserMissionData.UserMissionInfo missionInfo)
	{
		if(m_State.NewMission != null)
			m_State.NewMission.gameObject.SetActive(missionInfo.IsNew);

		if(m_State.ReportOk != null)
			m_State.ReportOk.gameObject.SetActive(missionInfo.IsClear);
	}

	private void SetTimerData(MasterData.MasterMissionData missionData)
	{
		if(m_Timer == null || m_Timer.Root == null)
		{
			return;
		}

		// The timer appears only when unlock timing is used and the start time is before the end
		// time.
		if(missionData.UnlockTimeUsed)
		{
			System.DateTime start = missionData.UnlockStartTime;
			System.DateTime end = missionData.UnlockEndTime;

			if(start < end && m_Timer.Timer != null)
			{
				// The Home template receives the end time as five separate strings, in the order
				// year, month, day, hour and minute.
				m_Timer.Timer.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1000007, true),
					end.Year.ToString(), end.Month.ToString(), end.Day.ToString(), end.Hour.ToString(), end.Minute.ToString());
			}
			else
			{
				// A window where start is not before end hides the whole timer, and so does a
				// missing Timer text.
				m_Timer.Root.SetActive(false);
			}
		}
		else
		{
			m_Timer.Root.SetActive(false);
		}
	}

	private void SetCharacterData(MasterData.MasterMissionData missionData)
	{
		// Daily missions use the shared daily icon and a blank name, whatever their character id.
		if(missionData.Category == MissionDefs.Category.Daily)
		{
			if(m_Character.Icon != null)
			{
				m_Character.Icon.Apply("ICN_daily");
			}

			if(m_Character.Name != null)
			{
				m_Character.Name.text = string.Empty;
			}
		}
		else
		{
			// For a positive id, for example 12, the icon becomes "ICN12" and the name comes from
			// the CharacterName text with the same id.
			if(missionData.CaractorId > 0)
			{
				if(m_Character.Icon != null)
				{
					m_Character.Icon.Apply("ICN" + missionData.CaractorId);
				}

				if(m_Character.Name != null)
				{
					m_Character.Name.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CharacterName, missionData.CaractorId, true);
				}
			}
			else
			{
				// An id of zero or less hides both the icon and the name objects.
				if(m_Character.Icon != null)
				{
					m_Character.Icon.gameObject.SetActive(false);
				}

				if(m_Character.Name != null)
				{
					m_Character.Name.gameObject.SetActive(false);
				}
			}
		}
	}

	private void SetInfomationData(UserMissionData.UserMissionInfo missionInfo, MasterData.MasterMissionData missionData)
	{
		if(m_Infomation.Serif != null)
		{
			// The description text is keyed by the mission's own Id.
			m_Infomation.Serif.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.MissionDescription, missionData.Id, true);
		}

		// Progress is updated only when both Frame and Count are assigned; if either is missing,
		// neither one changes.
		if(m_Infomation.Frame != null && m_Infomation.Count != null)
		{
			if(m_Infomation.Frame != null)
			{
				m_Infomation.Frame.fillAmount = MissionItemUtility.GetValueRate(missionInfo.CurrentValue, missionData.TargetValue);
			}
			if(m_Infomation.Count != null)
			{
				// The template receives the current value as {0} and the target value as {1}.
				m_Infomation.Count.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1000008, true), missionInfo.CurrentValue, missionData.TargetValue);
			}
		}
	}

	/// <summary>
	/// Compacts the rewards into the leading slots.
	/// </summary>
	private void SetRewardData(MasterData.MasterMissionData missionData)
	{
		int index = 0;

		for(int i=0; i<MissionDefs.RewardOpenListNum; i++)
		{
			// GetRewardText writes into the current slot's Name and Count through ref. The index
			// advances only when it returns true, so invalid entries leave no gaps. For example,
			// if entries 0 and 2 are valid and entry 1 is not, slots 0 and 1 are used, EXP goes to
			// slot 2, and the remaining slots are hidden.
			if(m_RewardList[index] != null && MissionItemUtility.GetRewardText(missionData.RewardOpenList[i], ref m_RewardList[index].Name, ref m_RewardList[index].Count))
			{
				index ++;
			}
		}

		// EXP
		if(m_RewardList.Length > index)
		{
			// EXP is added only if a slot remains after the rewards. Its label comes from Home
			// text and its count is RewardExp.
			m_RewardList[index].Name.text= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1000016, true);
			m_RewardList[index].Count.text = missionData.RewardExp.ToString();
			index ++;
		}

		for(; index < m_RewardList.Length; index ++)
		{
			if(m_RewardList[index] != null)
			{
				// Leftover slots hide both their texts.
				m_RewardList[index].Count.gameObject.SetActive(false);
				m_RewardList[index].Name.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// High importance picks the importance colour, and every other value picks the normal colour.
	/// </summary>
	private void SetBackgroundColor(MasterData.MasterMissionData missionData)
	{
		if(missionData.Importance == MissionDefs.Importance.High)
		{
			m_BackGroundImage.color = m_ImportanceMissionColor;
		}
		else
		{
			m_BackGroundImage.color = m_NormalMissionColor;
		}
	}

	private void SetMissionInfo(MasterData.MasterMissionData missionData)
	{
		// A mission-specific MissionTarget text, when one exists, is used as it is and overrides
		// the generated sentence.
		if(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetTextExist(MasterDataManager.TextCategory.MissionTarget, missionData.Id))
		{
			m_Infomation.Detail.text= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.MissionTarget, missionData.Id, true);
			return;
		}

		int targetTextId = 0;
		string[] param = null;

		// Otherwise a Home template is chosen by TargetKind. Its arguments are mostly the target
		// item name followed by the target value.
		switch(missionData.TargetKind)
		{
			case MissionDefs.TargetKind.Get:
				targetTextId = 1000018;
				param = new string[]{MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId), missionData.TargetValue.ToString()};
				break;
			case MissionDefs.TargetKind.Used:
				targetTextId = 1000019;
				param = new string[]{MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId), missionData.TargetValue.ToString()};
				break;
			case MissionDefs.TargetKind.Have:
				targetTextId = 1000020;
				param = new string[]{MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId), missionData.TargetValue.ToString()};
				break;
			case MissionDefs.TargetKind.Give:
				targetTextId = 1000021;
				// Give puts the character name written earlier in front of the other arguments.
				// That name is empty for daily missions.
				param = new string[]{(m_Character.Name != null) ? m_Character.Name.text : "？？？", MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId), missionData.TargetValue.ToString()};
				break;
			case MissionDefs.TargetKind.Buy:
				targetTextId = 1000022;
				param = new string[]{MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId), missionData.TargetValue.ToString()};
				break;
			case MissionDefs.TargetKind.Arrive:
				// Arrive with a table id of 0 has no item, so only the target value is formatted.
				if(missionData.TargetTableId != 0)
				{
					targetTextId = 1000023;
					param = new string[]{MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId)};
				}
				else
				{
					targetTextId = 1000025;
					param = new string[]{missionData.TargetValue.ToString()};
				}
				break;
			case MissionDefs.TargetKind.ArriveMulti:
				targetTextId = 1000024;
				param = new string[]{MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId)};
				break;
			case MissionDefs.TargetKind.Build:
				targetTextId = 1000026;
				param = new string[]{MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId), missionData.TargetValue.ToString()};
				break;
			case MissionDefs.TargetKind.Cloth:
				targetTextId = 1000027;
				param = new string[]{MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId)};
				break;
			case MissionDefs.TargetKind.Harvest:
				targetTextId = 1000028;
				param = new string[]{MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId)};
				break;
			case MissionDefs.TargetKind.Level:
				// Level with no item type formats the value alone, while Level with an item type
				// also names the item.
				if(missionData.TargetType == MissionDefs.ItemType.None)
				{
					targetTextId = 1000029;
					param = new string[]{missionData.TargetValue.ToString()};
				}
				else
				{
					targetTextId = 1000030;
					param = new string[]{MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId), missionData.TargetValue.ToString()};
				}
				break;
			// ScreenShot and Gacha leave param null, so their template is shown without
			// formatting.
			case MissionDefs.TargetKind.ScreenShot:
				targetTextId = 1000031;
				break;
			case MissionDefs.TargetKind.Gacha:
				targetTextId = 1000032;
				break;
		}

		// Any kind not listed keeps the id at 0, and Detail then keeps whatever text it already
		// had.
		if(targetTextId != 0)
		{
			if(param != null)
			{
				m_Infomation.Detail.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, targetTextId, true), param);
			}
			else
			{
				m_Infomation.Detail.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, targetTextId, true);
			}
		}
	}
}
