/*
 * Honor list dialog. Open builds a fixed set of honors and collects the category tabs.
 * OnOpenAnimEnd marks the tabs that hold receivable honors and loads the City tab, and the tab
 * buttons reload the scroll with one category. Clicking an honor opens the detail dialog;
 * confirming it opens the reward dialog for a receivable honor, or otherwise stores the honor's
 * name id as the profile's fame. m_IsPlaying stays set while either child dialog is open and is
 * cleared in its close callback, so only one child dialog opens at a time.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HonorWindow : MenuDialogBase
{
	public class OpenParameter
	{
		
	}

	[SerializeField] private HonorScroll m_Scroll = null;
	[SerializeField] private GameObject m_TabRoot = null;

	/// <summary>
	/// Each honor's category is random, so tab contents differ between openings.
	/// </summary>
	private HonorItemData[] m_Honors = null;
	private HonorTab[] m_TabList = null;
	private bool m_IsPlaying = false;
	/// <summary>
	/// Limits OnOpenAnimEnd's setup to its first run, even if the open animation ends again.
	/// </summary>
	private bool m_IsOpen = false;
	
	public override void Open(object arg)
	{
		base.Open(arg);
		m_IsPlaying = false;
		//失敗なし
		m_Honors = new HonorItemData[]{
			new HonorItemData(1, 2),
			new HonorItemData(2, 1),
			new HonorItemData(3, 2),
			new HonorItemData(4, 2),
			new HonorItemData(5, 1),
			new HonorItemData(6, 2),
			new HonorItemData(7, 2),
			new HonorItemData(8, 2),
			new HonorItemData(9, 2),
			new HonorItemData(10, 2),
			new HonorItemData(11, 2),
			new HonorItemData(12, 2),
			new HonorItemData(13, 1),
			new HonorItemData(14, 0),
			new HonorItemData(15, 2),
			new HonorItemData(16, 0),
			new HonorItemData(17, 2),
			new HonorItemData(18, 2),
			new HonorItemData(19, 2),
			new HonorItemData(20, 1),
			new HonorItemData(21, 2),
			new HonorItemData(22, 2),
			new HonorItemData(23, 2),
			new HonorItemData(24, 2),
			new HonorItemData(25, 1),
			new HonorItemData(26, 2),
			new HonorItemData(27, 0),
			new HonorItemData(28, 0),
			new HonorItemData(29, 0),
		};

		if(m_TabRoot != null)
		{
			// Only active tabs are collected, at any depth below the root.
			m_TabList = m_TabRoot.transform.GetComponentsInChildren<HonorTab>();
		}
	}
	
	public override void OnOpenAnimEnd()
	{
		if(m_IsOpen)
		{
			return;
		}
		base.OnOpenAnimEnd();
		//通知反映
		for(int i = 0; i < m_TabList.Length; ++i)
		{
			TabNoticeDisplay(m_TabList[i].Category);
		}
		//初期シティタブ
		if(m_Scroll != null)
		{
			TabElementsDisplay(MenuDefs.HonorCategory.City);
		}
		m_IsOpen = true;
	}
	
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
	}
	
	private void TabElementsDisplay(MenuDefs.HonorCategory category)
	{
		// Filters by comparing the category enum, cast to int, with the stored category; a
		// category with no honors loads an empty list.
		HonorItemData[] itemDataList = m_Honors.Where(honor => honor.MasterData.Category == ((int)category)).ToArray();
		m_Scroll.LoadData(itemDataList, HonorClickAction);
	}

	private void TabNoticeDisplay(MenuDefs.HonorCategory category)
	{
		if(m_TabList == null || m_Honors == null)
		{
			return;
		}
		HonorTab tab = m_TabList.FirstOrDefault(item => item.Category == category);
		if(null == tab)
		{
			return;
		}
		// A tab shows a notice only while its category holds at least one honor with status 1,
		// that is, one still to be received.
		bool isActive = m_Honors.Any(honor => honor.MasterData.Category == ((int)category) && honor.MasterData.Status == 1);
		tab.HaveNotice = isActive;
	}
	
	private void HonorClickAction(HonorItemData data)
	{
		if(data == null)
		{
			return;
		}
		OpenHonorDescriptionWindow(data);
	}

	private IEnumerator HonorSettingAPI(HonorItemData data)
	{
		if(data == null)
		{
			yield break;
		}

		// Fame is stored as the numeric name id text, for example "7" for honor 7.
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Fame = data.MasterData.NameId.ToString();
		yield return null;
	}

	private void OpenHonorDescriptionWindow(HonorItemData data)
	{
		if (m_IsPlaying)
		{
			return;
		}
		//取れていればすでにマスターデータある

		HonorDescriptionWindow.OpenParameter customParam = new HonorDescriptionWindow.OpenParameter();
		customParam.HonorData = data;

		string title = data.MasterData.NameId.ToString();
		string descText = data.MasterData.DescriptionId.ToString();
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(title, descText, null, customParam, TextAnchor.UpperCenter);
		// The callback captures data, so it acts on the list's own honor instance. It clears
		// m_IsPlaying before anything else, because OpenHonorRewardWindow returns at once while
		// the flag is still true.
		MenuDialogManager.OnDialogClose onClose = (object arg) =>
		{
			//閉じるとき

			m_IsPlaying = false;
			HonorDescriptionWindow.CloseParameter closeParam = arg as HonorDescriptionWindow.CloseParameter;
			// Closing without the decide button leaves the No result set in
			// HonorDescriptionWindow.Open, so nothing further happens.
			if(null == closeParam || closeParam.Result!= DialogParameter.ResultType.Yes)
			{
				return;
			}
			//受け取り可能状態ならば報酬ウインドウを開く
			if(data.MasterData.Status == 1)
			{
				OpenHonorRewardWindow(data);
			}
			else
			{
				//受け取り済みならば設定コルーチンを起動する
				StartCoroutine(HonorSettingAPI(data));
			}
			return;
		};

		//ダイアログを有効に
		m_IsPlaying = true;

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.HonorDescription, onClose, openParam, true);
	}

	private void OpenHonorRewardWindow(HonorItemData data)
	{
		if (m_IsPlaying)
		{
			return;
		}

		HonorRewardWindow.OpenParameter customParam = new HonorRewardWindow.OpenParameter();
		customParam.HonorData = data;
		
		string title = string.Empty;
		string descText = data.MasterData.RewardId.ToString();
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(title, descText, null, customParam, TextAnchor.UpperCenter);
		MenuDialogManager.OnDialogClose onClose = (object arg) =>
		{
			//閉じるとき
			m_IsPlaying = false;
			//獲得済み状態に変更
			data.MasterData.Status = 2;
			//タブとスクロール反映
			MenuDefs.HonorCategory category = (MenuDefs.HonorCategory)(data.MasterData.Category);
			// Status 2 is set first, so the refresh clears the tab notice when no other honor in
			// the category is receivable, and the cell is redrawn without its notice icon.
			TabNoticeDisplay(category);
			TabElementsDisplay(category);
			return;
		};
		
		//ダイアログを有効に
		m_IsPlaying = true;

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.HonorReward, onClose, openParam, true);
	}
	
	public void OnCloseButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnTabCity()
	{
		TabElementsDisplay(MenuDefs.HonorCategory.City);
	}
	public void OnTabMap()
	{
		TabElementsDisplay(MenuDefs.HonorCategory.Map);
	}
	public void OnTabCollector()
	{
		TabElementsDisplay(MenuDefs.HonorCategory.Collector);
	}
	public void OnTabMission()
	{
		TabElementsDisplay(MenuDefs.HonorCategory.Mission);
	}
	public void OnTabContact()
	{
		TabElementsDisplay(MenuDefs.HonorCategory.Contact);
	}
	public void OnTabOther()
	{
		TabElementsDisplay(MenuDefs.HonorCategory.Other);
	}
}
