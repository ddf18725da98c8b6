/*
 * Fills the Text on the same object with a master-text entry picked by the enum for the chosen
 * category. It uses MasterDataManager when that instance exists. Otherwise it loads a preset text
 * asset from Resources, searches it by Id and then toggles the object off and on.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class UITextSetter : MonoBehaviour
{
	public enum UseTextType
	{
		Global, 
		Home, 
	}

	/// <summary>
	/// Selects which of the two enum fields is used; the other one is ignored.
	/// </summary>
	public UseTextType m_UseTextType;
	public MasterTextGlobalDefine.ID m_GlobalEnum = MasterTextGlobalDefine.ID.Cancel;
	public MasterTextHomeDefine.ID m_HomeEnum = MasterTextHomeDefine.ID.ARRIVAL_BONUS_BASE;
	public bool m_TextSettingOnAwake = true;

	void Awake()
	{
		if (m_TextSettingOnAwake)
		{
			SetText();
		}

	}
	
	public void SetText()
	{
		Text tx = GetComponent<Text>();
		if( tx == null )
		{
			return;
		}

		if (App.SingletonMonoBehaviour<MasterDataManager>.Instance != null)
		{
			if (m_UseTextType == UseTextType.Global)
			{
				tx.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, (int)m_GlobalEnum);
			}
			if (m_UseTextType == UseTextType.Home)
			{
				tx.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, (int)m_HomeEnum);
			}
		}
		else
		{
			if (m_UseTextType == UseTextType.Global)
			{
				MasterTextDataEntry masterDataEntry = Resources.Load("PresetData/master_text_global") as MasterTextDataEntry;
				// FirstOrDefault gives null when no entry has that id, leaving the text unchanged.
				MasterData.MasterTextData masterData = masterDataEntry.DataList.FirstOrDefault(item => item.Id == (int)m_GlobalEnum);
				if (masterData != null)
				{
					tx.text = masterData.Text;
				}
			}
			if (m_UseTextType == UseTextType.Home)
			{
				// The Home table loads from a different Resources path than the Global one.
				MasterTextDataEntry masterDataEntry = Resources.Load("master_text_home") as MasterTextDataEntry;
				MasterData.MasterTextData masterData = masterDataEntry.DataList.FirstOrDefault(item => item.Id == (int)m_HomeEnum);
				if (masterData != null)
				{
					tx.text = masterData.Text;
				}
			}

			// Only the fallback path does this off-and-on toggle, which runs OnDisable and then
			// OnEnable on the object's components.
			gameObject.SetActive(false);
			gameObject.SetActive(true);
		}

		
	}
}
