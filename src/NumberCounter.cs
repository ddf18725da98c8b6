/*
 * Keeps an integer between a minimum and a maximum, driven by add and subtract buttons. A tap
 * steps by one. Holding starts a coroutine that repeats the step at an interval eased from 0.1 to
 * 0.05 seconds over two seconds, with a step that grows as the hold goes on. Each change updates
 * the label, the button states and the listeners, and plays a tap sound.
 */
using UnityEngine;
using UnityEngine.UI;
using FenreTec;
using System.Collections;

public class NumberCounter : MonoBehaviour
{
	[SerializeField]
	private IntEvent m_OnNumberUpdate = new IntEvent();

	[SerializeField]
	private Text m_NumberText = null;

	[SerializeField]
	private MultiButton m_AddButton = null;

	[SerializeField]
	private MultiButton m_SubButton = null;

	private Coroutine m_AutoAddCoroutine = null;
	private Coroutine m_AutoSubCoroutine = null;
	private Coroutine m_CountSpeedUpdateCoroutine = null;

	private int m_CountMax = 0;
	private int m_CountMin = 0;
	private float m_AutoCountSpeed = 1f;
	private float m_AutoCountExpendTime = 0f;
	private int m_Number = 1;

	public int Number
    {
		get { return m_Number; }
    }

	/// <summary>
	/// Call before use, since the number restarts at countMin. If countMax is below countMin, say
	/// max 0 and min 1, the number ends at 1 with both buttons disabled.
	/// </summary>
	public void Initialize(int countMax, int countMin = 1)
    {
		m_Number = countMin;
		if (m_NumberText != null)
        {
			m_NumberText.text = m_Number.ToString();
		}

		m_CountMax = countMax;
		m_CountMin = countMin;

		UpdateButtonState();
	}

	public void StopAutoCount()
    {
		// Stopping also resets the hold time, so later single taps step by one again.
		if (m_AutoAddCoroutine != null)
		{
			StopCoroutine(m_AutoAddCoroutine);
			m_AutoAddCoroutine = null;
		}

		if (m_AutoSubCoroutine != null)
		{
			StopCoroutine(m_AutoSubCoroutine);
			m_AutoSubCoroutine = null;
		}

		if (m_CountSpeedUpdateCoroutine != null)
		{
			StopCoroutine(m_CountSpeedUpdateCoroutine);
			m_CountSpeedUpdateCoroutine = null;
		}

		m_AutoCountExpendTime = 0f;
    }

	/// <summary>
	/// This lasts only until the next change, which sets interactable again from the range.
	/// </summary>
	public void SetAddButtonActive(bool isActive)
    {
		if (m_AddButton != null)
		{
			m_AddButton.interactable = isActive;
		}
    }

	private void UpdateButtonState()
    {
		if (m_AddButton != null)
		{
			// The number is clamped into range here only when the matching button is assigned.
			m_AddButton.interactable = m_Number < m_CountMax;
			if (m_Number > m_CountMax)
			{
				m_Number = m_CountMax;
			}
		}

		if (m_SubButton != null)
		{
			m_SubButton.interactable = m_Number > m_CountMin;
			if (m_Number < m_CountMin)
			{
				m_Number = m_CountMin;
			}
		}
	}

	private IEnumerator AutoCountSpeedUpdate()
	{
		float endTime = 2f;
		float startSpeed = 0.1f;
		float endSpeed = 0.05f;

		m_AutoCountSpeed = startSpeed;
		float time = 0;
		while (time < endTime)
		{
			time += Time.deltaTime;

			// This interval between automatic steps is read each frame by AutoAddCount and
			// AutoSubCount.
			m_AutoCountSpeed = Easing.Quadratic.EaseIn(startSpeed, endSpeed, time, endTime);

			yield return null;
		}

		m_AutoCountSpeed = endSpeed;
	}

	private void AddCount()
	{
		if (m_Number < m_CountMax)
		{
			m_Number += AddCountFromExpendTime();
			if (m_Number > m_CountMax)
			{
				m_Number = m_CountMax;
			}

			if (m_NumberText != null)
			{
				m_NumberText.text = m_Number.ToString();
			}

			UpdateButtonState();

			// Listeners receive this counter and read Number for the new value.
			m_OnNumberUpdate.Invoke(this);

			SoundUtil.PlaySystemSE(SoundUtil.SystemSE.Tap);
		}
	}

	private IEnumerator AutoAddCount()
	{
		m_AutoCountExpendTime = 0f;
		m_CountSpeedUpdateCoroutine = StartCoroutine(AutoCountSpeedUpdate());

		float time = 0f;
		// The hold ends on its own when reaching the maximum disables the add button, or when
		// StopAutoCount stops the coroutine.
		while (m_AddButton.interactable == true)
		{
			time += Time.deltaTime;
			m_AutoCountExpendTime += Time.deltaTime;

			// A long frame can run several steps: with deltaTime 0.25 and an interval of 0.1, two
			// steps run and 0.05 carries over.
			while (time >= m_AutoCountSpeed)
			{
				AddCount();

				time -= m_AutoCountSpeed;
			}

			yield return null;
		}

		m_AutoCountExpendTime = 0f;
	}

	private void SubCount()
	{
		if (m_Number > m_CountMin)
		{
			m_Number -= AddCountFromExpendTime();
			if (m_Number < m_CountMin)
			{
				m_Number = m_CountMin;
			}

			if (m_NumberText != null)
			{
				m_NumberText.text = m_Number.ToString();
			}

			UpdateButtonState();

			m_OnNumberUpdate.Invoke(this);

			SoundUtil.PlaySystemSE(SoundUtil.SystemSE.Tap);
		}
	}

	private IEnumerator AutoSubCount()
	{
		m_AutoCountExpendTime = 0f;
		m_CountSpeedUpdateCoroutine = StartCoroutine(AutoCountSpeedUpdate());

		float time = 0f;
		while (m_SubButton.interactable == true)
		{
			time += Time.deltaTime;
			m_AutoCountExpendTime += Time.deltaTime;

			while (time >= m_AutoCountSpeed)
			{
				SubCount();
				time -= m_AutoCountSpeed;
			}

			yield return null;
		}

		m_AutoCountExpendTime = 0f;
	}

	/// <summary>
	/// 自動カウント長押し秒数から.数値を増やします
	/// </summary>
	/// <returns>数値</returns>
	private int AddCountFromExpendTime()
	{
		// Hold seconds map to a step size: under 1.5 gives 1, under 2.5 gives 3, under 3 gives 11,
		// otherwise 21. The caller clamps any overshoot.
		float addSelectionFrame = m_AutoCountExpendTime;
		if (addSelectionFrame < 1.5f) return 1;
		else if (addSelectionFrame < 2.5f) return 3;
		else if (addSelectionFrame < 3f) return 11;
		else return 21;
	}

	public void OnAddButton()
	{
		AddCount();
	}

	public void OnAutoAdd()
	{
		m_AutoAddCoroutine = StartCoroutine(AutoAddCount());
	}

	public void OnSubButton()
	{
		SubCount();
	}

	public void OnAutoSub()
	{
		m_AutoSubCoroutine = StartCoroutine(AutoSubCount());
	}

	public void OnAutoCountStop()
	{
		StopAutoCount();
	}

	[System.Serializable]
	private class IntEvent : UnityEngine.Events.UnityEvent<NumberCounter>
	{
	}
}
