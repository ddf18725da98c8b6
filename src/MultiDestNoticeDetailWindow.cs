/*
 * Shows a scrolling list of reward bonuses with a city-based title. SetCustomParam stores the
 * parameter and sets the title, and the list is loaded only once the open animation ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiDestNoticeDetailWindow : MenuDialogBaseEx
{
	[SerializeField]
	private MultiDestNoticeDetailItemScroll m_Scroll;

	[SerializeField]
	private Text m_MessageText;

	[SerializeField]
	private Text m_TitleNameText;

	private MultiDestNoticeDetailWindow.OpenParameter m_OpenParam;


	public override void Open(object arg)
	{
		base.Open(arg);
	}

	public override object Close()
	{
		base.Close();

		return null;
	}

	public override void OnOpenAnimEnd()
	{
		base.OnOpenAnimEnd();

		if (m_OpenParam == null)
		{
			return;
		}

		// Filled only after the open animation, and only when a valid parameter was stored.
		m_Scroll.LoadData( m_OpenParam.BonusList );
	}

	public override void OnShow()
	{
		base.OnShow();
	}

	protected override void SetCustomParam( object arg )
	{
		base.SetCustomParam(arg);

		// Cleared first, so an argument of another type leaves no list to load.
		m_OpenParam = null;

		OpenParameter openParam = arg as OpenParameter;
		if (openParam == null)
		{
			return;
		}

		m_OpenParam = openParam;

		if (m_MessageText != null)
		{
		}
		if( m_TitleNameText != null )
		{
			// The title changes only when CityId parses to a non-zero number, a FieldMapController
			// exists, and the city and its name are found; otherwise the existing text stays.
			if( m_OpenParam.CityId != null )
			{
				int cityId;
				if (int.TryParse(m_OpenParam.CityId, out cityId))
				{
					if (cityId != 0 && FieldMapController.Instance != null)
					{
						MasterData.MasterCityData cityData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData(cityId);
						if (cityData != null)
						{
							string cityName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CityName, cityData.NameId);
							if (cityName != null)
							{
								m_TitleNameText.text = string.Format( App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData( MasterDataManager.TextCategory.Home, 301016 ).Text, cityName );
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// バックボタンが押された.
	/// </summary>
	public void OnCloseButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	/// <summary>
	/// スクロールした時の処理.
	/// </summary>
	public void OnScroll()
	{
		// カーソルが止まるまでスクロールをさせ続ける
		if( m_Scroll != null && m_Scroll.CachedScrollrect.inertia == false )
		{
			// Turns inertia back on so the list keeps scrolling until it stops.
			m_Scroll.CachedScrollrect.inertia = true;
		}
	}

	/// <summary>
	/// OpenParameter.
	/// </summary>
	public class OpenParameter
	{
		// 報酬ボーナス情報
		public NWMultiGoalTodaySchedule.BonusList[] BonusList;

		// 表示更新するために使用する
		public string CityId;
	}
}
