/*
 * Collects color definitions from child UIBaseColorDefine components into a lookup keyed by
 * ColorType, then deactivates those child objects. ColorDefineLoad runs once on awake and fills
 * the dictionary by matching each component's m_ColorTypeName to an enum name. The getters read
 * from that dictionary, and the tag helpers turn a looked-up color into a hex string for rich
 * text. A type with no matching child falls back to white in GetBaseColor and the tag helpers, and
 * to null in GetBaseColorDefine.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI共通のベースカラーをまとめたマネージャ.
/// </summary>
public class UIBaseColorManager : App.SingletonMonoBehaviour<UIBaseColorManager> {

    //! カラーアニメのタイプ
    public enum ColorAnimationType {
        None,

        Rainbow
    };

    //! カラーのタイプ
    public enum ColorType {
        None          = 0,
        Frame         ,    //!< フレームカラー
        NormalA       ,    //!< 通常A
        NormalB       ,    //!< 通常B
        NormalC       ,    //!< 通常C
        Rare          ,    //!< レアリティ
        Level         ,    //!< レベル
        Plus          ,    //!< プライス(進化等)
        Up            ,    //!< 上昇
        Down          ,    //!< 下降
        Get           ,    //!< 入手
        Warning       ,    //!< 警告
        Attribute_A   ,    //!< 属性A
        Attribute_B   ,    //!< 属性B
        Attribute_C   ,    //!< 属性C
        Disable       ,    //!< 無効
        Rainbow       ,    //!< 虹
        
        /*ここから下に増やしていきます*/
    };

    /// <summary>
    /// Set after the first load, so later calls to ColorDefineLoad without force return without
    /// rebuilding.
    /// </summary>
    protected bool m_IsLoad;

//------定数.

    [SerializeField, HideInInspector]
    protected Dictionary<ColorType, UIBaseColorDefine> m_BaseColorDefineDict = null;

//------メンバ変数.

//------関数.

    /// <summary>
    /// 起動した時に走る処理.
    /// </summary>
    override protected void OnAwake() {

        ColorDefineLoad();
    }

    /// <summary>
    /// 指定色を取得.
    /// </summary>
    public Color GetBaseColor(ColorType colorType) {

        UIBaseColorDefine colorDefine = null;
        // TryGetValue leaves colorDefine null when no child registered this type; the dictionary
        // itself is only created by ColorDefineLoad.
        m_BaseColorDefineDict.TryGetValue(colorType, out colorDefine);

        if ( colorDefine == null ) {
            return Color.white;
        }

        return colorDefine.m_Color;
    }

    /// <summary>
    /// ベースカラー情報を取得.
    /// </summary>
    public UIBaseColorDefine GetBaseColorDefine(ColorType colorType) {

        UIBaseColorDefine colorDefine = null;
        m_BaseColorDefineDict.TryGetValue(colorType, out colorDefine);

        return colorDefine;
    }

    /// <summary>
    /// 色タグ.
    /// </summary>
    public string GetBaseColorTag(ColorType colorType) {

        Color colorTag = GetBaseColor(colorType);
        // Each channel is scaled to 0–255 and truncated, e.g. r = 0.5 gives (int)127.5 = 127,
        // written "7f". Alpha is dropped, so the result looks like "#ff7f00".
        string colorString = "#" + string.Format("{0:x2}{1:x2}{2:x2}",
                                                (int)(255f*colorTag.r),
                                                (int)(255f*colorTag.g),
                                                (int)(255f*colorTag.b));

        return colorString;
    }

    /// <summary>
    /// テキストに色タグを付与.
    /// </summary>
    public string AddColorTag(string src, ColorType colorType) {

        Color colorTag = GetBaseColor(colorType);

        string colorString = "#" + string.Format("{0:x2}{1:x2}{2:x2}",
                                                (int)(255f*colorTag.r),
                                                (int)(255f*colorTag.g),
                                                (int)(255f*colorTag.b));

        // Wraps src in a rich-text color tag, e.g. src "OK" with pure red gives
        // "<Color=#ff0000>OK</Color>".
        string text = "<Color=" + colorString + ">" + src + "</Color>";

        return text;
    }

    /// <summary>
    /// 色情報をリストアップ.
    /// </summary>
    public void ColorDefineLoad( bool force = false ) {

        if ( !force ) {
            if ( m_IsLoad ) {
                return;
            }
        }

        // A forced reload replaces the dictionary with a new one rather than clearing the old one.
        m_BaseColorDefineDict = new Dictionary<ColorType, UIBaseColorDefine>();

        //!< 子オブジェクトからコンポーネント取得.
        var objects = GetComponentsInChildren<UIBaseColorDefine>(true);
        // GetValues and GetNames list the enum in the same order, so index i picks the value whose
        // name was matched at position i.
        var enums = System.Enum.GetValues( typeof(ColorType) );
        var enumSss = System.Enum.GetNames( typeof(ColorType) );

        foreach ( var component in objects) {

            int i = 0;
            foreach ( var enumString in enumSss) {

                // Names must match exactly, with case; a component whose name matches no enum
                // member is not registered.
                if ( component.m_ColorTypeName.Equals(enumString) ) {
                    //!< 名前条件に合致.

                    var colorType = (ColorType)enums.GetValue(i);
                    // Dictionary.Add throws if two children carry the same type name.
                    m_BaseColorDefineDict.Add(colorType, component);
                    break;
                }
                ++i;
            }
        }

        //!< 色データオブジェクトを消す.
        ColorDefineObjectHide();

        m_IsLoad = true;
    }

    /// <summary>
    /// 色情報オブジェクトを非表示化.
    /// </summary>
    protected void ColorDefineObjectHide() {

        // Passing true includes inactive children, so every definition object is deactivated,
        // whether or not it matched a type.
        var objects = GetComponentsInChildren<UIBaseColorDefine>(true);
        foreach ( var component in objects) {
            component.gameObject.SetActive(false);
        }
    }
}
