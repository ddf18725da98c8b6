/*
 * Fades a background Image in or out over 0.3 s. Awake stores the Image's colour and sets it
 * transparent. Show and Hide reset the timer and pick a direction, and Update scales alpha until
 * the time is up, then restores the full colour and returns to Wait.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// リングメニュー用の背景.
/// </summary>
public class UIRingMenuBackground : MonoBehaviour
{
	/// <summary>
	/// 状態.
	/// </summary>
	protected enum State
	{
		Wait,
		Show,
		Hide,
	}; // State

	/// <summary>
	/// The default value is Wait, so no fade runs until Show or Hide is called.
	/// </summary>
	protected State m_State;

	protected bool m_IsInitialize;

	protected Color m_BackgroundInitColor;

	protected float m_BackgroundFadeAnimeTimer;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		//	初期化を行う
		if ( !m_IsInitialize )
		{
			//	初期Colorの格納
			m_BackgroundInitColor = GetComponent<Image>().color;

			//	初期表示用Colorを作成し変更を行う
			GetComponent<Image>().color = new Color( m_BackgroundInitColor.r, m_BackgroundInitColor.g, m_BackgroundInitColor.b, 0.0f );

			m_IsInitialize = true;
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		if( m_State != State.Wait )
		{
			float FadeTimeMax = 0.3f;
			m_BackgroundFadeAnimeTimer += Time.deltaTime;
			if ( m_BackgroundFadeAnimeTimer < FadeTimeMax )
			{
				//	初期表示情報を格納
				Color col = new Color( m_BackgroundInitColor.r, m_BackgroundInitColor.g, m_BackgroundInitColor.b, m_BackgroundInitColor.a );

				//	フェードアニメ
				if ( m_BackgroundFadeAnimeTimer < FadeTimeMax )
				{
					// Halfway through, at 0.15 s, alpha is half the stored alpha; Hide takes its
					// complement, so alpha falls toward zero.
					float FadeTime = ( m_BackgroundFadeAnimeTimer / FadeTimeMax );
					col.a = m_BackgroundInitColor.a * FadeTime;

					//	非表示する場合は変化方向を逆にする
					if ( m_State == State.Hide )
					{
						col.a = m_BackgroundInitColor.a - col.a;
					}

					//	行う処理は表示も非表示も同じ
					GetComponent<Image>().color = col;
				}
			}
			//	終了後の処理を実施
			else
			{
				//	非表示の場合は非アクティブにする
				if ( m_State == State.Hide )
				{
					// The stored colour is restored after deactivation, so the next Show resets
					// alpha to zero itself.
					this.gameObject.SetActive( false );
				}

				//	色をもとに戻しておく
				GetComponent<Image>().color = m_BackgroundInitColor;

				//	次の状態へ
				m_State = State.Wait;
			}
		}
	}

	/// <summary>
	/// 表示.
	/// </summary>
	public void Show()
	{
		// Reactivates the object first, since Hide may have deactivated it.
		this.gameObject.SetActive( true );

		m_State = State.Show;

		//	初期表示用Colorを作成し変更を行う
		GetComponent<Image>().color = new Color( m_BackgroundInitColor.r, m_BackgroundInitColor.g, m_BackgroundInitColor.b, 0.0f );

		//	時間のリセット
		m_BackgroundFadeAnimeTimer = 0;
	}

	/// <summary>
	/// 非表示.
	/// </summary>
	public void Hide()
	{
		// Alpha keeps its current value until the next Update.
		m_State = State.Hide;

		//	時間のリセット
		m_BackgroundFadeAnimeTimer = 0;
	}
}
