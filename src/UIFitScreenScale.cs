/*
 * Resizes a RectTransform from its design size to make up for the gap between the current and base
 * aspect values from iPhoneScreen, widening or heightening it depending on which one is larger.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class UIFitScreenScale : MonoBehaviour
{
	[SerializeField]
	private bool IsWidthFit = true;

	[SerializeField]
	private bool IsHeightFit = true;

	/// <summary>
	/// スペースを維持してスケーリングする場合はこっち
	/// </summary>
	[SerializeField]
	private bool IsSpaceKeep = false;

	protected bool m_IsInitialize = false;

	protected Vector2 m_BaseSizeDelta = Vector2.one;

	private void Awake()
	{
		FitScreenExec();
	}

	public void UpdateBaseSizeDelta()
	{
		RectTransform rectTransform = GetComponent<RectTransform>();
		m_BaseSizeDelta = rectTransform.sizeDelta;
	}

	public void FitScreenExec()
	{
		RectTransform rectTransform = GetComponent<RectTransform>();
		// The design size is captured on the first call only, so repeated calls rescale from it
		// instead of compounding.
		if (!m_IsInitialize)
		{
			m_BaseSizeDelta = rectTransform.sizeDelta;
			m_IsInitialize = true;
		}

		Vector2 newSizeDelta = m_BaseSizeDelta;
		float currentAspect = iPhoneScreen.CurrentAspect();
		float baseAspect = iPhoneScreen.BaseAspect();

		if (IsWidthFit && currentAspect > baseAspect)
		{
			newSizeDelta.x *= currentAspect / baseAspect;
		}
		if (IsHeightFit && currentAspect < baseAspect)
		{
			// Keeps the gap between the base screen height and the design height fixed. With a
			// base height of 1136, a design height of 1000 and an aspect ratio of 0.8, y becomes
			// 1420 - 136 = 1284 instead of 1250.
			if (IsSpaceKeep)
			{
				// スペースで広がる分の距離を求めて、スケーリング後広がる距離から引いてやる
				float spaceDistance = iPhoneScreen.BaseScreenSizeY() - m_BaseSizeDelta.y;
				float resultFitDistance = (iPhoneScreen.BaseScreenSizeY() * (1 / (currentAspect / baseAspect))) - spaceDistance;
				newSizeDelta.y = resultFitDistance;
			}
			else
			{
				newSizeDelta.y *= 1 / (currentAspect / baseAspect);
			}
		}
		rectTransform.sizeDelta = newSizeDelta;
	}
}
