/*
 * Scrolls a single line of text from right to left across a draw range, then waits an interval
 * before starting the next pass. Initialize sets the start and end x from half the range width and
 * activates the component. Each Update starts a new pass when idle and the interval has elapsed,
 * moves the text left at m_MoveSpeed units per second, and ends the pass once the text's right
 * edge passes the left end.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 右から流れるように喋る
/// </summary>
public class FlowingTextViewer : MenuResideObject
{
	[SerializeField]
	private RectTransform m_DrawRange;

	[SerializeField]
	private Text m_FlowingText;
	
	[SerializeField]
	private float m_IntervalTime;
	
	[SerializeField]
	private float m_MoveSpeed = 3.0f;

	private Vector3 m_DrawStartPos;
	private Vector3 m_DrawEndPos;

	private bool IsFlowing;
	private float m_Interval;

	private void Update()
	{
		if (!m_IsActive)
		{
			return;
		}
		
		StartUpdate();
		
		Vector3 p = m_FlowingText.rectTransform.localPosition;
		p.x -= m_MoveSpeed * Time.deltaTime;
		m_FlowingText.rectTransform.localPosition = p;
		
		EndUpdate();
	}
	
	public override void Initialize()
	{
		base.Initialize();
		
		// With a 400-wide range, the text starts at x = 200 and the pass ends when its right edge
		// drops below x = -200.
		float width = m_DrawRange.rect.width * 0.5f;
		m_DrawStartPos = new Vector3(width, 0.0f);
		m_DrawEndPos = new Vector3(-width, 0.0f);
		
		m_IsActive = true;
	}
	
	private void StartUpdate()
	{
		if (IsFlowing)
		{
			return;
		}
		
		// m_Interval starts at 0, so the first pass begins on the first active frame.
		m_Interval -= Time.deltaTime;
		if (m_Interval > 0.0f)
		{
			return;
		}
		
		SetFlowingText("[News] キティ社長が出社しました!!");
	}
	
	private void EndUpdate()
	{
		if (!IsFlowing)
		{
			return;
		}
		
		float w = m_FlowingText.rectTransform.rect.width;
		float x = m_FlowingText.rectTransform.localPosition.x;
		// Treats x plus the text width as the text's right edge.
		float rx = x + w;
		if (rx < m_DrawEndPos.x)
		{
			IsFlowing = false;
			m_Interval = m_IntervalTime;
		}
	}
	
	public void SetFlowingText(string text)
	{
		m_FlowingText.text = text;
		m_FlowingText.transform.localPosition = m_DrawStartPos;
		IsFlowing = true;
	}
}
