using UnityEngine;
//------------------------------------------

/// <summary>
/// アニメーション終了時に通知を外部におこなう
///
/// Animation隙間処理用
/// </summary>
public class AnimatorStateMachineBehaviour : StateMachineBehaviour
{
	/// <summary>
	/// Called after the state is marked as not playing, so listeners see isPlaying as false.
	/// </summary>
	public UnityEngine.Events.UnityAction onStateExit;

	/// <summary>
	/// 再生中であるか
	/// </summary>
	private bool m_isPlaying;


	/// <summary>
	/// 再生中であるか
	/// </summary>
	public bool isPlaying
	{
		get{ return this.m_isPlaying; }
	}

	//Stateに入ったときのイベント
	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{

		// isPlaying becomes true on state entry and false on exit. It follows only the most recent
		// state this behaviour is attached to.
		this.m_isPlaying = true;
		base.OnStateEnter(animator, stateInfo, layerIndex);
	}

	//Stateから出るときのイベント
	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		this.m_isPlaying = false;
		base.OnStateExit(animator, stateInfo, layerIndex);

		if (this.onStateExit != null)
		{
			this.onStateExit();
		}
	}
}
