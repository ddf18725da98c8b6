/*
 * A menu tab carrying a reward category set in the inspector, exposed through Category.
 */
using UnityEngine;

/// <summary>
/// メニュータブ
/// </summary>
public class LimitedEventRewardTab : MenuTab
{
	#region Define
	[SerializeField] public MenuDefs.LimitedEventRewardCategory m_Category;
	#endregion

    #region method
	public MenuDefs.LimitedEventRewardCategory Category {
		get {
			return m_Category;
		}
	}
    #endregion
}
