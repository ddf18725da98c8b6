/*
 * Animates the color of every Image and Text under this object toward a target chosen by
 * m_ColorType. Initialize collects the graphics, PlayInitialize records their current colors as
 * start points, and SetValue blends each graphic from its recorded color toward the target by the
 * given percent. Plain color types end at a fixed color, while the blink types keep each graphic's
 * color and change only its alpha.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// UIのカラー変化アニメーション.
/// </summary>
public class UIColorAnimation : UIAnimationBase
{
    //------定数.

    /// <summary>
    /// カラー種別.
    /// </summary>
    public enum ColorAnimationType
    {
        White = 0,

        Red,

        Green,

        Blue,

        Black,

        //! 明度特化.
        Blink       = 100,
        
        HalfBlink,

        FourFifthsBlink,

        OneFifthBlink,

        /*ここから下に増やしていきます*/
    }
    //------メンバ変数.

    //!< カラーアニメの種類.
    [SerializeField,HideInInspector]
    private ColorAnimationType m_ColorType;

    //!< アニメーション対象となるイメージリスト.
    private Image[] m_ImageList;
    //!< アニメーション対象となるテキストリスト.
    private Text[] m_TextList;

    //!< アニメーション対象となるイメージカラー.
    private Color[] m_ImageColorList;
    //!< アニメーション対象となるテキストカラー.
    private Color[] m_TextColorList;

    //------プロパティ.

    /// <summary>
    /// カラーアニメのカラー種類.
    /// </summary>
    public ColorAnimationType ColorType
    {
        get { return m_ColorType; }
        set { m_ColorType = value; }
    }

    //------関数.

    /// <summary>
    /// カラー指定によって終点のカラー値を返す.
    /// </summary>
    private Color GetColorEnd(ColorAnimationType type, Color color)
    {
        Color retColor = Color.white;

        switch (type)
        {
            case ColorAnimationType.White:
                retColor = Color.white;
                break;
            case ColorAnimationType.Red:
                retColor = Color.red;
                break;
            case ColorAnimationType.Green:
                retColor = Color.green;
                break;
            case ColorAnimationType.Blue:
                retColor = Color.blue;
                break;
            case ColorAnimationType.Black:
                retColor = Color.black;
                break;

            case ColorAnimationType.Blink:
                // Blink targets take rgb from the passed color and set only alpha, e.g. HalfBlink
                // on (1,0,0,1) ends at (1,0,0,0.5). Any value outside these cases gives white.
                retColor = new Color(color.r, color.g, color.b, 0.0f);
                break;

            case ColorAnimationType.HalfBlink:
                retColor = new Color(color.r, color.g, color.b, 0.50f);
                break;

            case ColorAnimationType.FourFifthsBlink:
                retColor = new Color(color.r, color.g, color.b, 0.80f);
                break;

            case ColorAnimationType.OneFifthBlink:
                retColor = new Color(color.r, color.g, color.b, 0.20f);
                break;
        }

        return retColor;
    }

    /// <summary>
    /// アニメ開始の初期化関数.
    /// </summary>
    protected override void Initialize()
    {
        RefreshList();
    }

    /// <summary>
    /// アニメ再生.
    /// </summary>
    protected override void PlayInitialize()
    {
        // Start colors are stored by index in step with m_ImageList and m_TextList, so the lists
        // must be filled before this call for the arrays to match in length and order.
        List<Color> imageColorList = new List<Color>();

        for (int i = 0; i < m_ImageList.Length; ++i) {
            Image image = m_ImageList[i];

            imageColorList.Add(image.color);
        }
        m_ImageColorList = imageColorList.ToArray();

        List<Color> textColorList = new List<Color>();

        for (int i = 0; i < m_TextList.Length; ++i) {
            Text text = m_TextList[i];
           
            textColorList.Add(text.color);
        }
        m_TextColorList = textColorList.ToArray();
    }

    /// <summary>
    /// 実際の数値反映処理.
    /// </summary>
    protected override void SetValue(float percent)
    {
        for (int i = 0; i < m_ImageList.Length; ++i) {
            Image image = m_ImageList[i];

            // The target is built from the graphic's current color, while the start is the
            // recorded color. For example, HalfBlink at percent 0.5 from alpha 1 gives alpha 0.75.
            image.color = Color.Lerp(m_ImageColorList[i], GetColorEnd(m_ColorType, image.color), percent);
        }

        for (int i = 0; i < m_TextList.Length; ++i) {
            Text text = m_TextList[i];
            
            text.color = Color.Lerp(m_TextColorList[i], GetColorEnd(m_ColorType, text.color), percent);
        }
    }

    /// <summary>
    /// リストを更新.
    /// </summary>
    public void RefreshList()
    {
        // Passing true includes inactive children, and the object's own Image and Text are
        // included as well.
        m_ImageList = GetComponentsInChildren<Image>(true);
        m_TextList = GetComponentsInChildren<Text>(true);
    }
}
