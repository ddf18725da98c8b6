/*
 * Animates a UI object into or out of view by sliding it in from an offset position, growing its
 * scale from a thin sliver, or fading the alpha of every Image, RawImage and Text beneath it, all
 * timed with unscaled time so a changed Time.timeScale does not slow it. Play only records a
 * request; the next Update, or the immediate Update that Play forces by default, passes it to
 * PlayStart. PlayStart captures the original transform and alphas once, computes the start values
 * and sets the flags that Update then interpolates along a cubic curve. Closing runs the same
 * curve backwards, and Close_Open starts an Open when the close finishes. Static helpers apply
 * Play, Skip and playing checks to whole hierarchies and drive Animator open and close states.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メニュー出現システム
/// </summary>
public class MenuTransition : MonoBehaviour
{
    /// <summary>
    /// State names that IsMenuTransitionAnimationPlay passes to IsName on layer 0; they are
    /// compared as state names, not as Animator tags.
    /// </summary>
    protected const string m_AnimationOpenStateTag = "Open"; //開くアニメーションのStateタグ
    protected const string m_AnimationCloseStateTag = "Close"; //閉じるアニメーションのStateタグ
    /// <summary>
    /// Base duration in seconds for every effect; PlayStart divides it by the speed multiplier, so
    /// a speedMag of 2 gives 0.175 seconds.
    /// </summary>
    public const float m_DefaultAnimeTime = 0.35f; //アニメーションする時間デフォルト
    /// <summary>
    /// Fractions of the travel distance that PlayStart computes for the FrameIn types: horizontal
    /// slides use 0.4 of it and vertical ones 0.2.
    /// </summary>
    protected float m_MoveAnimeScaleX = 0.4f;//位置のアニメーションのX方向スケール
    protected float m_MoveAnimeScaleY = 0.2f;//位置のアニメーションのY方向スケール
    [SerializeField]
    public AnimeType m_AnimeType; //メニューの出るアニメ

    /// <summary>
    /// Added to the delay argument of each play, so the wait before motion begins is Delay plus
    /// delay, counted in unscaled seconds.
    /// </summary>
    [SerializeField]
    public float Delay; //ディレイ時間
    /// <summary>
    /// When false, PlayStart returns without starting an Open request, but Close_Open still runs
    /// because it bypasses this check.
    /// </summary>
    [SerializeField]
    public bool IsOpenAnimePlay = true; //開くアニメーション実行するかどうか
    /// <summary>
    /// When false, a plain Close request is dropped in PlayStart, while a Close_Open still closes
    /// and reopens.
    /// </summary>
    [SerializeField]
    public bool IsCloseAnimePlay = true; //閉じるアニメーション実行するかどうか
    protected bool m_IsPlay; //アニメーションしているかどうか

    //アニメーション対象オブジェクトのクラス(Imageなどのカラー変化させるもの)
    protected class AnimeTarget
    {
        public enum ObjectType //アニメーション対象オブジェクトタイプ
        {
            Image = 0,
            Text = 1,
            RawImage = 2,
        }

        public ObjectType m_ObjectType; //アニメーション対象オブジェクトタイプ
        /// <summary>
        /// Alpha read from the component's color the first time PlayStart runs; an open fades to it
        /// and ResetParameter restores it.
        /// </summary>
        public float m_OriginalAlpha; //元のアルファ値
        /// <summary>
        /// Set to 0.05 for every target in PlayStart, so an open fade starts almost, but not fully,
        /// transparent.
        /// </summary>
        public float m_StartAlpha; //開始時のアルファ値
        public GameObject m_GameObject; //対象のゲームオブジェクト
    }

    /// <summary>
    /// Set by the first PlayStart and gates the one-time capture of the original position, scale
    /// and color targets, so those reflect the object as it was at that first play.
    /// </summary>
    protected bool m_IsInitalize; //初期化したかどうか
    /// <summary>
    /// Stays false until the first PlayStart that passes the Open and Close enable checks; every
    /// later start first calls ResetParameter.
    /// </summary>
    protected bool m_IsFirstPlay; //一度プレイしたかどうか
    protected AnimePlayType m_AnimePlayType; //アニメーションの再生タイプ
    protected bool m_IsLocalPositionAnime; //LocalPositionアニメーションしているかどうか
    protected Vector3 m_OriginalLocalPosition; //元のLocalPosition
    protected Vector3 m_StartLocalPosition; //アニメ開始時のLocalPosition
    protected bool m_IsLocalScaleAnime; //LocalScaleアニメーションしているかどうか
    protected Vector3 m_OriginalLocalScale; //元のLocalScale
    protected Vector3 m_StartLocalScale; //開始時のLocalScale
    protected bool m_IsColorAnime; //カラーのアニメーションしているかどうか
    /// <summary>
    /// Elapsed time in seconds, which Update clamps to the range 0 to m_AnimeEndTime; it rises
    /// while opening and falls while closing.
    /// </summary>
    protected float m_AnimeTime; //アニメーションの経過時間(常に０〜１を出力)
    /// <summary>
    /// Duration in seconds after the speed multiplier is applied; Update divides by its cube, so
    /// the rate reaches exactly 1 at the end of an open.
    /// </summary>
    protected float m_AnimeEndTime; //アニメーションの終了する時間(秒)
    protected List<AnimeTarget> m_ColorAnimeTargetList = new List<AnimeTarget>(); //カラー変化アニメーションするオブジェクトリスト
    /// <summary>
    /// Limits the child component scan to a single pass, so Image, RawImage or Text components
    /// added to the hierarchy later are not picked up by later plays.
    /// </summary>
    protected bool m_IsColorAnimeTargetListInitialize; //カラー変化アニメーションするオブジェクトリストの初期化を行ったかどうか
    protected float m_DelayTime; //ディレイ時間の残り
    /// <summary>
    /// Holds the type that SetAnimeTypeAndPlay temporarily replaced. Update restores it when a
    /// playback ends, and PlayStart restores it when a running playback is overridden, unless it is
    /// None.
    /// </summary>
    protected AnimeType m_SaveAnimeType; //元のアニメタイプを保存しておく用
    protected bool m_IsEnd = false; //終了したかどうか
    /// <summary>
    /// Set by a Close_Open start so that Update starts an Open once the close time reaches zero.
    /// </summary>
    protected bool m_IsAutoOpen = false; //閉じた後に連動して開くアニメを再生するかどうか
    /// <summary>
    /// Play only stores its arguments in these fields; Update consumes them first and calls
    /// PlayStart, so a second Play before that replaces the earlier request.
    /// </summary>
    protected bool m_IsPlayRequest = false; //再生したかどうか
    protected AnimePlayType m_IsPlayRequestAnimePlayType; //再生リクエスト時のAnimePlayType
    protected float m_IsPlayRequestdelay; //再生リクエスト時のdelay
    protected float m_IsPlayRequestspeedMag = 1f; //再生リクエスト時のスピード倍率

    //アニメーションの再生タイプ
    public enum AnimePlayType
    {
        Open, //開く
        Close, //閉じる
        Close_Open, //閉じて開く
    }

    //アニメーションのタイプ
    public enum AnimeType
    {
        None, //アニメーション無し
        FrameInLeft,//左から枠が出てくる
        FrameInRight, //右から枠が出てくる
        FrameInTop, //上から枠が出てくる
        FrameInBottom,//下から枠が出てくる
        ScaleInWidth, //横の幅が出てくる
        ScaleInHeight,//縦の幅が出てくる
        ScaleIn,//全方向出てくる
        Alpha,//フワッとを出てくる
        Kind,
    }

    /// <summary>
    /// When true, PlayStart uses Alpha instead of m_AnimeType and also shrinks from 1.2 times the
    /// original scale; Update clears it when the playback ends.
    /// </summary>
    public bool IsSelected { get; set; } //アニメタイプ強制上書きしアルファ100％にするかどうか

    public bool IsPlay
    {
        get
        {
            return m_IsPlay;
        }
        protected set
        {
            m_IsPlay = value;
        }
    }

    //初期化
    void Awake()
    {
        IsSelected = false;
    }

    //アニメーションのUpdate
    void Update()
    {
        // A pending request is started before anything else, so the frame it starts on also
        // advances the animation.
        if (m_IsPlayRequest)
        {
            PlayStart(m_IsPlayRequestAnimePlayType, m_IsPlayRequestdelay, m_IsPlayRequestspeedMag);
            m_IsPlayRequest = false;
        }

        // Nothing moves unless a playback is running; a None type is still animated while
        // IsSelected is set.
        if (IsPlay == false || (m_AnimeType == AnimeType.None && IsSelected == false))
            return;

        //タイムスケールの影響を受けないようにします。
        float deltaTime = Time.unscaledDeltaTime;

        //ディレイがまだ残っているなら処理して終わり
        if (m_DelayTime > 0f)
        {
            // The delay consumes whole frames: the frame on which it crosses zero does not advance
            // the animation.
            m_DelayTime -= deltaTime;
            return;
        }

        //終わっているかどうか
        bool isEnd = false;

        //経過時間を加減算
        if (m_AnimePlayType == AnimePlayType.Close)
        {
            // Closing runs time backwards from m_AnimeEndTime to 0, so the same curve below moves
            // from the original values toward the start values.
            m_AnimeTime -= deltaTime;

            //最小時間以下になったら再生終了
            if (m_AnimeTime < 0f)
            {
                m_AnimeTime = 0f;
                isEnd = true;
            }
        }
        else
        {
            m_AnimeTime += deltaTime;

            //最大時間以上になったら再生終了
            if (m_AnimeTime > m_AnimeEndTime)
            {
                m_AnimeTime = m_AnimeEndTime;
                isEnd = true;
            }
        }

        //アウトラインのマイナス軸が伸びるヌルヌルするので3乗にしました
        float rate = (m_AnimeTime * m_AnimeTime * m_AnimeTime) / (m_AnimeEndTime * m_AnimeEndTime * m_AnimeEndTime);

        //LocalPositionアニメーション
        if (m_IsLocalPositionAnime)
        {
            // rate is (time / end) cubed, so halfway through a 0.35 second play (0.175 s) it is
            // 0.125 and the object has covered only an eighth of the way from the start position
            // to the original; most of the travel happens late in the play.
            transform.localPosition = m_StartLocalPosition + (m_OriginalLocalPosition - m_StartLocalPosition) * rate;
        }

        //LocalScaleアニメーション
        if (m_IsLocalScaleAnime)
        {
            // Scale uses the same rate; with ScaleIn, a start x of 0.05 and an original of 1 give
            // 0.05 + 0.95 * 0.125 ≈ 0.17 at the halfway point.
            transform.localScale = m_StartLocalScale + (m_OriginalLocalScale - m_StartLocalScale) * rate;
        }

        //カラーアニメーション
        if (m_IsColorAnime)
        {
            // Targets whose GameObject has been destroyed are skipped; the component is looked up
            // again each frame by its recorded type.
            foreach (AnimeTarget at in m_ColorAnimeTargetList)
            {
                if (at.m_GameObject == null)
                    continue;

                // Alpha moves from 0.05 to the captured original, so a target that began at 0.5
                // shows 0.05 + 0.45 * rate.
                float alpha = at.m_StartAlpha + (at.m_OriginalAlpha - at.m_StartAlpha) * rate;
                if (at.m_ObjectType == AnimeTarget.ObjectType.Image)
                {
                    Image g = at.m_GameObject.GetComponent<Image>();
                    Color color = g.color;
                    color.a = alpha;
                    g.color = color;
                }
                else if (at.m_ObjectType == AnimeTarget.ObjectType.RawImage)
                {
                    RawImage g = at.m_GameObject.GetComponent<RawImage>();
                    Color color = g.color;
                    color.a = alpha;
                    g.color = color;
                }
                else
                {
                    Text g = at.m_GameObject.GetComponent<Text>();
                    Color color = g.color;
                    color.a = alpha;
                    g.color = color;
                }
            }
        }

        // On Close_Open, the finished close calls Play for an Open; IsPlay is cleared first so
        // PlayStart treats it as a fresh start from time 0 rather than continuing from the closed
        // time.
        if (isEnd)
        {
            //アニメが終わったら自動で開く指定がある場合は再生
            if (m_IsAutoOpen)
            {
                IsPlay = false;
                Play(AnimePlayType.Open, 0f, 1f, true);
            }
            else
            {
                m_IsEnd = true;
            }
        }

        // Ending leaves the last interpolated values in place; only the flags are cleared and any
        // type saved by SetAnimeTypeAndPlay is put back.
        if (m_IsEnd)
        {
            IsPlay = false;
            IsSelected = false;

            if (m_SaveAnimeType != AnimeType.None)
            {
                m_AnimeType = m_SaveAnimeType;
            }
        }
    }

    /// <summary>
    /// アニメーションの再生
    /// </summary>
    /// <param name="animePlayType">アニメの再生タイプ</param>
    /// <param name="delay">ディレイ時間</param>
    /// <param name="speedMag">再生スピードの倍率 1以上で早くなり、1以下なら遅くなる</param>
    /// <param name="isForceUpdate">初期アニメを強制的に0にして一回Updateを入れます。初期アニメさせないとダメな場合にtureにして呼んでください。</param>
    public void Play(AnimePlayType animePlayType, float delay = 0f, float speedMag = 1f, bool isForceUpdate = true)
    {
        //defaultの場合、アニメーションしない
        if (m_AnimeType == AnimeType.None)
        {
            // A None type makes Play return before storing a request, even when IsSelected is set.
            return;
        }

        // A repeated call is only logged; the new request still replaces the pending one or
        // overrides the running playback.
        if (m_IsPlayRequest || IsPlay)
        {
            Debug.Log("MenuTransition Already Play=" + m_AnimeType + " ");
        }

        m_IsPlayRequest = true;
        m_IsPlayRequestAnimePlayType = animePlayType;
        m_IsPlayRequestdelay = delay;
        m_IsPlayRequestspeedMag = speedMag;
        // The forced Update starts the request within this call, so the start pose is applied
        // right away; that Update also advances the animation by the current unscaled frame delta
        // unless a delay is pending.
        if (isForceUpdate == true)
        {
            Update();
        }
    }

    /// <summary>
    /// アニメーションの再生
    /// </summary>
    /// <param name="animePlayType">アニメの再生タイプ</param>
    /// <param name="delay">ディレイ時間</param>
    /// <param name="speedMag">再生スピードの倍率 1以上で早くなり、1以下なら遅くなる</param>
    protected void PlayStart(AnimePlayType animePlayType, float delay = 0f, float speedMag = 1f)
    {
        //初回はStartメソッドでは実行できない
        if (m_IsInitalize == false)
        {
            // Originals are captured on the first start, as the object stands at that moment, and
            // every later start reuses them.
            m_IsInitalize = true;

            //元のScale値を保存
            m_OriginalLocalScale = transform.localScale;

            //元のPosition値を保存
            m_OriginalLocalPosition = transform.localPosition;

            //カラーアニメーションするオブジェクトリストの初期化が終わってないならする。
            if (m_IsColorAnimeTargetListInitialize == false)
            {
                // includeInactive true adds hidden children too; each Image, RawImage and Text
                // component gets its own target, so a GameObject holding more than one of them is
                // listed once per component.
                m_ColorAnimeTargetList.Clear();

                //アニメーション対象になるオブジェクトを調べて保存しておく
                var imageArray = gameObject.GetComponentsInChildren<Image>(true);
                var rawImageArray = gameObject.GetComponentsInChildren<RawImage>(true);
                var textArray = gameObject.GetComponentsInChildren<Text>(true);

                foreach (Image g in imageArray)
                {
                    AnimeTarget at = new AnimeTarget();
                    at.m_ObjectType = AnimeTarget.ObjectType.Image;
                    at.m_GameObject = g.gameObject;
                    at.m_StartAlpha = 0.05f;
                    at.m_OriginalAlpha = g.color.a;
                    m_ColorAnimeTargetList.Add(at);
                }

                foreach (RawImage g in rawImageArray)
                {
                    AnimeTarget at = new AnimeTarget();
                    at.m_ObjectType = AnimeTarget.ObjectType.RawImage;
                    at.m_GameObject = g.gameObject;
                    at.m_StartAlpha = 0.05f;
                    at.m_OriginalAlpha = g.color.a;
                    m_ColorAnimeTargetList.Add(at);
                }

                foreach (Text g in textArray)
                {
                    AnimeTarget at = new AnimeTarget();
                    at.m_ObjectType = AnimeTarget.ObjectType.Text;
                    at.m_GameObject = g.gameObject;
                    at.m_StartAlpha = 0.05f;
                    at.m_OriginalAlpha = g.color.a;
                    m_ColorAnimeTargetList.Add(at);
                }

                m_IsColorAnimeTargetListInitialize = true;
            }
        }

        //アニメーションの再生タイプから
        if (animePlayType == AnimePlayType.Close_Open)
        {
            //再生Typeを閉じるだけの状態へ・・
            animePlayType = AnimePlayType.Close;
            //開くフラグ
            m_IsAutoOpen = true;
        }
        else
        {
            // A plain Open or Close cancels any pending auto-open, so an Open issued during a
            // Close_Open's close stops the chain.
            m_IsAutoOpen = false;

            //開くアニメ無効で開く指定なら再生しない
            if (IsOpenAnimePlay == false && animePlayType == AnimePlayType.Open)
            {
                // Disabled directions return here after initialization, which leaves any running
                // playback untouched.
                return;
            }

            //閉じるアニメ無効で閉じる指定なら再生しない
            if (IsCloseAnimePlay == false && animePlayType == AnimePlayType.Close)
            {
                return;
            }
        }

        // ResetParameter snaps back whatever the previous start animated, so the new start values
        // are computed from the restored transform.
        if (m_IsFirstPlay == false)
        {
            //一度でもPlayしたかどうかのフラグを立てる
            m_IsFirstPlay = true;
        }
        else
        {
            //一度プレイしたら、毎回戻して再生させるため動かした値を戻す
            ResetParameter();
        }

        //閉じる場合は逆から
        float animeTime = animePlayType == AnimePlayType.Close ? m_AnimeEndTime : 0f;

        //アニメ再生中に上書きされ場合は、アニメ時間の頭を合わせる
        if (IsPlay == true)
        {
            // Overriding a running playback keeps its elapsed time, so switching from Open to
            // Close halfway reverses from that point instead of jumping.
            if (m_SaveAnimeType != AnimeType.None)
            {
                m_AnimeType = m_SaveAnimeType;
            }

            animeTime = m_AnimeTime;
        }

        // Zero or negative multipliers fall back to 1, which also keeps the later division by
        // speedMag from dividing by zero.
        if (speedMag <= 0f)
        {
            speedMag = 1f;
        }

        //アニメフラグをとりあえず切る
        m_IsLocalPositionAnime = false;
        m_IsLocalScaleAnime = false;
        m_IsColorAnime = false;

        //アニメタイプ
        AnimeType animeType = m_AnimeType;
        if (IsSelected)
        {
            // Alpha has no branch of its own below and relies only on the color fade; a selected
            // object also enters the scale branch through its IsSelected test.
            animeType = AnimeType.Alpha;
        }

        //自身以下に子MenuTransitionがいたら親だとみなし、カラーアニメさせない。
        //親、子の順に動かすためアニメの終わりが揃わない。また、親、子が同時に動いた場合
        //同じ色を操作してしまうためアルファが１００％にならない現象も起こる。なので、親側はスケールだけさせています
        m_IsColorAnime = gameObject.transform.GetComponentsInChildren<MenuTransition>(true).Length <= 1;

        //アニメーション時間
        m_AnimeEndTime = m_DefaultAnimeTime;

        //Scaleで出てくる
        if (animeType == AnimeType.ScaleInWidth || m_AnimeType == AnimeType.ScaleInHeight || m_AnimeType == AnimeType.ScaleIn || IsSelected == true)
        {
            // The start scale keeps the current z, and keeps x or y for any axis the type leaves
            // alone; a selected object starts at 1.2 times its original x and y.
            m_StartLocalScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
            if (IsSelected == true)
            {
                m_StartLocalScale.x = m_OriginalLocalScale.x * 1.2f;
                m_StartLocalScale.y = m_OriginalLocalScale.y * 1.2f;
            }
            else
            {
                if (animeType == AnimeType.ScaleInWidth || animeType == AnimeType.ScaleIn)
                {
                    // The start x is an absolute 0.05, not a fraction of the original, so an
                    // original x of 2 grows from 0.05 to 2.
                    m_StartLocalScale.x = 0.05f;
                }

                if (animeType == AnimeType.ScaleInHeight || animeType == AnimeType.ScaleIn)
                {
                    m_StartLocalScale.y = 0.05f;
                }
            }

            //開くタイプだったら、最初のスケールに即時反映
            if (animePlayType == AnimePlayType.Open)
            {
                // A close keeps its current scale and moves toward the start scale only as its
                // time falls, so only an open jumps to the start value here.
                transform.localScale = m_StartLocalScale;
            }

            m_IsLocalScaleAnime = true;
            m_AnimeEndTime = m_DefaultAnimeTime;
        }

        //LocalPositionで出てくる
        if (animeType == AnimeType.FrameInBottom || animeType == AnimeType.FrameInTop || animeType == AnimeType.FrameInLeft || animeType == AnimeType.FrameInRight)
        {
            RectTransform rectTransform = transform.GetComponent<RectTransform>();
            if (rectTransform != null)
            {
                //RectTransformがあれば、サイズを入れて位置調整
                Vector3 startLocalPosition = m_OriginalLocalPosition;
                switch (animeType)
                {
                    case AnimeType.FrameInLeft:
                        // The offset covers the screen width plus the object's x and width, scaled
                        // by 0.4; with a BaseScreenSizeX of 640, x of 100 and width of 200, start
                        // x is 100 - 940 * 0.4 = -276.
                        startLocalPosition.x -= (iPhoneScreen.BaseScreenSizeX() + startLocalPosition.x + rectTransform.sizeDelta.x) * m_MoveAnimeScaleX;
                        break;
                    case AnimeType.FrameInRight:
                        // Mirror of the left case, where subtracting x shortens the trip for
                        // objects already on the right; with the same numbers, start x is 100 +
                        // 740 * 0.4 = 396.
                        startLocalPosition.x += (iPhoneScreen.BaseScreenSizeX() - startLocalPosition.x + rectTransform.sizeDelta.x) * m_MoveAnimeScaleX;
                        break;
                    case AnimeType.FrameInTop:
                        // Vertical slides use the height and the 0.2 factor, so in proportion they
                        // travel half as far as horizontal ones.
                        startLocalPosition.y += (iPhoneScreen.BaseScreenSizeY() - startLocalPosition.y + rectTransform.sizeDelta.y) * m_MoveAnimeScaleY;
                        break;
                    case AnimeType.FrameInBottom:
                        startLocalPosition.y -= (iPhoneScreen.BaseScreenSizeY() + startLocalPosition.y + rectTransform.sizeDelta.y) * m_MoveAnimeScaleY;
                        break;
                }
                m_StartLocalPosition = startLocalPosition;
            }
            else
            {
                //RectTransformがなければ、シンプルにサイズ分足す
                Vector3 startLocalPosition = m_OriginalLocalPosition;
                switch (animeType)
                {
                    case AnimeType.FrameInLeft:
                        // Without a RectTransform, the offset ignores the object's own position
                        // and size.
                        startLocalPosition.x -= iPhoneScreen.BaseScreenSizeX() * m_MoveAnimeScaleX;
                        break;
                    case AnimeType.FrameInRight:
                        startLocalPosition.x += iPhoneScreen.BaseScreenSizeX() * m_MoveAnimeScaleX;
                        break;
                    case AnimeType.FrameInTop:
                        startLocalPosition.y += iPhoneScreen.BaseScreenSizeY() * m_MoveAnimeScaleY;
                        break;
                    case AnimeType.FrameInBottom:
                        startLocalPosition.y -= iPhoneScreen.BaseScreenSizeY() * m_MoveAnimeScaleY;
                        break;
                }
                m_StartLocalPosition = startLocalPosition;
            }
            //開くタイプだったら、最初のポジションに即時反映
            if (animePlayType == AnimePlayType.Open)
            {
                transform.localPosition = m_StartLocalPosition;
            }
            m_IsLocalPositionAnime = true;
            m_AnimeEndTime = m_DefaultAnimeTime;
        }

        //アニメーションにかける速度の倍率を適用
        m_AnimeEndTime = m_AnimeEndTime / speedMag;

        // The chosen type, which is Alpha when selected, is written back to m_AnimeType and stays
        // there unless a saved type restores it.
        m_AnimeType = animeType;
        m_AnimePlayType = animePlayType;
        m_AnimeTime = animeTime;
        // Both delays are summed on each start, and Update counts them down before time advances.
        m_DelayTime = Delay + delay;
        m_IsEnd = false;

        IsPlay = true;
    }

    //アニメーションをスキップさせる。
    public void Skip()
    {
        // Jumping to the end point for the current direction lets the following Update clamp,
        // apply the final pose and run the end handling, including the auto-open of a Close_Open;
        // while a delay is still counting down, that Update only reduces the delay, and the jump
        // takes effect once the delay runs out.
        if (m_AnimePlayType == AnimePlayType.Close)
        {
            m_AnimeTime = 0;
        }
        else
        {
            m_AnimeTime = m_AnimeEndTime;
        }

        Update();
    }

    //再生中に再生タイプだけを変更できる
    public void SetAnimeTypeAndPlay(AnimeType animeType, AnimePlayType animePlayType, float delay = 0f, float speedMag = 1f)
    {
        // m_SaveAnimeType is cleared during Play so that PlayStart, when overriding a running
        // playback, does not restore the old type over the new one; it is set afterwards so the
        // old type returns when this playback ends.
        AnimeType saveAnimeType = m_AnimeType;
        m_SaveAnimeType = AnimeType.None;
        m_AnimeType = animeType;
        // When animeType is None, Play returns without starting anything, yet the saved type is
        // still stored on the next line.
        Play(animePlayType, delay, speedMag, true);
        m_SaveAnimeType = saveAnimeType;
    }

    /// <summary>
    /// アニメーションの後処理
    /// </summary>
    protected void ResetParameter()
    {
        // Only effects that are still flagged are undone, and their flags are cleared, so a second
        // call restores nothing more.
        if (m_IsLocalPositionAnime)
        {
            transform.localPosition = m_OriginalLocalPosition;
            m_IsLocalPositionAnime = false;
        }
        if (m_IsLocalScaleAnime)
        {
            transform.localScale = m_OriginalLocalScale;
            m_IsLocalScaleAnime = false;
        }
        if (m_IsColorAnime)
        {
            foreach (AnimeTarget at in m_ColorAnimeTargetList)
            {
                if (at.m_GameObject == null)
                    continue;

                if (at.m_ObjectType == AnimeTarget.ObjectType.Image)
                {
                    Image g = at.m_GameObject.GetComponent<Image>();
                    Color color = g.color;
                    color.a = at.m_OriginalAlpha;
                    g.color = color;
                }
                else if (at.m_ObjectType == AnimeTarget.ObjectType.RawImage)
                {
                    RawImage g = at.m_GameObject.GetComponent<RawImage>();
                    Color color = g.color;
                    color.a = at.m_OriginalAlpha;
                    g.color = color;
                }
                else
                {
                    Text g = at.m_GameObject.GetComponent<Text>();
                    Color color = g.color;
                    color.a = at.m_OriginalAlpha;
                    g.color = color;
                }
            }

            m_IsColorAnime = false;
        }
    }

    /// <summary>
    /// 指定ゲームオブジェクト以下のMenuTransition全てをアニメさせる
    /// </summary>
    public static void MenuTransitionPlay(GameObject menuRoot, AnimePlayType animePlayType, float delay = 0f, float speedMag = 1f)
    {
        if (menuRoot == null)
        {
            DebugCommon.Log("MenuTransitionPlay GameObject is Null");
            return;
        }

        // GetComponentsInChildren without includeInactive skips inactive objects and includes
        // menuRoot's own component; each one gets its own request and forced Update.
        MenuTransition[] array = menuRoot.GetComponentsInChildren<MenuTransition>();
        foreach (MenuTransition mt in array)
        {
            mt.Play(animePlayType, delay, speedMag, true);
        }
    }

    /// <summary>
    /// 開く閉じるアニメーションをさせる
    /// 開く閉じる以外もさせるならMenuTransitionPlayを使ってください
    /// imageなどにカラーでアルファを時間で　０　->　１　みたいな再生する奴です。
    /// </summary>
    public static void MenuOpenCloseAnimationPlay(GameObject menuRoot, AnimePlayType animePlayType, float delay = 0f, float speedMag = 1f)
    {
        if (menuRoot == null)
        {
            DebugCommon.Log("MenuOpenCloseAnimationPlay GameObject is Null");
            return;
        }

        // Close selects the close state hash, while Open and Close_Open both select the open one.
        int hash = MenuDefs.HashOpen;
        if (animePlayType == AnimePlayType.Close)
        {
            hash = MenuDefs.HashClose;
        }

        Animator[] array = menuRoot.GetComponentsInChildren<Animator>();
        foreach (Animator animator in array)
        {
            bool play = false;

            int layer;
            // The first layer holding the state wins, and layer keeps that index for Play;
            // Animators that lack the state are left alone.
            for (layer = 0; layer < animator.layerCount; layer++)
            {
                if (animator.HasState(layer, hash))
                {
                    play = true;
                    break;
                }
            }

            //開く閉じるアニメ持ってるならそのまま続きから再生・・
            if (play == true)
            {
                // Unscaled time matches the unscaled timing of the MenuTransition playbacks, and
                // Update(0) applies the first pose of the state at once.
                animator.updateMode = AnimatorUpdateMode.UnscaledTime;
                animator.speed = 1.5f;
                animator.Play(hash, layer);
                animator.Update(0f);
            }
        }
    }

    /// <summary>
    /// 指定ゲームオブジェクト以下のいずれかのMenuTransitionがアニメしているかどうか
    /// </summary>
    /// <returns>アニメしていればtrue、なければfalse</returns>
    public static bool IsMenuTransitionPlay(GameObject menuRoot)
    {
        if (menuRoot == null)
        {
            return false;
        }

        //自身が実は対象だったっていうケースがあるので念のため・・
        MenuTransition mt = menuRoot.GetComponent<MenuTransition>();

        // menuRoot's own component is checked first, even though the children search below also
        // returns it while menuRoot is active.
        if (mt != null && mt.IsPlay == true)
        {
            return true;
        }

        MenuTransition[] array = menuRoot.GetComponentsInChildren<MenuTransition>();

        foreach (MenuTransition menuTransition in array)
        {
            if (menuTransition.IsPlay == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 指定ゲームオブジェクト以下のいずれかのAnimatorが指定アニメをしているかどうか
    /// </summary>
    /// <returns>アニメしていればtrue、なければfalse</returns>
    public static bool IsMenuTransitionAnimationPlay(GameObject menuRoot, AnimePlayType animePlayType)
    {
        if (menuRoot == null)
        {
            DebugCommon.Log("IsMenuTransitionAnimationPlay GameObject is Null");
            return false;
        }

        //アニメの種類
        string animationTag = m_AnimationOpenStateTag;
        // Close checks the Close state, while Open and Close_Open check Open.
        if (animePlayType == AnimePlayType.Close)
        {
            animationTag = m_AnimationCloseStateTag;
        }

        //アニメしてるかどうか調べている
        Animator[] array = menuRoot.GetComponentsInChildren<Animator>();
        foreach (Animator animator in array)
        {
            // Only layer 0 is inspected, and a state counts as playing until its normalized time
            // reaches 1, so a looping state counts only during its first pass.
            AnimatorStateInfo animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
            if (animatorStateInfo.IsName(animationTag) && animatorStateInfo.normalizedTime < 1.0f)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 指定ゲームオブジェクト以下のいずれかのMenuTransitionのアニメをスキップさせる
    /// </summary>
    public static void MenuTransitionSkip(GameObject menuRoot)
    {
        if (menuRoot == null)
        {
            DebugCommon.Log("MenuTransitionSkip GameObject is Null");
            return;
        }

        // Each active component, menuRoot's own included, jumps to its end; any still waiting out
        // a delay finish once the delay runs out.
        MenuTransition[] array = menuRoot.GetComponentsInChildren<MenuTransition>();
        foreach (MenuTransition mt in array)
        {
            mt.Skip();
        }
    }
}
