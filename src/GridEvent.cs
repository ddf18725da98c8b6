using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// グリッドに貼るイベントの基底クラス.
/// </summary>
public abstract class GridEvent : MonoBehaviour
{
	private MasterData.MasterMapGridData m_gridData = null;		// グリッドの内部データ


	/// <summary>
	/// イベントの作成(generate)
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="gridData"></param>
	/// <returns></returns>
	public static GridEvent CreateGridEvent( GameObject obj, MasterData.MasterMapGridData gridData )
	{
		// The class name is built as "Grid" + type + "Event". Renaming a subclass or an enum
		// member breaks the lookup silently, and an unknown type gives no event at all.
		Type t = Type.GetType( "Grid" + gridData.type + "Event" );
		if ( t == null )
		{
			return null;
		}

		// Initialize runs right after AddComponent, so GridData is not yet set during the
		// component's Awake and OnEnable.
		GridEvent evt = obj.AddComponent( t ) as GridEvent;
		evt.Initialize( gridData );
		return evt;
	}


	/// <summary>
	/// 自分のグリッドタイプを返します
	/// </summary>
	public MasterData.GridType gridType { get { return m_gridData.type; } }


	protected MasterData.MasterMapGridData GridData { get { return m_gridData; } }


	/// <summary>
	/// パラメーター(STRING)
	/// </summary>
	public string Parameter { get { return m_gridData.parameter; } }


	/// <summary>
	/// 停止するか.
	/// 継承してセットすること
	/// </summary>
	public virtual bool isForceStop { get {return false; } }


	/// <summary>
	/// 初期化処理
	/// </summary>
	public virtual void Initialize( MasterData.MasterMapGridData gridData )
	{
		m_gridData = gridData;
	}


	/// <summary>
	/// トラップ実行
	/// </summary>
	/// <returns></returns>
	public abstract IEnumerator ExecuteTrap();

	/// <summary>
	/// 実行するイベント
	/// </summary>
	/// <returns></returns>
	public abstract IEnumerator Execute();


	/// <summary>
	/// NPCが止まった時に実行するイベント
	/// </summary>
	/// <returns></returns>
	public abstract IEnumerator ExecuteNPC( CharacterPieceBase charcterPiece );


	/// <summary>
	/// グリッドをタップした時
	/// </summary>
	/// <returns></returns>
	public abstract IEnumerator ExecuteTouch( bool isNowStop, float tapInterval );
}
