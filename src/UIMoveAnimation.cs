/*
 * Animates localPosition linearly by the percent passed to SetValue, from where the object sits
 * when playback starts (captured in PlayInitialize) to m_ToPosition.
 */
using UnityEngine;

public class UIMoveAnimation : UIAnimationBase
{
	private Vector3 m_FromPosition;

	[SerializeField]
	private Vector3 m_ToPosition = Vector3.zero;

	public Vector3 ToPosition
	{
		set
		{
			m_ToPosition = value;
		}
	}

	protected override void Initialize()
	{
		
	}

	protected override void PlayInitialize()
	{
		m_FromPosition = this.transform.localPosition;
	}

	protected override void SetValue(float percent)
	{
		this.transform.localPosition = Vector3.Lerp(m_FromPosition, m_ToPosition, percent);
	}
}
