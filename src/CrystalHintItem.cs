/*
 * Write-only Name and Hint properties copy strings into two serialized Text labels, and ignore the
 * value when a label is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// クリスタルの補足情報を表示するアイテム
/// </summary>
public class CrystalHintItem : MonoBehaviour 
{
	[SerializeField]
	private Text m_NameText;

	[SerializeField]
	private Text m_HintText;

	public string Name
	{
		set
		{
			if (m_NameText != null)
				m_NameText.text = value;
		}
	}

	public string Hint
	{
		set
		{
			if (m_HintText != null)
				m_HintText.text = value;
		}
	}
	
}
