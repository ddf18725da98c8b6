/*
 * Drives the Animator under a telop object. Awake replaces the serialized Animator with the first
 * one found in children. SetAnimationPlay() plays the state named m_ParameterName. The int
 * overload instead sets that same name as an integer parameter on every child animator through
 * TelopTransition. IsAnimationPlay reports true when no Animator was found.
 */
using UnityEngine;

public class TelopBehaviour : MonoBehaviour
{

	#region SerialzeField
	[SerializeField]
	protected Animator m_Animator;
	[SerializeField]
	protected string m_ParameterName = "AnimState";
	[SerializeField]
	protected int m_ParameterInt = 1;

	#endregion

	#region Awake
	void Awake()
	{
		m_Animator = gameObject.GetComponentInChildren<Animator>();

	}
	#endregion

	#region Anime
	public void SetAnimeStateName(string parameterName)
	{
		m_ParameterName = parameterName;
	}

	public void SetParameterInt(int parameterInt)
	{
		m_ParameterInt = parameterInt;
	}

	public virtual void SetAnimationPlay()
	{
		if (m_Animator != null)
		{
			m_Animator.Play(Animator.StringToHash(m_ParameterName));
		}
	}

	public virtual void SetAnimationPlay(int parameterInt)
	{
		if (m_Animator != null)
		{
			m_ParameterInt = parameterInt;
			TelopTransition.TelopAnimationPlay(gameObject, m_ParameterName, m_ParameterInt);
		}
	}

	public virtual bool IsAnimationPlay()
	{
		if (m_Animator != null)
		{
			return TelopTransition.IsTelopAnimationPlay(gameObject);
		}
			
		return true;
	}
	#endregion
}
