/*
 * Holds mission entries for a horizontal table view and loads them, optionally sorted, before
 * rebuilding the view's contents. Each entry carries its mission plus optional detail and report
 * callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// One table entry; either callback may be null.
/// </summary>
public class MissionScrollItemData
{
	public UserMissionData.UserMissionInfo	m_MissionInfo;
	public System.Action<MissionScrollItemData>	m_DetailCallback;
	public System.Action<MissionScrollItemData>	m_ReportCallback;

	public MissionScrollItemData(
		UserMissionData.UserMissionInfo data,
        System.Action<MissionScrollItemData> detail = null,
		System.Action<MissionScrollItemData> report = null)
	{
		m_MissionInfo = data;
		m_DetailCallback = detail;
		m_ReportCallback = report;
	}
}

public class MissionScrollControler : UITableViewHorizontalController<MissionScrollItemData> {

    /// <summary>
    /// Replaces the table with a fresh list copied from dataList, and a null dataList gives an
    /// empty table. Contents are initialized and updated after loading.
    /// </summary>
    public virtual void LoadData(MissionScrollItemData[] dataList, bool useSort = false)
    {
        this.m_TableData = new List<MissionScrollItemData>();
        if (dataList != null)
        {
            foreach (var data in dataList)
            {
                this.m_TableData.Add(data);
            }
        }

        if (useSort == true)
        {
            // 並び替え
            //	達成してるか「#MASTER_DATA:ID=FMMissionList,FIELD=Importance」
            m_TableData.Sort( 
                delegate(MissionScrollItemData x, MissionScrollItemData y ) 
                {
                    // Cleared missions sort first, then higher Importance first, so a cleared
                    // mission of importance 1 precedes an uncleared one of importance 9. List.Sort
                    // is not stable, so equal entries may swap.
                    int nSort3 = x.m_MissionInfo.IsClear ? 1 : 0;
                    int nSort4 = y.m_MissionInfo.IsClear ? 1 : 0;
                    int compare = nSort4.CompareTo( nSort3 );
                    if( compare != 0 )
                    {
                        return compare;
                    }
                    else
                    {
                        return  y.m_MissionInfo.MasterData.Importance.CompareTo( x.m_MissionInfo.MasterData.Importance );  
                    }
                } );
        }

        this.InitializeContents();
        this.UpdateContents();
    }

    /// <summary>
    /// The same value goes to whichever scrollbars the scroll rect has.
    /// </summary>
    public void SetScrollbarValue(float value)
    {
        if (CachedScrollrect != null)
        {
            if (CachedScrollrect.horizontalScrollbar)
            	CachedScrollrect.horizontalScrollbar.value = value;
            if (CachedScrollrect.verticalScrollbar)
            	CachedScrollrect.verticalScrollbar.value = value;
        }
    }
}
