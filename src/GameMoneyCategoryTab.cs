/*
 * Represents one currency category tab. Setup caches the Button and MenuTab on the same GameObject
 * and stores a click callback, and OnClickButton passes the tab itself to that callback so the
 * owner can read its Category. Clicks are ignored until Setup runs and whenever
 * SetTabInteractive(false) was last called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲーム内通貨用カテゴリタブ
/// </summary>
public class GameMoneyCategoryTab : MonoBehaviour
{
    [SerializeField]
    private Text	m_TabTextName = null;

    [SerializeField]
    private MenuDefs.ShopType m_CategoryType = MenuDefs.ShopType.Gem;	//タブのカテゴリ指定

    private Button m_TabButton = null;
    private Action<GameMoneyCategoryTab> m_ClickAction = null;
    private MenuTab m_MenuTab = null;

    /// <summary>
    /// タブの色
    /// </summary>
    public Color TabColor
    {
        // Without a cached Button the getter returns white and the setter does nothing; both go
        // through the button's target graphic.
        get { return (m_TabButton != null) ? m_TabButton.targetGraphic.color : Color.white; }
        set { if (m_TabButton != null) { m_TabButton.targetGraphic.color = value; } }
    }

    /// <summary>
    /// カテゴリー
    /// </summary>
    public MenuDefs.ShopType Category
    {
        get { return m_CategoryType; }
    }

    /// <summary>
    /// False until Setup. This flag only gates OnClickButton and does not change the Button's
    /// interactable state.
    /// </summary>
    bool m_IsInteractive;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Setup(Action<GameMoneyCategoryTab> clickCallback)
    {
        // The component lookups run only while the cached fields are null; later calls just
        // replace the callback and re-enable clicks.
        if (m_TabButton == null)
        {
            m_TabButton = GetComponent<Button>();  
        }

        if (m_MenuTab == null)
        {
            m_MenuTab = GetComponent<MenuTab>();
        }

        m_ClickAction = clickCallback;

        m_IsInteractive = true;
    }

    /// <summary>
    /// タブ切り替え
    /// </summary>
    public void ChangeTabColor()
    {
        if (m_MenuTab != null)
        {
            m_MenuTab.ClickColorChangeAction();
        }
    }

    /// <summary>
    /// ボタンを押すことができるか
    /// </summary>
    public void SetTabInteractive(bool state)
    {
        m_IsInteractive = state;
    }

    //==========================================
    /// <summary>
    /// ゲーム内通貨用Tabボタン押したとき
    /// </summary>
    public void OnClickButton()
    {
        // 押すことができないときはなし
        if (!m_IsInteractive)
        {
            return;
        }

        if(m_ClickAction != null)
        {
            m_ClickAction(this);
        }
    }
}
