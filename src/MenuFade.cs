/*
 * Animates a fade amount between 0 and 1 over time and pushes it each frame to an IFade component
 * on the same object. Fade-out runs the amount up to 1 and fade-in down to 0, each starting from
 * the current amount so a partial fade finishes in proportional time, then optionally invokes a
 * callback. IsFade is true while either coroutine runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// フェード処理クラス
/// </summary>
[RequireComponent(typeof(IFade))]
public class MenuFade : MonoBehaviour
{
	#region フィールド
	private IFade m_IFade;

	[SerializeField]
	private bool m_IsFade;
	[SerializeField, Range(0, 1)]
	private float m_FadeRange = 1f;
	readonly protected float m_DefaultFadeTime = 1f;
	#endregion
	#region プロパティ
	/// <summary>フェード色</summary>
	public Color BaseColor
	{
		get
		{
			return m_IFade.BaseColor;
		}
		set
		{
			m_IFade.BaseColor = new Color(value.r, value.g, value.b, m_IFade.BaseColor.a);
		}
	}

	/// <summary>フェード中かどうか</summary>
	public bool IsFade
	{
		get
		{
			return m_IsFade;
		}
	}
	#endregion
	/// <summary>変更した場合,演出に問題が出るため
	/// GameObjectの初回アクティブタイミング</summary>
	private void Awake()
	{
		Init();

		// Applies the serialized amount at startup so the mask matches the inspector value before
		// any fade runs.
		m_IFade.UpdateMaskRange(m_FadeRange);
	}

	/// <summary>フェード関係の初期設定</summary>
	private void Init()
	{
		m_IFade = GetComponent<IFade>();
		m_IsFade = false;
	}

	/// <summary>
	/// Editor callback; re-fetches IFade and reapplies the amount so inspector edits show at once.
	/// </summary>
	private void OnValidate()
	{
		Init();

		if (m_IFade != null) {
			m_IFade.UpdateMaskRange(m_FadeRange);
		}
	}

	/// <summary>フェードカラー決定（カラー信用なし）</summary>
	public void SetFadeColor(Color color)
	{
		BaseColor = color;
	}

	/// <summary>フェードカラー設定（カラー信用あり）</summary>
	public void SetFadeColor(ColorTypes colorTypes)
	{
		// None and Current match no case and leave the color as it is; the mask alpha is kept in
		// every case by BaseColor.
		switch (colorTypes) {
		case ColorTypes.Black:
			BaseColor = new Color(0, 0, 0);
			break;
		case ColorTypes.White:
			BaseColor = new Color(1, 1, 1);
			break;
		}
	}

	/// <summary>
	///フェードアウト
	/// </summary>
	/// <param name="time"> 処理をさせる時間</param>
	/// <param name="action"> 処理後に実行する処理</param>
	public Coroutine FadeOutAction(float time = 1.0f, System.Action action = null)
	{
		return StartCoroutine(FadeoutCoroutine(time, action));
	}

	/// <summary>フェードアウト</summary>
	public Coroutine FadeOut(float time = 1.0f)
	{
		return FadeOutAction(time);
	}

	/// <summary>フェードイン</summary>
	public Coroutine FadeInAction(float time = 1.0f, System.Action action = null)
	{
		return StartCoroutine(FadeinCoroutine(time, action));
	}

	/// <summary>フェードイン</summary>
	public Coroutine FadeIn(float time = 1.0f)
	{
		return FadeInAction(time);
	}

	/// <summary>
	/// コルーチン フェードアウト
	/// </summary>
	/// <param name="time">時間</param>
	/// <param name="action">処理時実行するアクション</param>
	/// <returns></returns>
	private IEnumerator FadeoutCoroutine(float time, System.Action action)
	{
		// Example: time 1 and amount 0.4 give endTime now + 0.6; the first step computes 1 - 0.6/1
		// = 0.4, so the fade resumes from where it stood.
		float endTime = Time.timeSinceLevelLoad + time * (1 - m_FadeRange);
		var endFrame = new WaitForEndOfFrame();
		m_IsFade = true;
		while (Time.timeSinceLevelLoad <= endTime) {
			//完全にアウト出ないときの対処
			m_FadeRange = 1 -(endTime - Time.timeSinceLevelLoad) / time;//1-10／20　のイメージ

			m_IFade.UpdateMaskRange(m_FadeRange);

			yield return endFrame;
		}
		// The loop can stop just short of the end, so the final value is pinned.
		m_FadeRange = 1f;
		m_IFade.UpdateMaskRange(m_FadeRange);
		m_IsFade = false;
		if (action != null)
			action();
	}

	/// <summary>
	/// コルーチン フェードイン
	/// </summary>
	/// <param name="time">時間</param>
	/// <param name="action">処理時実行するアクション</param>
	/// <returns></returns>
	private IEnumerator FadeinCoroutine(float time, System.Action action)
	{

		float endTime = Time.timeSinceLevelLoad + time * m_FadeRange;
		var endFrame = new WaitForEndOfFrame();
		m_IsFade = true;
		while (Time.timeSinceLevelLoad <= endTime) {//ここは微差だとすぐにwhile終了
			// Example: time 2 and amount 1 give endTime now + 2; one second in, the amount is 1/2
			// = 0.5.
			m_FadeRange = (endTime - Time.timeSinceLevelLoad) / time;

			m_IFade.UpdateMaskRange(m_FadeRange);

			yield return endFrame;
		}
		m_FadeRange = 0f;
		m_IFade.UpdateMaskRange(m_FadeRange);
		m_IsFade = false;
		if (action != null)
			action();
	}

	/// <summary>フェードのカラー指定列挙</summary>
	public enum ColorTypes
	{
		None,
		Black,
		White,
		Current
	}

}
