using UnityEngine;

/// <summary>
/// Waits until the state that is current on the layer when the wait begins has played to its
/// end (normalized time 1), or until the layer has moved to another state.
/// </summary>
public class WaitForAnimation : CustomYieldInstruction
{
	private Animator m_Animator;
	private int m_LayerIndex;
	private int m_StateHash;

	public WaitForAnimation(Animator animator, int layerIndex = 0)
	{
		m_Animator = animator;
		m_LayerIndex = layerIndex;
		m_StateHash = animator.GetCurrentAnimatorStateInfo(layerIndex).fullPathHash;
	}

	public override bool keepWaiting
	{
		get
		{
			AnimatorStateInfo info = m_Animator.GetCurrentAnimatorStateInfo(m_LayerIndex);
			return info.fullPathHash == m_StateHash && info.normalizedTime < 1.0f;
		}
	}
}
