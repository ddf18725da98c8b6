/*
 * Applies a base color from UIBaseColorManager to this object's Image and Text, and optionally to
 * all child Images and Texts, keeping each graphic's own alpha. UpdateColor looks up the
 * definition for m_ColorType. A static color is applied once, while an animated definition makes
 * Update run a timed rainbow cycle that interpolates between colors every frame. Until a color has
 * been applied, Awake and Update keep calling UpdateColor, which covers the case where the manager
 * does not exist yet.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ベースカラー変更のコントローラ.
/// </summary>
public class UIBaseColorSetter : MonoBehaviour
{

//------定数.

//------メンバ変数.

    [SerializeField, HideInInspector]
    private UIBaseColorManager.ColorType m_ColorType = UIBaseColorManager.ColorType.None;
    [SerializeField, HideInInspector]
    public string m_ColorTypeName = string.Empty;

    [SerializeField]
    private bool IsChildSet = true;

    /// <summary>
    /// Set by UpdateColorBase; while it is false, Awake and Update call UpdateColor again.
    /// </summary>
    protected bool m_IsInitialize = false;

    //!< カラーアニメーション.
    protected UIBaseColorManager.ColorAnimationType m_ColorAnimationType = UIBaseColorManager.ColorAnimationType.None;
    protected float m_ColorAnimeTimer = 0.0f;
    /// <summary>
    /// Seconds for one rainbow leg. The timer advances by unscaled time, so a timeScale of zero
    /// does not stop the animation.
    /// </summary>
    protected float m_ColorAnimeColorChangeTime = 0.2f;
    /// <summary>
    /// Index of the next rainbow target: 0 gives red, 1 green and 2 white, then it wraps back to 0.
    /// </summary>
    protected int m_ColorAnimePhase = 0;
    protected Color m_ColorAnimeBaseColor = Color.white;
    protected Color m_ColorAnimeNextColor = Color.white;

    protected float m_ColorOriginalAlpha = 0.0f;

//------関数.

    void Awake()
    {
        if (!m_IsInitialize) {
            UpdateColor();
        }
    }

    /// <summary>
    /// 更新.
    /// </summary>
    void Update()
    {
        if (!m_IsInitialize) {
            UpdateColor();
        }

        if ( m_ColorAnimationType != UIBaseColorManager.ColorAnimationType.None) {

            //!< カラーアニメーション.
            UpdateColorAnimation();
        }
    }

    /// <summary>
    /// ベースカラーに更新.
    /// </summary>
    public void UpdateColor() {

        // Returning here leaves m_IsInitialize false, so Update retries every frame until the
        // manager exists.
        if(UIBaseColorManager.Instance == null)
        {
            // new を回避する
            return;
        }

        // None turns animation off; m_IsInitialize stays false, so Update keeps calling
        // UpdateColor each frame.
        if ( m_ColorType == UIBaseColorManager.ColorType.None ) {
            //none はスルー.
            m_ColorAnimationType = UIBaseColorManager.ColorAnimationType.None;
            return;
        }
            
        UIBaseColorDefine colorDefine = UIBaseColorManager.Instance.GetBaseColorDefine(m_ColorType);

        if ( colorDefine == null ) {
            Debug.LogError("UpdateColor none ="+ m_ColorType);
            m_ColorAnimationType = UIBaseColorManager.ColorAnimationType.None;
            return;
        }

        m_ColorAnimationType = colorDefine.m_ColorAnimationType;
        if ( m_ColorAnimationType != UIBaseColorManager.ColorAnimationType.None) {
            m_ColorAnimeBaseColor = colorDefine.m_Color;
            // Presetting the timer to the change time makes the following UpdateColorAnimation
            // step advance the rainbow phase at once, instead of waiting a full interval.
            m_ColorAnimeTimer = m_ColorAnimeColorChangeTime;
            UpdateColorAnimation();

        } else {
            UpdateColorBase(colorDefine.m_Color);
        }
    }

    /// <summary>
    /// カラータイプを設定して更新.
    /// </summary>
    public void SetColorType(UIBaseColorManager.ColorType colorType)
    {
        m_ColorType = colorType;
        UpdateColor();
    }

    /// <summary>
    /// カラータイプを取得.
    /// </summary>
    public UIBaseColorManager.ColorType GetColorType()
    {
        return m_ColorType;
    }

    /// <summary>
    /// カラー直接設定.
    /// </summary>
    public void SetColorDirect( Color col ) {
        UpdateColorBase(col);
    }

    /// <summary>
    /// ベースカラーに関する更新.
    /// </summary>
    protected void UpdateColorBase(Color col) {

        Image image = GetComponent<Image>();
        Color colMain;

        if ( image != null ) {
            colMain = col;
            // The new color's alpha is replaced by the graphic's current alpha, so a fade set
            // elsewhere is kept.
            colMain.a = image.color.a;
            image.color = colMain;
        }

        Text text = GetComponent<Text>();
        if ( text != null ) {
            colMain = col;
            colMain.a = text.color.a;
            text.color = colMain;
        }

        // GetComponentsInChildren also returns components on this object itself, so with
        // IsChildSet the object's own Image and Text are set a second time with the same color.
        if ( IsChildSet ) {

            //!< 子オブジェクトからコンポーネント取得.
            var imageObjects = GetComponentsInChildren<Image>(true);
            foreach ( var component in imageObjects) {
                colMain = col;
                colMain.a = component.color.a;
                component.color = colMain;
            }

            var textObjects = GetComponentsInChildren<Text>(true);
            foreach ( var component in textObjects) {
                colMain = col;
                colMain.a = component.color.a;
                component.color = colMain;
            }
        }

        // This is also set after SetColorDirect, so Update stops calling UpdateColor, which would
        // otherwise replace the direct color with the type's color.
        m_IsInitialize = true;
    }

    /// <summary>
    /// カラーアニメーション.
    /// </summary>
    protected void UpdateColorAnimation() {

        Color colorAnime = Color.white;

        m_ColorAnimeTimer += Time.unscaledDeltaTime;
        // At each leg boundary the previous target becomes the new start color, and the phase
        // picks the next target.
        if ( m_ColorAnimeTimer >= m_ColorAnimeColorChangeTime ) {

            switch(m_ColorAnimationType) {
            case UIBaseColorManager.ColorAnimationType.Rainbow:

                m_ColorAnimeBaseColor = m_ColorAnimeNextColor;
                if ( m_ColorAnimePhase == 0 ) {
                    m_ColorAnimeNextColor = Color.red;

                } else if ( m_ColorAnimePhase == 1 ) {
                    m_ColorAnimeNextColor = Color.green;

                } else if ( m_ColorAnimePhase == 2 ) {
                    m_ColorAnimeNextColor = Color.white;
                }

                ++m_ColorAnimePhase;
                if ( m_ColorAnimePhase >= 3 ) {
                    m_ColorAnimePhase = 0;
                }

                break;
            }
        
            // Resetting to zero, rather than subtracting the change time, drops any overshoot from
            // a long frame.
            m_ColorAnimeTimer = 0.0f;
        }

        // param runs from 0 toward 1 within a leg, e.g. timer 0.1 of 0.2 gives 0.5, halfway
        // between the base and next colors. The alpha left at 1 by Color.white is replaced in
        // UpdateColorBase.
        float param = m_ColorAnimeTimer / m_ColorAnimeColorChangeTime;
        colorAnime.r = m_ColorAnimeBaseColor.r + ( m_ColorAnimeNextColor.r - m_ColorAnimeBaseColor.r ) * param;
        colorAnime.g = m_ColorAnimeBaseColor.g + ( m_ColorAnimeNextColor.g - m_ColorAnimeBaseColor.g ) * param;
        colorAnime.b = m_ColorAnimeBaseColor.b + ( m_ColorAnimeNextColor.b - m_ColorAnimeBaseColor.b ) * param;

        UpdateColorBase(colorAnime);
    }
}
