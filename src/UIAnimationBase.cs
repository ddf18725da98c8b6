/*
 * Base for time-driven UI tweens. Subclasses supply Initialize, PlayInitialize and
 * SetValue(percent), and this class feeds SetValue a value from 0 to 1 each frame. Play starts a
 * run and is ignored while one is playing. Update waits m_Delay, then advances time. On finishing,
 * a run either plays back reversed when m_Reverse is set, loops, or calls FinishedAction. m_Auto
 * makes the first Update start playback.
 */
using System;
using UnityEngine;

public abstract class UIAnimationBase : MonoBehaviour
{
	[SerializeField]
	private float m_Delay = 0.0f;
	[SerializeField]
	private float m_AnimationTime = 1.0f;
	[SerializeField]
	protected bool m_Loop = false;
	[SerializeField]
	protected bool m_Auto = false;
	[SerializeField]
	protected bool m_Reverse = false;
	private float m_Time = 0.0f;
	private float m_DelayTime = 0.0f;
	/// <summary>
	/// m_Auto is cleared after the auto start, so this copy lets IsAuto report the original
	/// setting.
	/// </summary>
	private bool m_IsAuto = false;
	private bool m_IsPlay = false;
	/// <summary>
	/// This is the direction of the current leg, while m_Reverse requests a return leg after the
	/// forward one.
	/// </summary>
	private bool m_IsReverse = false;
	public bool IsUnscaledDeltaTime = false;
	protected Action m_FinishedAction = null;

	protected abstract void Initialize();
	protected abstract void PlayInitialize();
	protected abstract void SetValue(float percent);

	public Action FinishedAction
	{
		set { m_FinishedAction = value; }
	}

	private void Awake()
	{
		Initialize();
		m_IsAuto = m_Auto;
	}

	private void PlayInit(bool reverse)
	{
		m_IsPlay = true;
		m_Time = 0.0f;
		m_IsReverse = reverse;
	}

	public void Play(bool reverse = false)
	{
		if (IsPlay())
		{
			return;
		}

		// The delay resets only here, so loops and return legs started through PlayInit skip it.
		m_DelayTime = 0.0f;

		PlayInit(reverse);
		PlayInitialize();
	}

	public void Stop()
	{
		if (IsPlay() == false)
		{
			return;
		}

		m_IsPlay = false;
	}

	public void StopAndEnd(bool reset = false)
	{
		if(IsPlay())
		{
			m_IsPlay = false;

			// Reset puts the value at 0. Otherwise it goes to 1, or to 0 when m_Reverse is set,
			// because a run with a return leg ends at 0.
			float percent = reset ? 0.0f : 1.0f;
			if (!reset && m_Reverse)
			{
				percent = 0f;
			}

			SetValue(percent);
		}
	}

	private void Update()
	{
		if (m_Auto)
		{
			Play();
			m_Auto = false;
		}

		UpdateAnimation();
	}
	
	private void UpdateAnimation()
	{
		if (IsPlay())
		{
			float deltaTime = 0.0f;

			if (IsUnscaledDeltaTime)
			{
				// Unscaled time keeps the tween running while Time.timeScale is 0.
				deltaTime = Time.unscaledDeltaTime;
			}
			else
			{
				deltaTime = Time.deltaTime;
			}

			if(m_DelayTime < m_Delay)
			{
				m_DelayTime += deltaTime;
				return;
			}

			bool finished = false;

			m_Time += deltaTime;

			// With m_AnimationTime 0.5 and m_Time 0.6, percent is 1.2, which is clamped to 1 and
			// ends the leg. With m_AnimationTime 0 any positive time gives infinity, so the leg
			// ends on its first frame.
			float percent = m_Time / m_AnimationTime;
			if (percent >= 1.0f)
			{
				percent = 1.0f;
				finished = true;
			}

			if (m_IsReverse)
			{
				percent = 1.0f - percent;
			}

			SetValue(percent);

			if(finished)
			{
				m_IsPlay = false;

				// A forward leg with m_Reverse set chains into a reversed leg. After that leg,
				// m_Loop restarts forward; otherwise FinishedAction fires. While looping,
				// FinishedAction is never called.
				if (m_Reverse && !m_IsReverse)
				{
					PlayInit(true);
				}
				else if(m_Loop)
				{
					PlayInit(false);
				}
				else if(m_FinishedAction != null)
				{
					m_FinishedAction();
				}
			}
		}
	}

	// Easing 緩急
	private float EaseLinear(float from, float to, float t)
	{
		return Mathf.Lerp(from, to, t);
	}

	private float EaseInExpo(float time, float from, float to, float totalTime)
	{
		return to * Mathf.Pow(2f, 10f * (time / totalTime - 1f)) + from;
	}

	private float EaseOutExpo(float time, float from, float to, float totalTime)
	{
		return to * (-Mathf.Pow(2f, -10f * time / totalTime) + 1f) + from;
	}

	public bool IsPlay()
	{
		return m_IsPlay;
	}

	public bool IsAuto()
	{
		return m_IsAuto;
	}

	public void SetAuto(bool auto)
	{
		m_Auto = auto;
	}

	public void SetLoop(bool loop)
	{
		m_Loop = loop;
	}

	public void SetReverse(bool reverse)
	{
		m_Reverse = reverse;
	}

	public bool IsReverse()
	{
		return m_IsReverse;
	}

	public void SetAnimationTime(float time)
	{
		m_AnimationTime = time;
	}
}
