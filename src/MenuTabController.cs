/*
 * Makes the child tabs a single-selection group. Awake initializes each tab with the shared sprite
 * sheet and ClickAction, styles every tab as inactive and then selects the first one. ClickAction
 * restyles the previously active tab as inactive, clearing its notice if that tab allows it, and
 * styles the clicked tab as active.
 */
using UnityEngine;

public class MenuTabController : MonoBehaviour
{
	[SerializeField]
	bool m_UseInspecterSetting = false;

	//アクティブのタブ画像名
	private const string ActiveTabImageName = "Tab_base01";

	//非アクティブのタブ画像名
	private const string InactiveTabImageName = "Tab_base02";

	[SerializeField]
	FenreTec.Spritesheet m_Spritesheet;

	[SerializeField]
	private Color m_DefaultColor;

	[SerializeField]
	private Color m_SelectColor;

	[SerializeField]
	private Color m_DefaultTextColor;

	[SerializeField]
	private Color m_SelectTextColor;

	private MenuTab m_ActiveTab;

	private void Awake()
	{
		// Unless the Inspector flag is set, fixed colors overwrite the serialized ones. For
		// example, the default tab color is 250/187/162 out of 255.
		if(m_UseInspecterSetting == false)
		{
			// Inspecter上でセットされていない場合は想定値をセットする
			m_DefaultColor = new Color(250f / 255f, 187f / 255f, 162f / 255f, 255f / 255f);
			m_SelectColor = Color.white;
			m_DefaultTextColor = new Color(245f / 255f, 118f / 255f, 65f / 255f, 255f / 255f);
			m_SelectTextColor = Color.white;
		}

        // By default this returns only active tabs, including one on this object itself.
        var tabs = GetComponentsInChildren<MenuTab>();
        for(int i=0; i<tabs.Length; i++)
        {
			tabs[i].Initialize(m_Spritesheet, ClickAction);
			tabs[i].TabImage = InactiveTabImageName;
			tabs[i].TabColor = m_DefaultColor;
			tabs[i].TabMarkColor = m_DefaultTextColor;
		}

		// 先頭のタグをクリックしておく
		if(tabs != null && tabs.Length > 0)
		{
			ClickAction(tabs[0]);
		}
	
	}

	private void ClickAction(MenuTab tab)
	{
		if(tab == null)
		{
			return;
		}

		if(m_ActiveTab != null)
		{
			// Leaving a tab clears its notice only when that tab has NoticeAutoOff set.
			if(m_ActiveTab.NoticeAutoOff == true)
			{
				m_ActiveTab.HaveNotice = false;
			}
			m_ActiveTab.TabImage = InactiveTabImageName;
			m_ActiveTab.TabColor = m_DefaultColor;
			m_ActiveTab.TabMarkColor = m_DefaultTextColor;
		}

		// Clicking the tab that is already active restyles it as inactive and then active again,
		// and can clear its notice.
		m_ActiveTab = tab;

		m_ActiveTab.TabImage = ActiveTabImageName;
		m_ActiveTab.TabColor = m_SelectColor;
		m_ActiveTab.TabMarkColor = m_SelectTextColor;
	}
}
