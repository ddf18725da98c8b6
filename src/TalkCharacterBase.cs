/*
 * Base for talk characters that hold a panel Animator and move in and out as coroutines.
 */
using UnityEngine;
using System.Collections;

public abstract class TalkCharacterBase : MonoBehaviour
{
	// ▼▼▼アタッチ変数
	[SerializeField] protected Animator m_Animator = null;
	// ▲▲▲

	public abstract IEnumerator MoveIn ();

	public abstract IEnumerator MoveOut ();
}
