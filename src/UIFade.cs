/*
 * Fades the screen by driving an IFade mask range between 0 and 1. Awake and OnValidate fetch the
 * IFade on the same object and push the stored range to it. The FadeOut and FadeIn methods start
 * coroutines that move the range to 1 or to 0 over a given time, set IsFade while running, and
 * then invoke an optional callback. SetFadeColor changes only the mask's RGB and keeps its alpha.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Fade.
/// </summary>
[RequireComponent(typeof(IFade))]
public class UIFade : MonoBehaviour
{
    /// <summary>
    /// Init fetches this from the same GameObject.
    /// </summary>
    private IFade m_IFade;

    [SerializeField]
    private bool m_IsFade;

    /// <summary>
    /// FadeOut ends with this at 1, and FadeIn ends with it at 0.
    /// </summary>
    [Range(0f, 1f)]
    [SerializeField]
    private float m_FadeRange = 1f;

    protected readonly float m_DefaultFadeTime = 0.5f;

    public enum ColorTypes
    {
        None,
        Black,
        TipsBackGround,
        White,
        MapChange,
        EnterGame,          //ゲームに入る時のフェード
        Current,
    }

    public float FadeRange
    {
        get { return m_FadeRange; }
        set { m_FadeRange = value; }
    }

    public Color BaseColor
    {
        get { return m_IFade.BaseColor; }
        set
        {
            // Keeps the current alpha, which UIFadeRawImage uses to hold the fade range, so a
            // color change does not alter the fade.
            m_IFade.BaseColor = new Color(value.r, value.g, value.b, m_IFade.BaseColor.a);
        }
    }

    public bool IsFade
    {
        get { return m_IsFade; }
    }

    private void Awake()
    {
        Init();
        // Pushes the serialized range so the mask matches it before any fade runs.
        m_IFade.UpdateMaskRange(m_FadeRange);
    }

    private void Init()
    {
        m_IFade = GetComponent<IFade>();
        // Also clears IsFade, so each OnValidate resets it.
        m_IsFade = false;
    }

    /// <summary>
    /// Re-fetches IFade on inspector changes and checks for null, because GetComponent can return
    /// null here.
    /// </summary>
    void OnValidate()
    {
        Init();

        if (m_IFade != null)
        {
            m_IFade.UpdateMaskRange(m_FadeRange);
        }
    }

    public void SetFadeColor(Color color)
    {
        BaseColor = color;
    }

    public void SetFadeColor(UIFade.ColorTypes colorTypes)
    {
        // None and Current have no case and leave the color unchanged.
        switch (colorTypes)
        {
            case UIFade.ColorTypes.Black:
                BaseColor = new Color(0f, 0f, 0f);
                break;
            // EnterGame and TipsBackGround share one color.
            case UIFade.ColorTypes.EnterGame:
            case ColorTypes.TipsBackGround:
                BaseColor = new Color(0.41f, 0.93f, 0.97f);
                break;
            case UIFade.ColorTypes.White:
                BaseColor = Color.white;
                break;
            case UIFade.ColorTypes.MapChange:
                Color color = new Color();
                // If the HTML color string fails to parse, the color stays unchanged.
                if (ColorUtility.TryParseHtmlString("#1462DBFF", out color))
                {
                    BaseColor = color;
                }
                break;
        }
    }

    /// <summary>
    /// Returns the Coroutine, so callers can yield on it until both the fade and the callback have
    /// finished.
    /// </summary>
    public Coroutine FadeOutAction(float time = 0.5f, Action action = null)
    {
        return StartCoroutine(FadeoutCoroutine(time, action));
    }

    public Coroutine FadeOut(float time = 0.5f)
    {
        return FadeOutAction(time);
    }

    public Coroutine FadeInAction(float time = 0.5f, Action action = null)
    {
        return StartCoroutine(FadeinCoroutine(time, action));
    }

    public Coroutine FadeIn(float time = 0.5f)
    {
        return FadeInAction(time, null);
    }

    private IEnumerator FadeoutCoroutine(float time, Action action)
    {

        // Progress is measured against Time.timeSinceLevelLoad. With time 0.5 and 0.2 s left, the
        // range is 1 - 0.2/0.5 = 0.6.
        var endTime = Time.timeSinceLevelLoad + time;
        var endFrame = new WaitForEndOfFrame();

        m_IsFade = true;
        while (Time.timeSinceLevelLoad <= endTime)
        {
            m_FadeRange = 1f - ((endTime - Time.timeSinceLevelLoad) / time);
            m_IFade.UpdateMaskRange(m_FadeRange);
            // Each step waits for the end of the frame before the next range is computed.
            yield return endFrame;
        }

        // The last in-loop value can fall short of 1, so the end value is set exactly before the
        // callback runs.
        m_FadeRange = 1f;
        m_IFade.UpdateMaskRange(m_FadeRange);
        m_IsFade = false;
        // The callback runs after IsFade has been cleared.
        if (action != null) action();
    }

    private IEnumerator FadeinCoroutine(float time, Action action)
    {
        var endTime = Time.timeSinceLevelLoad + time;
        var endFrame = new WaitForEndOfFrame();

        m_IsFade = true;
        while (Time.timeSinceLevelLoad <= endTime)
        {
            // Mirrors the fade-out. With time 0.5 and 0.2 s left, the range is 0.2/0.5 = 0.4,
            // falling toward 0.
            m_FadeRange = (endTime - Time.timeSinceLevelLoad) / time;
            m_IFade.UpdateMaskRange(m_FadeRange);
            yield return endFrame;
        }

        // Set to exactly 0, which also makes UIFadeRawImage disable its image.
        m_FadeRange = 0f;
        m_IFade.UpdateMaskRange(m_FadeRange);
        m_IsFade = false;
        if (action != null) action();
    }
}
