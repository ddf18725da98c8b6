/*
 * Fills a vertical debug table with ten fixed name rows when the component wakes. Awake runs the
 * base Awake first and then LoadData. LoadData replaces m_TableData with a new list and only
 * afterwards calls InitializeContents and UpdateContents, so both see the full list. Only the
 * WATER row carries a callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デバッグ用テーブル.
/// アイテムのスクロール機能
/// </summary>
public class DebugItemTableViewControllerSample : UITableViewController<DebugItemData> 
{
	/// <summary>
	/// UnityエンジンAwake関数.
	/// </summary>
	protected override void Awake()
	{
		// 親クラスのAwakeを呼ぶ
		base.Awake();
		// データをロードする
		LoadData();
	}
	/// <summary>
	/// デバッグセルに表示するメッセージを作る
	/// </summary>
	public  virtual void	LoadData()
	{
		// データ最大個数適当に決める
		m_TableData = new List<DebugItemData>();
		// デバッグ文字列リスト
		string[]	debugNameArray	= new string[] {	"WATER", "CORA", "SODA", "COFFEE", "BEER", "COCKTAIL", "CHERRY", "ORANGE","APPLE","GRAPE"	};
		{
			{
				// Index 0 of the name array, WATER, is the only row given a callback.
				var	data = new DebugItemData () { m_Name = debugNameArray[0], m_Callback = OnPushWater };
				m_TableData.Add ( data );
			}
			{
				// This row and the ones after it leave m_Callback null, so a DebugItemTableView
				// cell showing them clears its listeners, adds none, and its button does nothing.
				var	data = new DebugItemData () { m_Name = debugNameArray[1] };
				m_TableData.Add ( data );
			}
			{
				var	data = new DebugItemData () { m_Name = debugNameArray[2] };
				m_TableData.Add ( data );
			}
			{
				var	data = new DebugItemData () { m_Name = debugNameArray[3] };
				m_TableData.Add ( data );
			}
			{
				var	data = new DebugItemData () { m_Name = debugNameArray[4] };
				m_TableData.Add ( data );
			}
			{
				var	data = new DebugItemData () { m_Name = debugNameArray[5] };
				m_TableData.Add ( data );
			}
			{
				var	data = new DebugItemData () { m_Name = debugNameArray[6] };
				m_TableData.Add ( data );
			}
			{
				var	data = new DebugItemData () { m_Name = debugNameArray[7] };
				m_TableData.Add ( data );
			}
			{
				var	data = new DebugItemData () { m_Name = debugNameArray[8] };
				m_TableData.Add ( data );
			}
			{
				var	data = new DebugItemData () { m_Name = debugNameArray[9] };
				m_TableData.Add ( data );
			}
		}
		// コンテンツ初期化
		InitializeContents ();
		// コンテンツ更新
		UpdateContents ();
	}
	/// <summary>
	/// Every row is 52 units high, whatever the index.
	/// </summary>
	protected override float CellHeightAtIndex(int index)
	{
		return 52;
	}
	public	void	OnPushWater()
	{
		DebugCommon.Log( "OnPushWater" );
	}
}
