/*
 * Extends UIAlign to mirror the object for a handedness setting. Reposition runs the base shift
 * and captures world position, local scale and local euler angles on its first call. It then
 * writes back those captured values, negated per flag when UIAlignManager's IsUseHandReverse is
 * set and unchanged otherwise. Working from captured values keeps repeated calls from flipping
 * back and forth.
 */
using UnityEngine;

public class UIAlignExtra : UIAlign {

	#region SerialzeField
	[SerializeField]
	private bool m_ReversePosition = false;
	[SerializeField]
	private bool m_ReverseScale = false;
	[SerializeField]
	private bool m_ReverseRotateY = false;
	#endregion

	#region Variable
	protected bool m_InitializeExtra = false;
	protected Vector3 m_InitializePosition;
	protected Vector3 m_InitializeScale;
	protected Vector3 m_InitializeRotationEulerAngles;
	#endregion

	#region Reposition
	public override void Reposition()
	{
		base.Reposition();

		if (!m_InitializeExtra)
		{
			// The position is captured after base.Reposition, so it already includes the y offset.
			// It is stored in world space, while the base shifts local position.
			m_InitializePosition = transform.position;
			m_InitializeScale = transform.localScale;
			m_InitializeRotationEulerAngles = transform.localRotation.eulerAngles;
			m_InitializeExtra = true;
		}

		if (UIAlignManager.Instance.IsUseHandReverse)
		{
			// リバース
			if (m_ReversePosition)
			{
				Vector3 vec3 = m_InitializePosition;
				// A captured x of 120 becomes -120 while reversed and returns to 120 in the normal
				// branch.
				vec3.x = -vec3.x;
				transform.position = vec3;
			}
			if (m_ReverseScale)
			{
				Vector3 vec3 = m_InitializeScale;
				vec3.x = -vec3.x;
				transform.localScale = vec3;
			}
			if (m_ReverseRotateY)
			{
				Vector3 vec3 = m_InitializeRotationEulerAngles;
				vec3.y = -vec3.y;
				transform.localRotation = Quaternion.Euler(vec3);
			}
		}
		else
		{
			// ノーマル
			if (m_ReversePosition)
			{
				transform.position = m_InitializePosition;
			}
			if (m_ReverseScale)
			{
				transform.localScale = m_InitializeScale;
			}
			if (m_ReverseRotateY)
			{
				transform.localRotation = Quaternion.Euler(m_InitializeRotationEulerAngles);
			}
		}
	}
	#endregion
}
