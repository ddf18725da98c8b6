/*
 * Rotates the object from the local rotation captured at playback start by an offset interpolated
 * from zero to m_ToRotation, negated when m_RotationReverse is set.
 */
using UnityEngine;

public class UIRotationAnimation : UIAnimationBase
{
	public Vector3 ToRotation { set { m_ToRotation = value; } }
	[SerializeField]
	private bool m_RotationReverse = false;
	private Vector3 m_FromRotation;
	[SerializeField]
	private Vector3 m_ToRotation = Vector3.zero;



	protected override void Initialize()
	{
	}

	protected override void PlayInitialize()
	{
		m_FromRotation = transform.localRotation.eulerAngles;
	}

	protected override void SetValue(float percent)
	{
		Vector3 rot = m_FromRotation;
		// Interpolating the offset in Euler degrees lets a target such as 360 on Z produce a full
		// turn.
		Vector3 lerp = Vector3.Lerp(Vector3.zero, m_ToRotation, percent);
		if (m_RotationReverse)
		{
			lerp = -lerp;
		}
		rot = rot + lerp;
		transform.localRotation = Quaternion.Euler(rot);
	}
}
