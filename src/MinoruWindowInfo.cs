/*
 * Fills one row with "before → after" text and the item icon for id, hiding the icon when id is 0;
 * nothing changes when the text component is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinoruWindowInfo : MonoBehaviour
{
	[SerializeField]
	private Text							m_TargetText = null;

	[SerializeField]
	private MultiImageSelector				m_TargetIcon = null;

	public void Initialize(int id, int before, int after)
	{
		if(m_TargetText != null)
		{
			m_TargetText.text				= before.ToString() + " → " + after.ToString();
			if(m_TargetIcon != null)
			{
				if(id == 0)
				{
					m_TargetIcon.gameObject.SetActive(false);
				}else
				{
					m_TargetIcon.gameObject.SetActive(true);
					m_TargetIcon.Apply(MenuUtility.GetItemImageName(id));
				}
			}
		}
	}
}
