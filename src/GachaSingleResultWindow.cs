/*
 * Dialog that shows a single gacha result. SetCustomParam passes the open parameter's item to one
 * GachaItemDataDisplay, and OnOpenAnimEnd forwards only its first call to the base class. The
 * close and OK buttons both close the dialog through the menu dialog manager.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using MasterData;

public class GachaSingleResultWindow : MenuDialogBase
{
    /// <summary>
    /// 開く時のパラメタ
    /// </summary>
    public class OpenParameter
    {
        public GachaResultItemData ItemData;
    }

    #region SerializeField
    [SerializeField]
    private GachaItemDataDisplay    m_ItemDataDisplay = null;   //アイテム演出参照のためのもの
    [SerializeField]
    private Text                    m_CautionNoticeText = null; //確定演出のとき、提供割合を何回目に何回できるものか表記するためのもの
    #endregion

    /// <summary>
    /// Set after the first open-animation end and never reset in this class, so later calls on the
    /// same instance are ignored.
    /// </summary>
    private bool                    m_IsOpen    = false;

    private GachaSingleResultWindow.OpenParameter m_CustomParam;

    #region Functions

    // アニメーション終了後
    public override void OnOpenAnimEnd()
    {
        //２回目の呼び出しは無視する
        if (m_IsOpen)       
        {
            return;
        }
        base.OnOpenAnimEnd();

        m_IsOpen = true;
    }

    protected override void SetCustomParam(object arg)
    {
        base.SetCustomParam(arg);

        m_CustomParam = arg as GachaSingleResultWindow.OpenParameter;

        // A parameter of another type leaves the display unchanged.
        if (m_CustomParam == null)
        {
            return;
        }

        if (m_ItemDataDisplay != null)
        {
            m_ItemDataDisplay.Setup(m_CustomParam.ItemData);
        }

        bool isCautiom = false; //確定演出はまだ実装を行わない
        if (m_CautionNoticeText != null) { m_CautionNoticeText.gameObject.SetActive(isCautiom); }
    }
    #region UIAction

    //　閉じるボタン
    public void OnCloseButton()
    {
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }

    // ＯＫした場合
    public void OnOkButton()
    {
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }
    #endregion
    #endregion
}
