/*
 * Fires the named Animator trigger each time this object is enabled, when an Animator is assigned.
 */
using UnityEngine;

// アニメーションを貼り付けたオブジェクトにアクティブ化されたときに
// アニメーションを再生させるトリガーを引く機能を付与するためのクラス
public class AnimationLoader : MonoBehaviour {
	[SerializeField]
	public Animator Animator;
	[SerializeField]
	public string triggerName;
	void OnEnable () {
		if(Animator != null) Animator.SetTrigger (triggerName);
	}

}
