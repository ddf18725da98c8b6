/*
 * At Start, replaces the attached Text with master text of the configured category and id. This
 * happens only when the manager exists, the id is positive and game master data is initialized.
 * Otherwise the authored text stays.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionItemFixText : MonoBehaviour
{
	[SerializeField] MasterDataManager.TextCategory	m_Category;
	[SerializeField] int m_TextId = 0;

	void Start ()
	{
		if(App.SingletonMonoBehaviour<MasterDataManager>.Instance != null && m_TextId > 0
		&& App.SingletonMonoBehaviour<MasterDataManager>.Instance.IsInitialize(MasterDataManager.DataCategory.Game))
		{
			Text comp = GetComponent<Text>();
			if(comp != null)
			{
				comp.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(m_Category, m_TextId, true);
			}
		}
	}
}
