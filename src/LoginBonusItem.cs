/*
 * Displays one day of a login bonus sheet and plays its animations. Setup fills the day number,
 * reward icon and count. It shows the stamp only for completed days, hides the end animator and
 * particles, and applies the sheet's colors. The window then runs one coroutine: the stamp, the
 * sheet-end animation or the next-bonus particles. The Skip methods cut the stamp or the particle
 * effect short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 「ログインボーナス」の「アイテム」表示
/// </summary>
public class LoginBonusItem : MonoBehaviour
{
    [SerializeField]
    private MultiImageSelector m_ImageSelecter;
    [SerializeField]
    private Animator m_StampAnimator;
    [SerializeField]
    private Animator m_EndAnimator;
    [SerializeField]
    private ParticleSystem m_NextBonusParticle;
    [SerializeField]
    private Text m_ItemNumText;
    [SerializeField]
    private Image m_ItemNumFrameImage;
    [SerializeField]
    private Text m_ItemCountText;
    [SerializeField]
    private Image m_ItemCountFrameImage;
    [SerializeField]
    private Image m_ItemFrontImage;
    [SerializeField]
    private Image m_ItemShadowImage;

    /// <summary>
    /// Set by SkipNextBonusAnimation and cleared only in Setup. While true, PlayNextBonusAnimation
    /// ends its waits at once.
    /// </summary>
    private bool m_NextEffectSkip;

    public void Setup(NWLoginBonusCheck.LoginBonusContents contentsData, MasterData.MasterLoginBonusColorData colorData, int itemNum, bool completed)
    {
        // Clearing the flag lets a reused slot play the next-bonus effect in full again.
        m_NextEffectSkip = false;

        // Null contents hide the slot; the window passes null for slots past the sheet's last day.
        if (contentsData == null)
        {
            this.gameObject.SetActive(false);
            return;
        }

        if (m_ItemNumText != null)
        {
            string strText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1600002, true);
            // itemNum is the zero-based slot index, so slot 0 shows day 1.
            m_ItemNumText.text = string.Format(strText, itemNum + 1);
        }

        // The stamp returns to idle and is visible only for completed days. PlayStampAnimation
        // reveals today's stamp.
        if (m_StampAnimator != null)
        {
            m_StampAnimator.Play(MenuDefs.HashIdle);
            m_StampAnimator.gameObject.SetActive(completed);
        }

        if (m_EndAnimator != null)
        {
            m_EndAnimator.gameObject.SetActive(false);
        }

        if (m_NextBonusParticle != null)
        {
            m_NextBonusParticle.gameObject.SetActive(false);
        }

        if (m_ImageSelecter != null)
        {
            string textureName = MenuUtility.GetRewardItemImageName(contentsData.category, contentsData.item_id);
            MultiImageSelector.DataType type = (contentsData.category == (int)MenuDefs.RewardCategory.FEATE) ? MultiImageSelector.DataType.SPRITE : MultiImageSelector.DataType.TEXTURE;
            m_ImageSelecter.Apply(type, textureName);
        }

        if (m_ItemCountText != null)
        {
            m_ItemCountText.text = contentsData.count.ToString();
        }

        ColorSetting(colorData);
    }

    /// <summary>
    /// スタンプ押下アニメーション
    /// </summary>
    /// <returns>The stamp animation.</returns>
    public IEnumerator PlayStampAnimation()
    {
        if (m_StampAnimator == null)
        {
            yield break;
        }

        // The animator is reset to idle and one frame passes before the stamp is shown and Stamp
        // plays. The coroutine ends when MenuUtility.PlayAnimation does.
        m_StampAnimator.Play(MenuDefs.HashIdle);
        yield return null;

        m_StampAnimator.gameObject.SetActive(true);

        int animationHash = Animator.StringToHash("Stamp");

        yield return StartCoroutine(MenuUtility.PlayAnimation(m_StampAnimator, animationHash));
    }

    /// <summary>
    /// スキップ処理
    /// </summary>
    public void SkipStampAnimation()
    {
        int animationHash = Animator.StringToHash("Stamp");
        // Jumps the Stamp state to its end through MenuUtility.SkipAnimationToEnd rather than
        // waiting for it.
        StartCoroutine(MenuUtility.SkipAnimationToEnd(m_StampAnimator, animationHash));
    }

    public IEnumerator PlayLoginBonusEndAnimation()
    {
        if (m_EndAnimator == null)
        {
            yield break;
        }

        // Setup leaves the end animator hidden, so it is shown before Stamp_end_in plays.
        m_EndAnimator.gameObject.SetActive(true);

        int animationHash = Animator.StringToHash("Stamp_end_in");

        yield return StartCoroutine(MenuUtility.PlayAnimation(m_EndAnimator, animationHash));
    }

    /// <summary>
    /// ログインボーナス発生演出
    /// </summary>
    /// <returns>The bonus animation.</returns>
    public IEnumerator PlayNextBonusAnimation()
    {
        if (m_NextBonusParticle == null)
        {
            yield break;
        }

        m_NextBonusParticle.gameObject.SetActive(true);
        m_NextBonusParticle.Play();
        yield return null;

        // About two seconds of emission, then Stop halts emission and one more second lets
        // existing particles run out. Both waits use scaled Time.deltaTime and end early on the
        // skip flag. At 60 frames per second they last about 120 and 60 frames.
        float timer = 2.0f;
        while (timer > 0.0f)
        {
            if (m_NextEffectSkip)
            {
                break;
            }

            timer -= Time.deltaTime;
            yield return null;
        }

        m_NextBonusParticle.Stop();
        timer = 1.0f;
        while (timer > 0.0f)
        {
            if (m_NextEffectSkip)
            {
                break;
            }

            timer -= Time.deltaTime;
            yield return null;
        }
    }

    public void SkipNextBonusAnimation()
    {
        m_NextEffectSkip = true;
    }

    /// <summary>
    /// 装飾色設定
    /// </summary>
    /// <param name="data"></param>
    private void ColorSetting(MasterData.MasterLoginBonusColorData data)
    {
        // Null color data leaves every graphic's current color.
        if (data == null)
        {
            return;
        }

        Color tempColor;
        bool isExist = false;

        // Each graphic takes its color only if its hex string parses; otherwise it keeps its
        // current color.
        if (m_ItemFrontImage != null)
        {
            isExist = ColorUtility.TryParseHtmlString(data.RewardFrameOverColor16, out tempColor);
            m_ItemFrontImage.color = isExist ? tempColor : m_ItemFrontImage.color;
        }

        if (m_ItemShadowImage != null)
        {
            isExist = ColorUtility.TryParseHtmlString(data.RewardFrameUnderColor16, out tempColor);
            m_ItemShadowImage.color = isExist ? tempColor : m_ItemShadowImage.color;
        }

        if (m_ItemNumFrameImage != null)
        {
            isExist = ColorUtility.TryParseHtmlString(data.RewardDayFrameColor16, out tempColor);
            m_ItemNumFrameImage.color = isExist ? tempColor : m_ItemNumFrameImage.color;
        }

        if (m_ItemNumText != null)
        {
            isExist = ColorUtility.TryParseHtmlString(data.RewardDayTextColor16, out tempColor);
            m_ItemNumText.color = isExist ? tempColor : m_ItemNumText.color;
        }

        if (m_ItemCountFrameImage != null)
        {
            isExist = ColorUtility.TryParseHtmlString(data.RewardValueFrameColor16, out tempColor);
            m_ItemCountFrameImage.color = isExist ? tempColor : m_ItemCountFrameImage.color;
        }

        if (m_ItemCountText != null)
        {
            isExist = ColorUtility.TryParseHtmlString(data.RewardValueTextColor16, out tempColor);
            m_ItemCountText.color = isExist ? tempColor : m_ItemCountText.color;
        }
    }
}
