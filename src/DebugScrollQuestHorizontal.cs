/*
 * Builds seven quest rows for a horizontal debug table controller. LoadData runs right after the
 * base Awake and then calls InitializeContents and UpdateContents. Every handler logs a name and
 * requests MenuId.GameScene from the MenuManager singleton, so each row opens the same scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デバッグ：クエストを水平移動する機能
/// </summary>
public class DebugScrollQuestHorizontal : UITableViewHorizontalController<DebugItemData> 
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
			// Labels say Quest2 while the callbacks keep the Quest001 handler names, so the logged
			// text does not match the label.
			var	data = new DebugItemData () { m_Name = "Area1 Quest2", m_Callback = OnPushArea001Quest001 };
			m_TableData.Add ( data );
		}
		{
			var	data = new DebugItemData () { m_Name = "Area2 Quest2", m_Callback = OnPushArea002Quest001 };
			m_TableData.Add ( data );
		}
		{
			var	data = new DebugItemData () { m_Name = "Area3 Quest2", m_Callback = OnPushArea003Quest001 };
			m_TableData.Add ( data );
		}	
		{
			// Areas 4 to 7 reuse OnPushArea003Quest001, so pressing any of them logs
			// OnPushArea003Quest001.
			var	data = new DebugItemData () { m_Name = "Area4 Quest2", m_Callback = OnPushArea003Quest001 };
			m_TableData.Add ( data );
		}
		{
			var	data = new DebugItemData () { m_Name = "Area5 Quest2", m_Callback = OnPushArea003Quest001 };
			m_TableData.Add ( data );
		}
		{
			var	data = new DebugItemData () { m_Name = "Area6 Quest2", m_Callback = OnPushArea003Quest001 };
			m_TableData.Add ( data );
		}
		{
			var	data = new DebugItemData () { m_Name = "Area7 Quest2", m_Callback = OnPushArea003Quest001 };
			m_TableData.Add ( data );
		}
		// コンテンツ初期化
		InitializeContents ();
		// コンテンツ更新
		UpdateContents ();
	}
	/// <summary>
	/// Bound to the Area1 row only; Area2 uses the next handler.
	/// </summary>
	public	void	OnPushArea001Quest001()
	{
		DebugCommon.Log( "OnPushArea001Quest001" );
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
