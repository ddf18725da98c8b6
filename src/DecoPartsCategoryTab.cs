/*
 * A category tab button for the deco parts list. Setup caches the Button on the same object, fills
 * the label from the category, and stores a callback that OnClickButton forwards to. TabColor
 * tints the button graphic. Setup must run before TabColor or a click has any effect.
 */
using UnityEngine;

public class DecoPartsCategoryTab : MonoBehaviour
{
    /// <summary> カテゴリー種別 </summary>
    [SerializeField]
    private DecopartsDefs.Category m_CategoryType = DecopartsDefs.Category.All;
    /// <summary> 名称テキスト </summary>
    [SerializeField]
    private UnityEngine.UI.Text m_TabTextName = null;
    /// <summary> タブのボタン </summary>
    private UnityEngine.UI.Button m_TabButton = null;
    /// <summary> タブ押下時の処理（親のコンテナが保持） </summary>
    private System.Action<DecoPartsCategoryTab> m_ClickCallback = null;
    #region プロパティ
    /// <summary>
    /// タブの色
    /// </summary>
    public Color TabColor 
    {
        get 
        {
            // Before Setup has cached the Button, reads report white and writes are ignored.
            if (m_TabButton == null) { return Color.white; }
            return m_TabButton.targetGraphic.color;
        }
        set 
        {
            if (m_TabButton != null)
            {
                m_TabButton.targetGraphic.color = value;
            }
        }
    }

    /// <summary>
    /// パーツのカテゴリー種別
    /// </summary>
    /// <remarks>値の変更は本クラスのインスタンス生成時とする</remarks>
    public DecopartsDefs.Category Category { get { return m_CategoryType; } }
    #endregion 
    #region 公開メソッド
    /// <summary>
    /// インスタンス生成直後の初期化
    /// </summary>
    /// <param name="clickCallback"></param>
    public void Setup(System.Action<DecoPartsCategoryTab> clickCallback)
    {
        if (m_TabButton == null)
        {
            m_TabButton = this.GetComponent<UnityEngine.UI.Button>();
        }

        if (m_TabTextName != null)
        {
            // カテゴリー名称取得
            m_TabTextName.text = MenuUtility.GetDecoPartsCategoryName(m_CategoryType);
        }

        this.m_ClickCallback = clickCallback;
    }

    /// <summary>
    /// タブ押下処理
    /// </summary>
    public void OnClickButton()
    {
        // During an active tutorial, only the tab whose shown label equals this literal passes
        // through; every other tab click is swallowed, so the check depends on the label text
        // Setup wrote.
        if (TutorialManager.Instance.IsNowEnableTutorial())
        {
            // 「チュートリアル中限定で表示されるタブ」の表示文言と一致する場合は、続行する
            if (this.m_TabTextName.text != "すべて")
            {
                return;
            }
        }

        if (this.m_ClickCallback != null)
        {
            this.m_ClickCallback(this);
        }
    }
    #endregion
}
