using System;
using UnityEngine;

/// <summary>
/// エフェクトに埋め込むAnimation用のコールバッククラス
/// 主に、セリフ制御に使う
/// </summary>
public class EffectShotAnimationEvent : MonoBehaviour {

	/// <summary>
	/// 台詞を喋る
	/// 再生中に呼ばれる
	/// </summary>
	public Action<string> onAnimationEvent;

	/// <summary>
	/// スロムを解除する
	/// 終了時に呼ばれる
	/// </summary>
	public Action<string> onDieAnimationEvent;

	/// <summary>
	/// 再生中に呼ばれる
	/// </summary>
	/// <param name="nodeName"></param>
	public void OnEffectShotAnimationEvent(string nodeName)
	{
		// Both callbacks are optional. If nothing is set, the event is ignored.
		if (this.onAnimationEvent != null)
		{
			this.onAnimationEvent(nodeName);
		}
	}

	/// <summary>
	/// 終了時に呼ばれる
	/// </summary>
	/// <param name="nodeName"></param>
	public void OnDieEffectAnimationEvent(string nodeName)
	{
		if (this.onDieAnimationEvent != null)
		{
			this.onDieAnimationEvent(nodeName);
		}
	}
}
