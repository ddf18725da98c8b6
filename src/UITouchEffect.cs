/*
 * Controls how long a particle effect object lives. It destroys itself either after m_LifeTime
 * seconds of scaled time or, after SetLoopEndKillMySelf, once none of its child particle systems
 * is still playing.
 */
using UnityEngine;

public class UITouchEffect : MonoBehaviour
{
	[SerializeField] public float m_LifeTime;
	protected float m_Timer;
	protected bool m_IsLoopEndKill;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		//エフェクト再生中に、TimeScaleを0に設定した場合にパーティクルが止まる問題の対応(timeScaleが0の場合は手動で進める)
		if (Time.timeScale < 0.01f)
		{
			ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>(true);
			foreach (ParticleSystem ps in pss)
			{
				ps.Simulate(Time.unscaledDeltaTime, true, false);
			}
		}

		// A lifetime of zero or less disables timed removal. Because deltaTime is scaled, the
		// timer stands still while timeScale is 0.
		if (m_LifeTime > 0.0f)
		{
			m_Timer += Time.deltaTime;
			
			if (m_Timer >= m_LifeTime)
			{
				DestroyObject(gameObject);
			}
		}

		if (m_IsLoopEndKill)
		{
			bool aliveFlag = false;
			ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>(true);
			foreach (ParticleSystem ps in pss)
			{
				if (ps.isPlaying)
				{
					aliveFlag = true;
				}
			}

			if (aliveFlag == false)
			{
				Destroy (gameObject);
			}
		}
	}
		
	public void Set(float lifeTime = 0.0f)
	{
		m_Timer = 0.0f;
		m_LifeTime = lifeTime;
		
		// Includes inactive children, so every particle system under the object is restarted.
		ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem ps in pss)
		{
			ps.Play();
		}
	}

	public void SetLoopEndKillMySelf()
	{
		m_IsLoopEndKill = true;
		
		ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem ps in pss)
		{
			ps.loop = false;
		}
	}
}
