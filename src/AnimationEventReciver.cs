/*
 * Lets an animation event fire whatever listeners are wired to a serialized UnityEvent, and skips
 * the call when no event is assigned.
 */
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// アニメーションイベントからエレメントを操作するためのレシーバー
/// </summary>
public class AnimationEventReciver : MonoBehaviour
{
	//イベント本体
	[SerializeField]
	private UnityEvent m_Event = null;

	//========================================================================
	//イベント実行メソッド
	public void EventAction()
	{
		if (m_Event != null) {
			m_Event.Invoke ();
		}
	}

}
