using UnityEngine;

/// <summary>
/// 限定イベントランキングのタブ要素.
/// </summary>
public class LimitedEventRankingTab : MenuTab
{
    /// <summary>
    /// 表示するランキング種別.
    /// </summary>
    [SerializeField]
    public MenuDefs.LimitedEventRankingTabType m_Category;

    /// <summary>
    /// タブの種別.
    /// </summary>
    public MenuDefs.LimitedEventRankingTabType Category
    {
        // Read-only view of the serialized category used to match this tab.
        get
        {
            return m_Category;
        }
    }

}
