/*
 * Defines a table row holding a fixed-size array of lineup entries, and the cell that shows it
 * with one GachaDetailItem per slot. Rows come from GachaDetailScroll.LoadData. UpdateContent maps
 * slot i of the row to item view i, and Create rebuilds the item views from a prefab.
 */
using UnityEngine;

public class GachaDetailScrollItemData
{
	public GachaDetailItemData[] ItemDataList;
	
	public GachaDetailScrollItemData( GachaDetailItemData[] dataList, System.Action<GachaDetailItemData> clickAction )
	{
		ItemDataList = new GachaDetailItemData[ dataList.Length ];
		for( int i = 0; i < ItemDataList.Length; i++ )
		{
			ItemDataList[ i ] = dataList[ i ];
			// Null slots stay null, and every filled slot has its callback overwritten with the
			// one passed here, so all entries of a row share it.
			if( ItemDataList[ i ] != null )
			{
				ItemDataList[ i ].ClickAction = clickAction;
			}
		}
	}
}

public class GachaDetailScrollItem : UITableViewCell<GachaDetailScrollItemData>
{
	[SerializeField] private GameObject m_Prefab;

	[SerializeField] private GachaDetailItem[] m_ItemList;
	
	[SerializeField] private int m_CreateDataMax = 2;	// 初期値はデータが2つ
	
	public override void UpdateContent( GachaDetailScrollItemData scrollItemData )
	{
		if( scrollItemData == null ){ return; }

		base.UpdateContent( scrollItemData );
		
		for( int i = 0; i < m_ItemList.Length; i++ )
		{
			// An empty slot hides its item view instead of showing stale data from a previous row.
			if( scrollItemData.ItemDataList[ i ] == null )
			{
				m_ItemList[i].gameObject.SetActive( false );
				continue;
			}
			m_ItemList[i].gameObject.SetActive( true );
			m_ItemList[i].Setup( scrollItemData.ItemDataList[ i ] );
		}
	}
	
	public void Create()
	{
		// 既にあるデータをすぐ削除する
		int i = m_ItemList.Length-1;
		for( int k = i; k >= 0; k-- )
		{
			if( m_ItemList[k] == null ){ continue; }
			DestroyImmediate( m_ItemList[k].gameObject );
		}
		
		m_ItemList = new GachaDetailItem[m_CreateDataMax];
		
		for( int k = 0; k < m_CreateDataMax; k++ )
		{
			GameObject obj = GameObject.Instantiate( m_Prefab );
			Vector3 scale = obj.transform.localScale;
			// Assigning parent keeps the world scale, which can change localScale, so the prefab's
			// own local scale is restored afterward.
			obj.transform.parent = transform;
			obj.transform.localScale = scale;
			m_ItemList[k] = obj.GetComponent<GachaDetailItem>();
		}
	}
}
