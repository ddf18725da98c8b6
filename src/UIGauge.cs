/*
 * Drives a two-part gauge: a fixed bar showing the starting amount and an add bar placed right
 * after it that grows toward the added amount. Initialize records the add bar's starting position
 * and size, and Set clamps the values to the maximum and lays out both bars. Play then animates
 * the add bar in Update over a time proportional to its share of the maximum. Callbacks report
 * progress, reaching the maximum with any overflow, and the end of the animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGauge : MonoBehaviour
{
	/// <summary>
	/// ゲージの種類
	/// </summary>
	public enum GaugeType : int
	{
		Horizontal,				// 横方向
		Vertical,				// 縦方向
	}

	[SerializeField]
	private RectTransform Background;

	[SerializeField]
	private Image GaugeBarImage;

	[SerializeField]
	private Image GaugeFixedBarImage;

	[SerializeField]
	private GaugeType m_GaugeType;

	[SerializeField]
	private Animator GaugePlusAnime; 

	/// <summary>
	/// ゲージがMaxになった時に呼ばれる
	/// </summary>
	public GaugeMaxDeledate OnGaugeMax;
	public delegate void GaugeMaxDeledate(UIGauge thisGauge, float plusAmari);

	/// <summary>
	/// ゲージが動いている時に呼ばれる
	/// </summary>
	public GaugeUpdateDeledate OnGaugeUpdate;
	public delegate void GaugeUpdateDeledate(UIGauge thisGauge, float currentNum);

	/// <summary>
	/// アニメが終わった時に呼ばれる
	/// </summary>
	public GaugeAnimeEndDeledate OnGaugeAnimeEnd;
	public delegate void GaugeAnimeEndDeledate(UIGauge thisGauge);

	protected float m_GaugeSize;

	protected float m_MaxNum;

	protected float m_FixedBarNum;

	protected float m_AddBarNum;

	protected float m_AmariNum;

	protected bool m_IsGaugeAnime = false;

	protected float m_GaugeAnimeSecond = 0f;

	protected float m_GaugeAnimeTime = 0f;

	protected float m_GaugeAnimeDelay = 0f;

	protected Vector3 m_GaugeFixedBarOriginalLocalPosition;

	protected Vector3 m_GaugeBarOriginalLocalPosition;

	protected Vector2 m_GaugeBarOriginalSizeDelta;

	protected bool m_IsInitialize = false;

	public bool IsPlay
	{
		get
		{
			return m_IsGaugeAnime;
		}
	}

	private void Awake()
	{
		Initialize();
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (m_IsGaugeAnime)
		{
			// Delay
			if (m_GaugeAnimeDelay > 0f)
			{
				// The delay counts down first, and the frame that uses it up still returns, so
				// growth starts on the next frame.
				m_GaugeAnimeDelay -= Time.deltaTime;
				return;
			}

			if (GaugeBarImage != null)
			{
				Vector2 newSizeDelta = GaugeBarImage.rectTransform.sizeDelta;

				float newSize = 0f;
				// Completion draws the bar at its full target size. With no overflow the animation
				// ends, the add bar is cleared to zero if the gauge is now full, and
				// OnGaugeAnimeEnd fires before OnGaugeMax.
				if (m_GaugeAnimeTime >= m_GaugeAnimeSecond)
				{
					m_GaugeAnimeTime = m_GaugeAnimeSecond;
					newSize = (m_GaugeSize * m_AddBarNum / m_MaxNum);
					if (m_AmariNum == 0f)
					{
						m_IsGaugeAnime = false;
						if (m_FixedBarNum + m_AddBarNum >= m_MaxNum)
						{
							newSize = 0f;
						}
						if (m_GaugeType == GaugeType.Horizontal)
						{
							newSizeDelta.x = newSize;
						}
						else
						{
							newSizeDelta.y = newSize;
						}
						GaugeBarImage.rectTransform.sizeDelta = newSizeDelta;
						if (OnGaugeAnimeEnd != null)
						{
							OnGaugeAnimeEnd(this);
						}
					}
					// When there is overflow the animation stays active, so OnGaugeMax runs again
					// every frame until something such as Set or Stop turns it off. The check
					// below then returns before the bar is redrawn.
					if (m_FixedBarNum + m_AddBarNum >= m_MaxNum && OnGaugeMax != null)
					{
						OnGaugeMax(this, m_AmariNum);
					}

					if (!m_IsGaugeAnime)
					{
						return;
					}
				}
				else
				{
					// Grows linearly from 0: with a gauge size of 300, an add amount of 20 and a
					// max of 100, the bar is 30 units at the halfway point.
					newSize = Mathf.Lerp(0f, (m_GaugeSize * m_AddBarNum / m_MaxNum), (m_GaugeAnimeTime / m_GaugeAnimeSecond));
				}

				if (OnGaugeUpdate != null)
				{
					float nowPosition = Mathf.Lerp(0f, m_AddBarNum, (m_GaugeAnimeTime / m_GaugeAnimeSecond));
					OnGaugeUpdate(this, m_FixedBarNum + nowPosition);
				}

				if (m_GaugeType == GaugeType.Horizontal)
				{
					newSizeDelta.x = newSize;
				}
				else
				{
					newSizeDelta.y = newSize;
				}
				GaugeBarImage.rectTransform.sizeDelta = newSizeDelta;
			}

			m_GaugeAnimeTime += Time.deltaTime;
		}
	}


	public void Initialize()
	{
		// Runs once, so the starting values are captured before any Set moves the bar; later Set
		// calls position the add bar relative to them.
		if (m_IsInitialize)
		{
			return;
		}

		if (GaugeBarImage != null)
		{
			m_GaugeBarOriginalLocalPosition = GaugeBarImage.rectTransform.localPosition;
			m_GaugeBarOriginalSizeDelta = GaugeBarImage.rectTransform.sizeDelta;
		}

		if (GaugeFixedBarImage != null)
		{
			m_GaugeFixedBarOriginalLocalPosition = GaugeFixedBarImage.rectTransform.localPosition;
		}

		m_IsInitialize = true;
	}

	/// <summary>
	/// ゲージの初期値およびプラスのゲージの値を設定する
	/// </summary>
	public void Set(float maxNum, float fixedBarNum, float addBarNum)
	{
		Initialize();

		m_MaxNum = maxNum;
		// Clamping example: max 100, fixed 80 and add 50 give fixed 80, add 20 and overflow 30; if
		// the total stays within the max, the overflow is 0.
		m_FixedBarNum = fixedBarNum > maxNum ? maxNum : fixedBarNum;
		m_AddBarNum = addBarNum + fixedBarNum > maxNum ? maxNum - fixedBarNum : addBarNum;
		m_AmariNum = addBarNum + fixedBarNum > maxNum ? (addBarNum + fixedBarNum) - maxNum : 0f;

		float gaugeSize = 0f;
		if (m_GaugeType == GaugeType.Horizontal)
		{
			gaugeSize = m_GaugeBarOriginalSizeDelta.x;
		}
		else
		{
			gaugeSize = m_GaugeBarOriginalSizeDelta.y;
		}
		 
		m_GaugeSize = gaugeSize;

		// The fixed bar's length is its share of the gauge size, rounded up. For a size of 301
		// with 80 of 100, that is 240.8, drawn as 241, and the add bar starts 241 units past its
		// recorded position.
		float newSize = m_MaxNum <= 0f ? 0f : (m_GaugeSize * m_FixedBarNum / m_MaxNum);
		float space = Mathf.Ceil(newSize);
		newSize = Mathf.Ceil(newSize);

		// ゲージ
		if (GaugeFixedBarImage != null)
		{
			Vector2 newSizeDelta = GaugeFixedBarImage.rectTransform.sizeDelta;
			if (m_GaugeType == GaugeType.Horizontal)
			{
				newSizeDelta.x = newSize;
			}
			else
			{
				newSizeDelta.y = newSize;
			}
			GaugeFixedBarImage.rectTransform.sizeDelta = newSizeDelta;
		}

		if (GaugeBarImage != null)
		{
			Vector3 newPos = GaugeBarImage.rectTransform.localPosition;
			if (m_GaugeType == GaugeType.Horizontal)
			{
				newPos.x = m_GaugeBarOriginalLocalPosition.x + space;
			}
			else
			{
				newPos.y = m_GaugeBarOriginalLocalPosition.y + space;
			}

			GaugeBarImage.rectTransform.localPosition = newPos;

			Vector2 newSizeDelta = GaugeBarImage.rectTransform.sizeDelta;
			if (m_GaugeType == GaugeType.Horizontal)
			{
				newSizeDelta.x = 0f;
			}
			else
			{
				newSizeDelta.y = 0f;
			}
			
			GaugeBarImage.rectTransform.sizeDelta = newSizeDelta;
		};

		// Set cancels any running animation and leaves the add bar empty, so Play must follow to
		// grow it.
		m_IsGaugeAnime = false;
	}

	/// <summary>
	/// Gaugeアニメーションの再生
	/// </summary>
	public void Play(float gaugeAnimeSecond, float animeDelay)
	{
		// The duration is scaled by the added share: Play(2, 0) with 20 of 100 runs 0.4 seconds,
		// so the fill speed is the same for any amount.
		m_GaugeAnimeSecond = gaugeAnimeSecond * m_AddBarNum / m_MaxNum;
		m_GaugeAnimeTime = 0f;
		m_GaugeAnimeDelay = animeDelay;

		m_IsGaugeAnime = true;
	}

	/// <summary>
	/// 途中スキップ
	/// </summary>
	public void Skip()
	{
		if (m_IsGaugeAnime)
		{
			// Jumping the time to the end makes the next Update take the completion branch,
			// including its callbacks.
			m_GaugeAnimeDelay = 0f;
			m_GaugeAnimeTime = m_GaugeAnimeSecond;
		}
	}

	/// <summary>
	/// 停止
	/// </summary>
	public void Stop()
	{
		// The bar keeps whatever partial size it had, and OnGaugeAnimeEnd fires even if nothing
		// was playing.
		m_IsGaugeAnime = false;

		if (OnGaugeAnimeEnd != null)
		{
			Debug.Log("OnGaugeAnimeEnd Force!!");
			OnGaugeAnimeEnd(this);
		}
	}

	/// <summary>
	/// ゲージの画像を一括で設定する
	/// </summary>
	public void SetAllGauge(float maxNum, float startNum, float plusNum)
	{
		this.Set(maxNum, startNum, plusNum);

		if (GaugeBarImage != null)
		{
			Vector2 newSizeDelta = GaugeBarImage.rectTransform.sizeDelta;
			// Shows the add bar at its full target size at once, with no animation or callbacks.
			float size = m_MaxNum == 0f ? 0f : (m_GaugeSize * m_AddBarNum / m_MaxNum);
			if (m_GaugeType == GaugeType.Horizontal)
			{
				newSizeDelta.x = size;
			}
			else
			{
				newSizeDelta.y = size;
			}
			GaugeBarImage.rectTransform.sizeDelta = newSizeDelta;
		}
	}
}
