/*
 * Scales the object linearly from the local scale captured at playback start to m_ToScale, by the
 * percent the animation base supplies.
 */
using UnityEngine;

/// <summary>
/// スケールを変更する
/// </summary>
public class UIScaleAnimation : UIAnimationBase
{
	public Vector3 ToScale { set { m_ToScale = value; } }
	private Vector3 m_FromScale;
	[SerializeField]
	private Vector3 m_ToScale = Vector3.one;
	


	protected override void Initialize()
	{
	}
	
	protected override void PlayInitialize()
	{
		m_FromScale = transform.localScale;
	}
	
	protected override void SetValue(float percent)
	{
		transform.localScale = Vector3.Lerp(m_FromScale, m_ToScale, percent);
	}

	public void SetToScale(Vector2 toScale)
	{
		// Only x and y change; the serialized z target is kept.
		m_ToScale.x = toScale.x;
		m_ToScale.y = toScale.y;
	}
}
