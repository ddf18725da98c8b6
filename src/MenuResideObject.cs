/*
 * Base component with an m_IsActive flag that Initialize resets to false and an empty Setup, both
 * virtual so subclasses can extend them.
 */
using UnityEngine;
using FenreTec;

public class MenuResideObject : MonoBehaviour
{
	//---------------------------------------------------------------------
	// プライベートメンバー
	protected bool		m_IsActive	= false;

	//---------------------------------------------------------------------
	// 初期化
	public virtual void Initialize()
	{
		m_IsActive = false;
	}

	//---------------------------------------------------------------------
	// セットアップ
	public virtual void Setup()
	{
	}
}
