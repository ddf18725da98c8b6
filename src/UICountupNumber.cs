/*
 * Shows an integer on the Text on this object, either set directly or counted from a start value
 * to an end value over a set time after an optional delay. Play stores the range and starts the
 * count, Update advances it each frame with scaled time, and Skip makes the next frame jump to the
 * end. SetNum formats the value either as a plain number or as minutes and seconds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 数字カウントアップコンポーネント.
/// </summary>
[RequireComponent(typeof(Text))]
public class UICountupNumber : MonoBehaviour {

//------定数.

    public enum Type {
        Normal = 0,
        Time,
    };

//------メンバ変数.

    [SerializeField]
    private Type m_Type = Type.Normal;

    protected Text m_CountupTargetText = null;
    protected float m_CountupAnimeSecond = 0;
    /// <summary>
    /// Elapsed counting time, compared with m_CountupAnimeSecond to decide when to finish.
    /// </summary>
    protected float m_CountupAnimeTime = 0;
    protected float m_CountupAnimeDelay = 0;
    protected bool  m_IsCountupAnime = false;

    protected int m_StartCount = 0;
    protected int m_EndCount = 0;
    protected int m_CurrentCount = 0;

//------プロパティ.

    public bool IsPlay
    {
        get { return m_IsCountupAnime; }
    }

//------関数.

    void Start () {
	}
	
	void Update () {
		
        if(m_IsCountupAnime)
        {
            // The delay counts down with scaled time. The frame on which it reaches zero or below
            // still returns, so counting starts on the next frame.
            if(m_CountupAnimeDelay > 0)
            {
                //!< アニメーション遅延.
                m_CountupAnimeDelay -= Time.deltaTime;
                return;
            }

            int num = 0;
            
            // A duration of zero or less ends on the first counted frame and shows m_EndCount
            // directly.
            if(m_CountupAnimeTime >= m_CountupAnimeSecond)
            {
                num = m_EndCount;
                m_CountupAnimeTime = 0;
                m_IsCountupAnime = false;

            } else {
                // Lerp clamps the fraction and the cast truncates toward zero, e.g. 0 to 100 at a
                // quarter of the duration shows 25. The time advances after the lerp, so the first
                // counted frame shows the start value.
                num = (int)Mathf.Lerp(m_StartCount,m_EndCount,m_CountupAnimeTime/m_CountupAnimeSecond);

                m_CountupAnimeTime += Time.deltaTime;
            }

            SetNum(num);
        }
	}

    /// <summary>
    /// 直接数値指定.
    /// </summary>
    public void Set( int num ) {

        this.m_CountupTargetText = GetComponent<Text>();
        if (m_CountupTargetText == null) {
            //!< 反映対象が見つからない.
            return;
        }

        SetNum(num);
    }

    /// <summary>
    /// 再生.
    /// </summary>
    public void Play(int startCount, int endCount, float countupAnimeSecond, float animeDelay) {

        this.m_CountupTargetText = GetComponent<Text>();
        if ( m_CountupTargetText == null ) {
            //!< 反映対象が見つからない.
            return;
        }

        SetNum(startCount);

        this.m_CountupAnimeSecond = countupAnimeSecond;
        this.m_CountupAnimeTime = 0.0f;
        this.m_CountupAnimeDelay = animeDelay;
        this.m_IsCountupAnime = true;

        m_StartCount = startCount;
        m_EndCount = endCount;
    }

    /// <summary>
    /// アニメーション等状態のスキップ.
    /// </summary>
    public void Skip()
    {
        if(m_IsCountupAnime)
        {
            this.m_CountupAnimeDelay = 0;
            // This only moves the timer to the end; the end value is shown by the next Update.
            this.m_CountupAnimeTime = m_CountupAnimeSecond;
        }
    }
        
    protected void SetNum( int num ) {

        switch(m_Type) {
        case Type.Normal:
            m_CountupTargetText.text = num.ToString();
            break;
        
        case Type.Time:

            // Time format is minutes'seconds with minutes taken modulo 99, e.g. 125 gives "2'05"
            // and 6000 gives "1'00".
            string str = string.Format("{0}\'{1:00}", (num/60)%99, num%60);
            m_CountupTargetText.text = str;
            break;
        }
    }
}
