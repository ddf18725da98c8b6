/*
 * Shows three quest rows in a vertical debug table, built in LoadData right after the base Awake.
 * Each row's callback logs its own handler name and then asks the MenuManager singleton to open
 * MenuId.GameScene, so all three rows lead to the same scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugScrollQuestController : UITableViewController<DebugItemData> 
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
	{	// データ最大個数適当に決める
		// Assigning a new list drops any earlier rows if LoadData is called again.
		m_TableData 	= new List<DebugItemData>();
		{
			var	data = new DebugItemData () { m_Name = "Area1 Quest1", m_Callback = OnPushArea001Quest001 };
			m_TableData.Add ( data );
		}
		{
			var	data = new DebugItemData () { m_Name = "Area2 Quest1", m_Callback = OnPushArea002Quest001 };
			m_TableData.Add ( data );
		}
		{
			var	data = new DebugItemData () { m_Name = "Area3 Quest1", m_Callback = OnPushArea003Quest001 };
			m_TableData.Add ( data );
		}	// コンテンツ初期化
		InitializeContents ();
		// コンテンツ更新
		UpdateContents ();
	}
	/// <summary>
	/// Fixed 52-unit height for each of the three rows.
	/// </summary>
	protected override float CellHeightAtIndex(int index)
	{
		return 52;
	}
	public	void	OnPushArea001Quest001()
	{
		DebugCommon.Log( "OnPushArea001Quest001" );
		// The three handlers differ only in the text they log.
		App.SingletonMonoBehaviour<MenuManager>.Instance.NextMenu( MenuId.GameScene );
	}
	public	void	OnPushArea002Quest001()
	{
		DebugCommon.Log( "OnPushArea002Quest001" );
		App.SingletonMonoBehaviour<MenuManager>.Instance.NextMenu( MenuId.GameScene );
	}
	public	void	OnPushArea003Quest001()
	{
		DebugCommon.Log( "OnPushArea003Quest001" );
		App.SingletonMonoBehaviour<MenuManager>.Instance.NextMenu( MenuId.GameScene );
	}
}
