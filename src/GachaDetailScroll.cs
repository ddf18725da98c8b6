/*
 * Builds the lineup table. Each id becomes an entry, the entries are ordered by rarity, and they
 * are packed two per row, so the last row may be half empty. The horizontal table view is then
 * rebuilt and refreshed.
 */
using UnityEngine;
using System.Collections.Generic;
using MasterData;

public class GachaDetailScroll : UITableViewHorizontalController<GachaDetailScrollItemData>
{
	protected override void Awake()
	{
		base.Awake();
	}

	public virtual void LoadData( int[] idList, System.Action<GachaDetailItemData> clickAction )
	{
		m_TableData = new List<GachaDetailScrollItemData>();

		// 有効なデータのみを生成
		List<GachaDetailItemData> validDataList = new List<GachaDetailItemData>();
		for( int i = 0; i < idList.Length; i++ )
		{
			validDataList.Add( new GachaDetailItemData( idList[i], clickAction ) );
		}

		// レア度順に並び替え
		validDataList.Sort( (GachaDetailItemData x, GachaDetailItemData y) => {
					int compareResult = y.Rarity.CompareTo( x.Rarity );
					if( compareResult != 0 ){ return compareResult; }
					return x.Id.CompareTo( y.Id );
			} );

		// 隙間を埋めて生成
		for( int i = 0; i < validDataList.Count; i++ )
		{
			// The loop index advances twice per row, so five entries give rows [0,1], [2,3] and
			// [4, null], and the cell hides the null slot.
			GachaDetailItemData[] itemDataList = new GachaDetailItemData[ 2 ];
			itemDataList[0] = validDataList[i];
			i++;
			if( i < validDataList.Count )
			{
				itemDataList[1] = validDataList[i];
			}
			GachaDetailScrollItemData dataList = new GachaDetailScrollItemData( itemDataList, clickAction );
			m_TableData.Add( dataList );
		}

		InitializeContents();

		UpdateContents();
	}
}
