/*
 * Renders one mission row in a table and handles its buttons. Each UpdateContent looks up the
 * player's record for the mission and its master data, then fills the title, category icon, detail
 * text, timer, character, progress, rewards and background tint. The buttons use the scene
 * controller's touch flag to ignore repeat taps. They then pass the row to callbacks carried in
 * the item data, start the report flow or replay the mission talk. In the report flow,
 * RequestMissionRewardAPI sets m_IsRewardApiFin and m_IsRewardApiFail, and CallReportDialog polls
 * them before animating and opening the dialog.
 */
using System;
using System.Collections;
using UnityEngine;

public class MissionScrollItem : UITableViewCell<MissionScrollItemData>
{
	/// <summary>
	/// Character slot. Daily missions hide the icon and clear the name, Event missions show only
	/// the icon, and all other categories show both.
	/// </summary>
	[System.Serializable]
	public class DispChara
	{
		public UnityEngine.UI.Text Name;

		public FenreTec.ImageSelector Icon;
	}

	/// <summary>
	/// Root is hidden unless the mission has a valid unlock window and Timer is assigned.
	/// </summary>
	[System.Serializable]
	public class DispTimer
	{
		public UnityEngine.GameObject Root;

		public UnityEngine.UI.Text Timer;
	}

	/// <summary>
	/// Serif gets the mission description and Detail gets the sentence built by SetMissionTarget.
	/// Frame and Count are updated only when both are assigned.
	/// </summary>
	[System.Serializable]
	public class DispTarget
	{
		public UnityEngine.UI.Text Serif;

		public UnityEngine.UI.Text Detail;

		public UnityEngine.UI.Text Count;

		public UnityEngine.UI.Image Frame;
	}

	/// <summary>
	/// One reward slot. Slots line up by index with the mission's RewardOpenList, and the last slot
	/// can be taken over by the EXP reward.
	/// </summary>
	[System.Serializable]
	public class Reward
	{
		public UnityEngine.GameObject Root;

		public MultiImageSelector Icon;

		public UnityEngine.UI.Text Count;
	}

	[System.Serializable]
	public class InfoList
	{
		public UnityEngine.UI.Image NewMission;

		public UnityEngine.UI.Image ReportOk;
	}

	/// <summary>
	/// Both objects are shown only while the mission is cleared.
	/// </summary>
	[System.Serializable]
	public class AchievementCampaign
	{
		public UnityEngine.GameObject ClearedEffect;

		public UnityEngine.UI.Image AchievementIcon;
	}

	[UnityEngine.SerializeField]
	private UnityEngine.UI.Image m_TitlePlate;

	[UnityEngine.SerializeField]
	private UnityEngine.UI.Text m_TitlePlateText;

	[UnityEngine.SerializeField]
	private MultiImageSelector m_CategoryIcon;

	[UnityEngine.SerializeField]
	private UnityEngine.UI.Text m_DetailText;

	[UnityEngine.SerializeField]
	private DispChara m_Character;

	[UnityEngine.SerializeField]
	private DispTimer m_Timer;

	[UnityEngine.SerializeField]
	private DispTarget m_Target;

	[UnityEngine.SerializeField]
	private Reward[] m_RewardList;

	[UnityEngine.SerializeField]
	private InfoList m_InfoData;

	[UnityEngine.SerializeField]
	private AchievementCampaign m_AchievementData;

	[UnityEngine.SerializeField]
	private MultiButton m_ClearButton;

	[UnityEngine.SerializeField]
	private MultiButton m_ListenAgainButton;

	[UnityEngine.SerializeField]
	private UnityEngine.Animator m_Animator;

	/// <summary>
	/// Tinted with one of the two colors below each time mission data resolves.
	/// </summary>
	[UnityEngine.SerializeField]
	private UnityEngine.UI.Image m_BackGroundImage;

	[UnityEngine.SerializeField]
	private UnityEngine.UI.Text m_debugText;

	[UnityEngine.SerializeField]
	private UnityEngine.Color m_NormalMissionColor = UnityEngine.Color.white;

	[UnityEngine.SerializeField]
	private UnityEngine.Color m_ImportanceMissionColor = UnityEngine.Color.white;

	/// <summary>
	/// Item data from the last successful bind, or null after a null bind. The click handlers and
	/// coroutines read the mission id and callbacks from here.
	/// </summary>
	private MissionScrollItemData m_UseMissionData;

	/// <summary>
	/// Stays true until the first detail text is set. That first set goes through a resizing
	/// coroutine, and later sets assign the text directly, and only when it differs.
	/// </summary>
	private bool m_ResizeDetailText = true;

	/// <summary>
	/// Set by RequestMissionRewardAPI or RewardApiFinCallback, and polled by CallReportDialog.
	/// </summary>
	private bool m_IsRewardApiFin;

	private bool m_IsRewardApiFail;

	/// <summary>
	/// Stops a second talk from starting while one is still playing.
	/// </summary>
	private bool m_IsListening;

	/// <summary>
	/// The base cell is updated first, then the row's visuals are rebuilt from the new data.
	/// </summary>
	public override void UpdateContent(MissionScrollItemData itemData)
	{
		base.UpdateContent(itemData);
		SetupItemData(itemData);
	}

	public void Initialize()
	{
	}

	private void SetupItemData(MissionScrollItemData itemData)
	{
		// Both halves of this test require itemData to be null. So any null item hides the
		// animated content and clears the stored data, whatever was bound before.
		if ((m_UseMissionData == null && itemData == null) || (m_UseMissionData != null && itemData == null))
		{
			if (m_Animator != null)
			{
				m_Animator.gameObject.SetActive(false);
			}
			m_UseMissionData = itemData;
			return;
		}
		// "New" plays only when the animated object was inactive, for example after a null bind or
		// after the report animation, so rebinding a visible row does not replay it.
		if (m_Animator != null && !m_Animator.gameObject.activeSelf)
		{
			m_Animator.gameObject.SetActive(true);
			StartCoroutine(MenuUtility.PlayAnimation(m_Animator, Animator.StringToHash("New"), null));
		}
		// If there is no user record, or the record has no master data, the whole display block is
		// skipped and m_UseMissionData keeps its previous value.
		UserMissionData.UserMissionInfo userMissionInfo = App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.MissionGet(itemData.m_MissionInfo.Id);
		MasterData.MasterMissionData missionData = null;
		if (userMissionInfo != null)
		{
			missionData = userMissionInfo.MasterData;
		}
		if (missionData != null)
		{
			MissionDefs.ItemDisplayType itemDisplayType = MissionItemUtility.GetItemDisplayType(missionData);
			if (m_TitlePlate != null)
			{
				Color titleColor = MissionItemUtility.GetTitleColor(itemDisplayType);
				m_TitlePlate.color = titleColor;
			}
			if (m_TitlePlateText != null)
			{
				m_TitlePlateText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.MissionDescription, missionData.Id, true);
			}
			if (m_CategoryIcon != null)
			{
				string categoryIconName = MissionItemUtility.GetCategoryIconName(itemDisplayType);
				m_CategoryIcon.Apply(categoryIconName);
			}
			if (m_ListenAgainButton != null)
			{
				// Replay is possible only for missions that have a story, meaning a StoryId above
				// zero.
				m_ListenAgainButton.enabled = missionData.StoryId > 0;
			}
			SetDetialText(missionData.Id);
			if (m_InfoData != null)
			{
				if (m_InfoData.NewMission != null)
				{
					m_InfoData.NewMission.gameObject.SetActive(userMissionInfo.IsNew);
				}
				if (m_InfoData.ReportOk != null)
				{
					m_InfoData.ReportOk.gameObject.SetActive(userMissionInfo.IsClear);
				}
				// Sits inside the m_InfoData check, so the clear button's enabled state is only
				// refreshed when m_InfoData is assigned.
				if (m_ClearButton != null)
				{
					m_ClearButton.enabled = userMissionInfo.IsClear;
				}
			}
			if (m_AchievementData != null)
			{
				if (m_AchievementData.ClearedEffect != null)
				{
					m_AchievementData.ClearedEffect.SetActive(userMissionInfo.IsClear);
				}
				if (m_AchievementData.AchievementIcon != null)
				{
					m_AchievementData.AchievementIcon.gameObject.SetActive(userMissionInfo.IsClear);
				}
			}
			if (m_Timer != null && m_Timer.Root != null)
			{
				if (missionData.UnlockTimeUsed)
				{
					DateTime unlockStartTime2 = missionData.UnlockStartTime;
					DateTime unlockEndTime2 = missionData.UnlockEndTime;
					// The timer is shown only for a non-empty window (start strictly before end).
					// An assigned root with a missing Timer text is hidden as well.
					if (unlockStartTime2 < unlockEndTime2 && m_Timer.Timer != null)
					{
						m_Timer.Root.SetActive(true);
						UnityEngine.UI.Text timer = m_Timer.Timer;
						// The Home template 1000007 receives year, month, day, hour and minute of
						// the end time. Only the minute is zero-padded, so hour 9 and minute 7
						// become "9" and "07".
						string timerFormat = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1000007, true);
						object[] timerArgs = new object[5];
						int year = unlockEndTime2.Year;
						timerArgs[0] = year.ToString();
						int month = unlockEndTime2.Month;
						timerArgs[1] = month.ToString();
						int day = unlockEndTime2.Day;
						timerArgs[2] = day.ToString();
						int hour = unlockEndTime2.Hour;
						timerArgs[3] = hour.ToString();
						int minute = unlockEndTime2.Minute;
						timerArgs[4] = minute.ToString("00");
						timer.text = string.Format(timerFormat, timerArgs);
					}
					else
					{
						m_Timer.Root.SetActive(false);
					}
				}
				else
				{
					m_Timer.Root.SetActive(false);
				}
			}
			if (m_Character != null)
			{
				if (m_Character.Icon != null)
				{
					// The icon is switched on first so that only the Daily branch needs to hide
					// it.
					m_Character.Icon.gameObject.SetActive(true);
				}
				string iconName = string.Empty;
				if (missionData.Category == MissionDefs.Category.Daily)
				{
					if (m_Character.Icon != null)
					{
						m_Character.Icon.gameObject.SetActive(false);
					}
					if (m_Character.Name != null)
					{
						m_Character.Name.text = string.Empty;
					}
				}
				else if (missionData.Category == MissionDefs.Category.Event)
				{
					if (m_Character.Icon != null)
					{
						// With CaractorId 12 the key is "ICN12". If the selector has no such
						// entry, the icon keeps whatever it showed before.
						iconName = "ICN" + missionData.CaractorId;
						if (m_Character.Icon.Contains(iconName))
						{
							m_Character.Icon.Apply("ICN" + missionData.CaractorId);
						}
					}
					if (m_Character.Name != null)
					{
						m_Character.Name.text = string.Empty;
					}
				}
				else
				{
					if (m_Character.Icon != null)
					{
						iconName = "ICN" + missionData.CaractorId;
						if (m_Character.Icon.Contains(iconName))
						{
							m_Character.Icon.Apply("ICN" + missionData.CaractorId);
						}
					}
					if (m_Character.Name != null)
					{
						m_Character.Name.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CharacterName, missionData.CaractorId, true);
					}
				}
			}
			if (m_Target != null)
			{
				if (m_Target.Serif != null)
				{
					m_Target.Serif.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.MissionDescription, missionData.Id, true);
				}
				if (m_Target.Detail != null)
				{
					// This runs after the character block on purpose. The Give sentence reads the
					// character name already written there.
					SetMissionTarget(missionData);
				}
				if (m_Target.Frame != null && m_Target.Count != null)
				{
					if (m_Target.Frame != null)
					{
						// The bar fill comes from GetValueRate, and the count text formats the
						// current and target values with the Home template 1000008.
						m_Target.Frame.fillAmount = MissionItemUtility.GetValueRate(userMissionInfo.CurrentValue, missionData.TargetValue);
					}
					if (m_Target.Count != null)
					{
						m_Target.Count.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1000008, true), userMissionInfo.CurrentValue, missionData.TargetValue);
					}
				}
			}
			if (m_RewardList != null)
			{
				for (int i = 0; i < m_RewardList.Length; i++)
				{
					// A slot is hidden when its index is past the end of RewardOpenList or the
					// reward type is None. For example, three slots and two entries hide slot 2.
					if (i >= missionData.RewardOpenList.Length || missionData.RewardOpenList[i].Type == GameDefs.RewardItemType.None)
					{
						if (m_RewardList[i].Root != null)
						{
							m_RewardList[i].Root.SetActive(false);
						}
						continue;
					}
					if (m_RewardList[i].Root != null)
					{
						m_RewardList[i].Root.SetActive(true);
					}
					if (m_RewardList[i].Count != null)
					{
						m_RewardList[i].Count.text = missionData.RewardOpenList[i].Value.ToString();
					}
					if (!(m_RewardList[i].Icon != null))
					{
						continue;
					}
					// Character rewards of type CharaCorde load from the ChServant image set, and
					// every other type loads from DecoAndItem.
					MultiImageSelector.DataType dataType = ((missionData.RewardOpenList[i].Type != GameDefs.RewardItemType.CharaCorde) ? MultiImageSelector.DataType.DecoAndItem : MultiImageSelector.DataType.ChServant);
					int tableId = missionData.RewardOpenList[i].TableId;
					int type = (int)missionData.RewardOpenList[i].Type;
					string rewardItemImageName = MenuUtility.GetRewardItemImageName(type, tableId);
					m_RewardList[i].Icon.Apply(dataType, rewardItemImageName);
				}
				// A positive RewardExp overwrites the last slot, even if the loop just filled it
				// with an item reward. The slot is re-shown with the "Item_EXP" icon and the EXP
				// amount.
				if (missionData.RewardExp > 0 && m_RewardList != null && m_RewardList.Length > 0)
				{
					Reward expReward = m_RewardList[m_RewardList.Length - 1];
					if (expReward.Root != null)
					{
						expReward.Root.SetActive(true);
					}
					if (expReward.Icon != null)
					{
						expReward.Icon.Apply(MultiImageSelector.DataType.DecoAndItem, "Item_EXP");
					}
					if (expReward.Count != null)
					{
						expReward.Count.text = missionData.RewardExp.ToString();
					}
				}
			}
			m_UseMissionData = itemData;
			// missionData is non-null inside this block, so the check always passes. Only
			// Importance.High gets the importance color.
			if (missionData != null)
			{
				if (missionData.Importance == MissionDefs.Importance.High)
				{
					m_BackGroundImage.color = m_ImportanceMissionColor;
				}
				else
				{
					m_BackGroundImage.color = m_NormalMissionColor;
				}
			}
		}
	}

	/// <summary>
	/// Returns the rendered height of "ABC" in the given style, truncated to an int.
	/// </summary>
	private int getFontHeight(GUIStyle style)
	{
		return (int)style.CalcSize(new GUIContent("ABC")).y;
	}

	/// <summary>
	/// Writes the MissionTarget master text into m_DetailText, and does nothing when m_DetailText
	/// is unassigned.
	/// </summary>
	private void SetDetialText(int missionId)
	{
		if (!(m_DetailText == null))
		{
			string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.MissionTarget, missionId, true);
			if (m_ResizeDetailText)
			{
				StartCoroutine(MenuUtility.SetTextAndRowSize(m_DetailText, 16, text));
				m_ResizeDetailText = false;
			}
			else if (m_DetailText.text != text)
			{
				m_DetailText.text = text;
			}
		}
	}

	/// <summary>
	/// Master MissionTarget text, when it exists, takes priority. Otherwise a sentence is built
	/// from a Home template chosen by TargetKind. Kinds not handled below leave textId at 0, and
	/// Detail keeps its old text.
	/// </summary>
	private void SetMissionTarget(MasterData.MasterMissionData missionData)
	{
		if (App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetTextExist(MasterDataManager.TextCategory.MissionTarget, missionData.Id))
		{
			m_Target.Detail.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.MissionTarget, missionData.Id, true);
			return;
		}
		int textId = 0;
		string[] formatArgs = null;
		switch (missionData.TargetKind)
		{
		case MissionDefs.TargetKind.Get:
			textId = 1000018;
			formatArgs = new string[2]
			{
				MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId),
				missionData.TargetValue.ToString()
			};
			break;
		case MissionDefs.TargetKind.Used:
			textId = 1000019;
			formatArgs = new string[2]
			{
				MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId),
				missionData.TargetValue.ToString()
			};
			break;
		case MissionDefs.TargetKind.Have:
			textId = 1000020;
			formatArgs = new string[2]
			{
				MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId),
				missionData.TargetValue.ToString()
			};
			break;
		case MissionDefs.TargetKind.Give:
			textId = 1000021;
			// The first argument is the character name already shown in the row, or "？？？" when the
			// name label is unassigned.
			formatArgs = new string[3]
			{
				(!(m_Character.Name != null)) ? "？？？" : m_Character.Name.text,
				MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId),
				missionData.TargetValue.ToString()
			};
			break;
		case MissionDefs.TargetKind.Buy:
			textId = 1000022;
			formatArgs = new string[2]
			{
				MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId),
				missionData.TargetValue.ToString()
			};
			break;
		case MissionDefs.TargetKind.Arrive:
			// A non-zero TargetTableId names a specific target and uses template 1000023.
			// Otherwise only the value is shown, with template 1000025.
			if (missionData.TargetTableId != 0)
			{
				textId = 1000023;
				formatArgs = new string[1]
				{
					MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId)
				};
				break;
			}
			textId = 1000025;
			formatArgs = new string[1]
			{
				missionData.TargetValue.ToString()
			};
			break;
		case MissionDefs.TargetKind.ArriveMulti:
			textId = 1000024;
			formatArgs = new string[1]
			{
				MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId)
			};
			break;
		case MissionDefs.TargetKind.Build:
			textId = 1000026;
			formatArgs = new string[2]
			{
				MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId),
				missionData.TargetValue.ToString()
			};
			break;
		case MissionDefs.TargetKind.Cloth:
			textId = 1000027;
			formatArgs = new string[1]
			{
				MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId)
			};
			break;
		case MissionDefs.TargetKind.Harvest:
			textId = 1000028;
			formatArgs = new string[1]
			{
				MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId)
			};
			break;
		case MissionDefs.TargetKind.Level:
			// A Level goal with no item type shows only the value (1000029). Otherwise it names
			// the item as well (1000030).
			if (missionData.TargetType == MissionDefs.ItemType.None)
			{
				textId = 1000029;
				formatArgs = new string[1]
				{
					missionData.TargetValue.ToString()
				};
				break;
			}
			textId = 1000030;
			formatArgs = new string[2]
			{
				MissionItemUtility.GetItemNameFromMissionData(missionData.TargetType, missionData.TargetTableId),
				missionData.TargetValue.ToString()
			};
			break;
		// ScreenShot and Gacha set no arguments, so their template is used unformatted.
		case MissionDefs.TargetKind.ScreenShot:
			textId = 1000031;
			break;
		case MissionDefs.TargetKind.Gacha:
			textId = 1000032;
			break;
		}
		if (textId != 0)
		{
			if (formatArgs != null)
			{
				m_Target.Detail.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, textId, true), formatArgs);
			}
			else
			{
				m_Target.Detail.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, textId, true);
			}
		}
	}

	/// <summary>
	/// Issues the reward request and waits for it. If it succeeded, the coroutine plays the report
	/// animation, opens the report dialog, waits for it to close and then calls the report
	/// callback.
	/// </summary>
	private IEnumerator CallReportDialog()
	{
		// Set by the dialog's close callback and polled below.
		bool isClose = false;
		MissionReportWindow.OpenParameter param = new MissionReportWindow.OpenParameter();
		param.UserMissionId = m_UseMissionData.m_MissionInfo.Id;
		DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, param, TextAnchor.UpperCenter);
		// Reset before the request starts. A true value left over from an earlier report would
		// otherwise skip the wait.
		m_IsRewardApiFin = false;
		m_IsRewardApiFail = false;
		StartCoroutine(RequestMissionRewardAPI(m_UseMissionData.m_MissionInfo.Id));
		while (!m_IsRewardApiFin)
		{
			yield return null;
		}
		// On failure nothing else happens. The clear button, disabled when the report was tapped,
		// stays off unless the row is bound again.
		if (!m_IsRewardApiFail)
		{
			if (m_Animator != null)
			{
				Action animEndCallback = delegate
				{
					// Hides the animated content when the animation ends. A later bind with data
					// reactivates it and plays "New".
					m_Animator.gameObject.SetActive(false);
				};
				StartCoroutine(MenuUtility.PlayAnimation(m_Animator, Animator.StringToHash("Report"), animEndCallback));
			}
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.MissionReport, delegate
			{
				isClose = true;
			}, dialogParam, true);
			while (!isClose)
			{
				yield return null;
			}
			// The report callback runs only after the dialog has closed.
			if (m_UseMissionData.m_ReportCallback != null)
			{
				m_UseMissionData.m_ReportCallback(m_UseMissionData);
			}
		}
	}

	/// <summary>
	/// Every path ends by setting m_IsRewardApiFin, so CallReportDialog never waits forever on this
	/// coroutine. A handle of 0 is treated as a failed request.
	/// </summary>
	private IEnumerator RequestMissionRewardAPI(int missionID)
	{
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestMissionReward(missionID));
		if (handle != 0)
		{
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
			NetworkRequestMissionReward networkRequestMissionReward = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestMissionReward;
			if (networkRequestMissionReward != null)
			{
				Debug.Log("MissionReward Result:" + networkRequestMissionReward.response.result_code);
			}
			// Fails when the finished request object is not a NetworkRequestMissionReward or its
			// result code is not SUCCESS.
			if (networkRequestMissionReward == null || networkRequestMissionReward.response.result_code != NetWorkError.ErrorStatus.SUCCESS)
			{
				m_IsRewardApiFail = true;
				DebugCommon.Log("MissionReportWindow.SetCustomParam Error!!");
			}
		}
		else
		{
			m_IsRewardApiFail = true;
			DebugCommon.Log("MissionReportWindow.SetCustomParam Error!!");
		}
		m_IsRewardApiFin = true;
		yield return null;
	}

	/// <summary>
	/// Returns at once when nothing is bound or a talk is already running. Otherwise it holds
	/// m_IsListening for the length of the talk coroutine.
	/// </summary>
	private IEnumerator PlayMissionStory()
	{
		if (m_UseMissionData == null || m_IsListening)
		{
			yield break;
		}
		m_IsListening = true;
		yield return StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayMissionTalk(m_UseMissionData.m_MissionInfo.Id));
		m_IsListening = false;
		yield return null;
	}

	public void OnClick_MissionDetail()
	{
		// The touch guard applies only when a GameSceneController exists. If one is already
		// handling a touch, the tap is ignored; otherwise this tap is marked as the current touch.
		if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
			{
				return;
			}
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}
		if (m_UseMissionData != null && m_UseMissionData.m_DetailCallback != null)
		{
			m_UseMissionData.m_DetailCallback(m_UseMissionData);
		}
	}

	/// <summary>
	/// Requires bound data. The clear button is disabled right after the report coroutine starts,
	/// so a second tap cannot start another report.
	/// </summary>
	public void OnClick_MissionReport()
	{
		if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
			{
				return;
			}
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}
		if (m_UseMissionData != null)
		{
			TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.TapClearMission);
			StartCoroutine(CallReportDialog());
			if (m_ClearButton != null)
			{
				m_ClearButton.enabled = false;
			}
		}
	}

	public void OnClickListenAgain()
	{
		if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
			{
				return;
			}
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}
		// No check of the bound data here, because PlayMissionStory handles the null case itself.
		TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.TapMissionListen);
		StartCoroutine(PlayMissionStory());
	}

	/// <summary>
	/// Ends the wait in CallReportDialog from outside without setting the failure flag, so the
	/// dialog flow then continues as on success.
	/// </summary>
	public void RewardApiFinCallback()
	{
		m_IsRewardApiFin = true;
	}
}
