/*
 * Shows the price a deco part sold for. The close button records an Ok result and closes this
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class DecoPartsSellResultWindow : MenuDialogBase
{
    #region class / enum
    public class OpenParameter
    {
        public int Price;               // 売値
    }
    #endregion class / enum

    #region UI
    [SerializeField]
    private Text m_PriceText;
    #endregion UI

    #region member variable
    /// <summary>
    /// Holds the result that the close button fills in.
    /// </summary>
    private DialogParameter.CloseParameter m_CloseParameter = new DialogParameter.CloseParameter();
    #endregion member variable

    #region public methods
    /// <summary>
    /// ダイアログを開く。
    /// </summary>
    /// <param name="arg"></param>
    public override void Open(object arg)
    {
        base.Open(arg);
    }
    #endregion public methods

    #region callbacks
    /// <summary>
    /// カスタムパラメーターをセットする。
    /// </summary>
    /// <param name="arg"></param>
    protected override void SetCustomParam(object arg)
    {
        base.SetCustomParam(arg);

        OpenParameter openParameter = arg as OpenParameter;
        if (openParameter == null)
        {
            // Any other argument type leaves the price text as it is in the prefab.
            return;
        }

        if (m_PriceText != null)
        {
            // Shows the price as a plain integer.
            m_PriceText.text = openParameter.Price.ToString();
        }
    }

    /// <summary>
    /// 閉じるボタンが押された。
    /// </summary>
    public void OnCloseButton()
    {
        // The result is set before CloseDialog, so it is already Ok by the time the dialog closes.
        m_CloseParameter.Result = DialogParameter.ResultType.Ok;
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }
    #endregion callbacks
}
