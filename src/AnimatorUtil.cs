/*
 * Static helpers that ask a Unity Animator about one named state on one layer: whether it is
 * current, finished or in transition, and its normalized time or length. Overloads taking a layer
 * name resolve it to an index with GetAnimationLayerIndex, and those without a layer use the base
 * layer; all of them then forward to the index-based versions at the end of the class. State names
 * are matched as "LayerName.StateName", built from the layer's own name, so animName must be given
 * without a layer prefix.
 */
using UnityEngine;

public class AnimatorUtil
{
	private static readonly string BaseLayerName = "Base Layer";
	private static readonly int BaseLayerIndex = 0;

	/// <summary>
	/// アニメーションが終了しているか
	/// </summary>
	public static bool IsAnimationEnd(Animator animator, int layerIndex = 0)
	{
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(layerIndex);
		// Treats whatever state is current on the layer as ended once normalizedTime passes 0.98;
		// a looping state's normalizedTime keeps growing past 1, so after its first loop this
		// stays true.
		if (0.98f < info.normalizedTime)
		{
			return true;
		}
		return false;
	}
	public static bool IsAnimationEnd(Animator animator, string animName, string layerName, bool notTransition = true)
	{
		return IsAnimationEnd(animator, animName, AnimatorUtil.GetAnimationLayerIndex(animator, layerName), notTransition);
	}
	public static bool IsAnimationEnd(Animator animator, string animName, bool notTransition = true)
	{
		return IsAnimationEnd(animator, animName, AnimatorUtil.BaseLayerName, notTransition);
	}

	public static bool IsAnimationInTransition(Animator animator)
	{
		return animator.IsInTransition(AnimatorUtil.BaseLayerIndex);
	}
	
	public enum AnimatorPlaying
	{
		NotPlayed,		// 再生されていない
		Prev,			// 遷移中
		Next,			// 遷移後
		Current,		// 遷移していない
	};
	public static bool IsCurrentAnimation(Animator animator, string animName, string layerName, bool notTransition = true)
	{
		return IsCurrentAnimation(animator, animName, AnimatorUtil.GetAnimationLayerIndex(animator, layerName), notTransition);
	}
	public static bool IsCurrentAnimation(Animator animator, string animName, bool notTransition = true)
	{
		return IsCurrentAnimation(animator, animName, AnimatorUtil.BaseLayerName, notTransition);
	}
	public static AnimatorPlaying GetAnimatorPlaying(Animator animator, string animName, string layerName)
	{
		return AnimatorUtil.GetAnimatorPlaying(animator, animName, AnimatorUtil.GetAnimationLayerIndex(animator, layerName));
	}
	public static AnimatorPlaying GetAnimatorPlaying(Animator animator, string animName)
	{
		return AnimatorUtil.GetAnimatorPlaying(animator, animName, AnimatorUtil.BaseLayerName);
	}
	public static float GetAnimationNormalizedTime(Animator animator, string animName, string layerName, bool notTransition = true)
	{
		return GetAnimationNormalizedTime(animator, animName, AnimatorUtil.GetAnimationLayerIndex(animator, layerName), notTransition);
	}
	public static float GetAnimationNormalizedTime(Animator animator, string animName, bool notTransition = true)
	{
		return GetAnimationNormalizedTime(animator, animName, AnimatorUtil.BaseLayerName, notTransition);
	}
	/// <summary>
	/// アニメーションの長さを取得する
	/// </summary>
	/// <param name="animator">アニメーター.</param>
	/// <param name="animName">アニメーション名(レイヤー名なし)</param>
	public static float GetAnimationLength(Animator animator, string animName)
	{
		return AnimatorUtil.GetAnimationLength(animator, animName, GetAnimationLayerIndex(animator, AnimatorUtil.BaseLayerName));
	}
	
	// レイヤーという文字列から取得する
	public static int GetAnimationLayerIndex(Animator animator, string layerName)
	{
		int layerIndex = AnimatorUtil.BaseLayerIndex;
		// Scans every layer without breaking, so if two layers share the name the last one wins,
		// and an unknown name falls back to index 0, the base layer.
		for (int i = 0; i < animator.layerCount; i++) {
			if (layerName == animator.GetLayerName(i)) {
				layerIndex = i;
			}
		}
		return layerIndex;
	}
	

	//--------------------------------------------

	/// <summary>
	/// layerはindex形式
	/// </summary>
	public static bool IsAnimationEnd(Animator animator, string animName, int layerIndex, bool notTransition = true)
	{
		// During a transition the current state info still describes the outgoing state, so with
		// notTransition set the check returns false rather than judge a blend.
		if (notTransition && animator.IsInTransition(layerIndex))
		{
			return false;
		}

		string name = animator.GetLayerName(layerIndex) + "." + animName;
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(layerIndex);
	
		// 実行中の再生で 現在のレイヤーは想定したアニメーションであり、0.98以上であること
		if (info.IsName(name) && 0.98f < info.normalizedTime)
		{
			return true;
		}
		return false;
	}
	public static bool IsAnimationInTransition(Animator animator, int layerIndex)
	{
		return animator.IsInTransition (layerIndex);
	}
	
	/// <summary>
	/// 指定レイヤーの指定アニメーションは再生中か
	/// </summary>
	public static bool IsCurrentAnimation(Animator animator, string animName, int layerIndex, bool notTransition = true)
	{
		bool trans = AnimatorUtil.IsAnimationInTransition(animator, layerIndex); 
		if (notTransition && trans)
		{
			return false;
		}
		string name = animator.GetLayerName(layerIndex) + "." + animName;
		if (animator.GetCurrentAnimatorStateInfo(layerIndex).IsName(name))
		{
			return true;
		}
		// With notTransition false, a state that is being blended into also counts as current,
		// checked through the next state info.
		if (trans)
		{
			if (animator.GetNextAnimatorStateInfo(layerIndex).IsName(name))
			{
				return true;
			}
		}
		return false;
	}
	
	public static AnimatorPlaying GetAnimatorPlaying(Animator animator, string animName, int layerIndex)
	{
		bool trans = AnimatorUtil.IsAnimationInTransition(animator, layerIndex); 
		string name = animator.GetLayerName(layerIndex) + "." + animName;
		if (animator.GetCurrentAnimatorStateInfo(layerIndex).IsName(name))
		{
			// A match on the current state during a transition means it is the state being left,
			// so Prev; otherwise it is simply playing, so Current.
			return trans ? AnimatorPlaying.Prev: AnimatorPlaying.Current;
		}
		if (trans)
		{
			if (animator.GetNextAnimatorStateInfo(layerIndex).IsName(name))
			{
				return AnimatorPlaying.Next;
			}
		}
		return AnimatorPlaying.NotPlayed;
	}
	public static float GetAnimationNormalizedTime(Animator animator, string animName, int layerIndex, bool notTransition = true)
	{
		if (notTransition && animator.IsInTransition(layerIndex))
		{
			// -1 signals no usable time, either during a transition with notTransition set or when
			// the named state is not the current one, so callers should test for it before using
			// the value.
			return -1.0f;
		}
		
		string name = animator.GetLayerName(layerIndex) + "." + animName;
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(layerIndex);
		
		// 実行中の再生で 現在のレイヤーは想定したアニメーションであること
		if (info.IsName(name))
		{
			return info.normalizedTime;
		}
		return -1.0f;
	}

	public static float GetAnimationLength(Animator animator, string animName, int layerIndex)
	{
		bool trans = AnimatorUtil.IsAnimationInTransition(animator, layerIndex);
		string name = animator.GetLayerName(layerIndex) + "." + animName;
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(layerIndex);
		// Looks at the current state first, then at the destination of any running transition; 0
		// means the named state is in neither.
		if (info.IsName(name))
		{
			return info.length;
		}
		if (trans)
		{
			info = animator.GetNextAnimatorStateInfo(layerIndex);
			if (info.IsName(name))
			{
				return info.length;
			}
		}
		return 0.0f;
	}
}
