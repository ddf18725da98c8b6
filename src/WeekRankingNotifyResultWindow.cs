/*
 * Weekly ranking result dialog. Open hides the thanks parts, starts the Flow coroutine and fills
 * the display, which spawns a character and writes one or two ranking lines. Flow waits, may play
 * an animation, and waits for the character root to be active. It then starts a jingle, shows the
 * thanks parts, and after three seconds waits for m_IsWaitNext, which the next button or the back
 * button sets, before closing. Close stops any tracked sound and fades BGM back in when it was
 * faded out.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 週間ランキング結果
/// </summary>
public class WeekRankingNotifyResultWindow : MenuDialogBaseEx
{
    public class OpenParameter
    {
        /// <summary>
        /// A value of zero or less means no line is written for that ranking.
        /// </summary>
        public int DeliveryRankingNo = 0;
        public int DestinationRankingNo = 0;
    };

    [SerializeField]
    private GameObject m_ViewCharaRoot;
    [SerializeField]
    private Animator m_YourTeamAnimator;
    [SerializeField]
    private GameObject m_ThanksObject;
    [SerializeField]
    private Button m_NextButton;
    [SerializeField]
    private Text m_RankingText;

    int m_DeliveryRankingNo = 0;
    int m_DestinationRankingNo = 0;

    /// <summary>
    /// Set by OnNextButton or the first back press. Flow polls it as its last gate before closing
    /// the dialog.
    /// </summary>
    bool m_IsWaitNext = false;

    bool m_IsWaitClose = false;
    bool m_IsExpFinish = false;

    bool m_IsFadingBgm = false;

    /// <summary>
    /// Found by child name on the second back press, then reused.
    /// </summary>
    Button m_CloseButtonCache;

    private SoundControl.SoundPlayer m_Sound = null;


    /// <summary>
    /// ダイアログOpen
    /// </summary>
    public override void Open(object arg)
    {
        base.Open(arg);
        // The thanks object and the next button stay hidden until Flow shows them, so the next
        // button can't be pressed early.
        SetActiveThanksParts(false);

        // Flow only sets a timer before its first yield, so SetupDisplay still runs before any of
        // Flow's work takes effect.
        StartCoroutine(Flow());

        SetupDisplay();
    }

    /// <summary>
    /// ダイアログCloseモーション開始前
    /// </summary>
    public override object Close()
    {
        base.Close();

        if (m_Sound != null)
        {
            SoundControl.SoundManager.Stop(m_Sound);
            m_Sound = null;
        }

        // BGM is faded back in only if PlayJingleRoulette faded it out.
        if (m_IsFadingBgm)
        {
            App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.FadeIn(SoundControl.SoundManager.Category.BGM, 0.5f, 0.0f);
        }

        // This dialog returns no close result.
        return null;
    }

    /// <summary>
    /// 個別Open処理
    /// </summary>
    protected override void SetCustomParam(object arg)
    {
        base.SetCustomParam(arg);

        OpenParameter tmpParam = arg as OpenParameter;
        // A missing or wrong-typed argument keeps both numbers at 0, so SetupDisplay writes no
        // ranking text.
        if (tmpParam == null)
        {
            return;
        }
        m_DeliveryRankingNo = tmpParam.DeliveryRankingNo;
        m_DestinationRankingNo = tmpParam.DestinationRankingNo;

        DebugCommon.Log("EkidenNotifyTeamWindow.SetCustomParam Error!!");
    }

    /// <summary>
    /// 戻るボタン
    /// </summary>
    public override void OnAndroidBackButton()
    {
        base.OnAndroidBackButton();

        // The first back press only releases Flow's last wait. A later press looks for a child
        // Button named CloseButton and calls OnCloseButton if that button is interactable.
        if (m_IsWaitNext == false)
        {
            m_IsWaitNext = true;
        }
        else
        {
            if (m_CloseButtonCache == null)
            {
                // GetComponentsInChildren also searches this object and skips inactive children.
                // The break exits only the switch, so if several buttons match, the last one named
                // CloseButton is kept.
                Button[] components = GetComponentsInChildren<Button>();
                if (components != null && components.Length > 0)
                {
                    //  グループボタンでループして探す
                    for (int i = 0, num = components.Length; i < num; i++)
                    {
                        switch (components[i].name)
                        {
                            case "CloseButton":
                                m_CloseButtonCache = components[i];
                                break;
                        }
                    }
                }
            }
            if (m_CloseButtonCache != null && m_CloseButtonCache.interactable == true)
            {
                OnCloseButton();
            }
        }

    }

    // ================================================================= //
    // private methods
    // ================================================================= //
    private void SetupDisplay()
    {
        // キャラクター部分表示
        if (m_ViewCharaRoot != null)
        {
            string traidName = "Joy";
            Vector3 size = new Vector3(0.8f, 0.8f, 1.0f);
            // The character spawn and the roulette jingle start only when the root is set. Flow
            // later waits for this root to be active in the hierarchy.
            StartCoroutine(CreateInstance(300002, m_ViewCharaRoot, size, traidName));
            StartCoroutine(PlayJingleRoulette());
        }

        if (m_RankingText != null)
        {
            bool isFirst = false;
            // Destination comes first. When both numbers are positive, the delivery line is
            // appended after a newline: destination 3 and delivery 12 give two lines, destination
            // 0 and delivery 12 give only the delivery line, and both at 0 leave the text
            // unchanged.
            if (m_DestinationRankingNo > 0)
            {
                m_RankingText.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3610003), m_DestinationRankingNo);

                isFirst = true;
            }
            if (m_DeliveryRankingNo > 0)
            {
                if (isFirst)
                {
                    m_RankingText.text += "\n" + string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3610002), m_DeliveryRankingNo);
                }
                else
                {
                    m_RankingText.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3610002), m_DeliveryRankingNo);
                }

            }

        }
    }


    /// <summary>
    /// Waits for CharacterUtility to finish spawning under parent. It then makes sure parent has an
    /// AnimationLoader that points at the first Animator found under it and uses the same trigger
    /// name.
    /// </summary>
    private IEnumerator CreateInstance(int characterId, GameObject parent, Vector3 size, string triggerName)
    {
        // インスタンス生成
        yield return CharacterUtility.CreateInstance(characterId, parent, size, triggerName);


        // アニメーションを切り替えるため、ローダーを添付(添付しない場合、switchTriggerメソッドでキャラクターの生成を待つ必要あり)
        var loader = parent.GetComponent<AnimationLoader>();
        if (loader == null)
        {
            loader = parent.AddComponent<AnimationLoader>();
        }
        if (loader != null)
        {
            loader.Animator = loader.GetComponentInChildren<Animator>();
            loader.triggerName = triggerName;
        }
    }
    /// <summary>
    /// Shows or hides the thanks object and the next button together; either one may be unset.
    /// </summary>
    private void SetActiveThanksParts(bool isActive)
    {
        if (m_ThanksObject != null)
        {
            m_ThanksObject.SetActive(isActive);
        }
        if (m_NextButton != null)
        {
            m_NextButton.gameObject.SetActive(isActive);
        }
    }
    /// <summary>
    /// Starts a BGM fade-out and sets m_IsFadingBgm so that Close fades BGM back in, then stops any
    /// tracked sound.
    /// </summary>
    private IEnumerator PlayJingleRoulette()
    {
        m_IsFadingBgm = true;

        App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.BgmFadeOut(0.2f, false);
        float waitTime = 0.0f;
        while (waitTime > 0.0f)
        {
            waitTime -= Time.deltaTime;
            yield return null;
        }

        if (m_Sound != null)
        {
            SoundControl.SoundManager.Stop(m_Sound);
            m_Sound = null;
        }

    }
    /// <summary>
    /// Stops any tracked sound, counts down 0.3 seconds of frame time, then plays the JNG_05 jingle
    /// without keeping the returned player.
    /// </summary>
    private IEnumerator PlayJingleCharacter()
    {
        if (m_Sound != null)
        {
            SoundControl.SoundManager.Stop(m_Sound);
            m_Sound = null;
        }
        float waitTime = 0.3f;
        while (waitTime > 0.0f)
        {
            waitTime -= Time.deltaTime;
            yield return null;
        }

        App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.JinglePlay("JNG_05");


    }
    /// <summary>
    /// 演出ルーチン
    /// </summary>
    private IEnumerator Flow()
    {
        float waitTime=0.4f;
        // Frame-time countdown of 0.4 seconds; at 60 frames per second it lasts about 24 frames.
        while(waitTime>0.0f)
        {
            waitTime-=Time.deltaTime;
            yield return null;
        }
        if (m_DialogAnimator != null)
        {
            yield return StartCoroutine(MenuUtility.PlayAnimation(m_YourTeamAnimator, Animator.StringToHash("EF_achievement_loop")));
        }

        // Flow blocks here until the character root is active in the hierarchy.
        while (!m_ViewCharaRoot.activeInHierarchy)
        {
            yield return null;
        }

        StartCoroutine(PlayJingleCharacter());
        SetActiveThanksParts(true);

        // The thanks parts stay visible for at least three seconds. A back press made earlier is
        // already recorded and ends the next wait at once.
        yield return new WaitForSeconds(3.0f);

        //フェードあけ等を考慮して他では処理しない
        while (m_IsWaitNext == false)
        {
            yield return null;
        }

        // Flow is the only path in this class that calls CloseDialog.
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }

    // ================================================================= //
    // callbacks
    // ================================================================= //

    /// <summary>次へボタン押下</summary>
    public void OnNextButton()
    {
        m_IsWaitNext = true;
    }


    /// <summary>スキップボタン押下</summary>
    public void OnSkipCountupButton()
    {
    }


    /// <summary>ダイアログCloseボタン押下</summary>
    public void OnCloseButton()
    {
        // This uses the same touch check as the other handlers. The press then only sets
        // m_IsWaitClose, and only when m_IsExpFinish is true.
        if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
        {
            // 無効中は弾ける
            if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch == true)
            {
                return;
            }

            App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
        }

        if (m_IsExpFinish == true)
        {
            m_IsWaitClose = true;
        }
    }
}
