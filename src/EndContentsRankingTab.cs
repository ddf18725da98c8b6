/*
 * A bottom tab on the ranking screen that exposes its inspector-assigned ranking category as
 * read-only.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// ランキング画面下タブ
/// </summary>
public class EndContentsRankingTab : MenuTab
{
	[SerializeField]
	public MenuDefs.EndContentsRankingTabType m_Category;

	public MenuDefs.EndContentsRankingTabType Category
	{
		get { return m_Category; }
	}
}
