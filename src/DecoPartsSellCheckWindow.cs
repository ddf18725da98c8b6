/*
 * A yes/no dialog that reports the choice as a CloseParameter. Open creates a fresh result, the
 * decide button sets Yes, and the cancel and Android back buttons set No. Each button closes the
 * dialog through MenuDialogManager, and Close then returns the result.
 */
using UnityEngine;

// 売却確認ウィンドウ
public class DecoPartsSellCheckWindow : MenuDialogBase
{
    // クローズ引数
    private DialogParameter.CloseParameter m_CloseParam;


    // オープンオーバーライド
    public override void Open(object arg)
    {
        base.Open(arg);

        // A new object is made on every Open, so a reopened dialog does not return the previous
        // choice.
        m_CloseParam = new DialogParameter.CloseParameter();
    }


    // クローズオーバーライド
    public override object Close()
    {
        base.Close();

        return m_CloseParam;
    }


    // AndroidのBackボタン処理
    public override void OnAndroidBackButton()
    {
        base.OnAndroidBackButton();

        // Backボタンのトリガー
        OnCancelButton();
    }


    // 決定ボタン
    public void OnDecideButton()
    {
        m_CloseParam.Result = DialogParameter.ResultType.Yes;

        // ウィンドウ閉じる
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }


    // キャンセルボタン
    public void OnCancelButton()
    {
        m_CloseParam.Result = DialogParameter.ResultType.No;

        // ウィンドウ閉じる
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }


    // 開く引数の定義
    public class OpenParameter
    {
        // ID
        public int UniqueId;
    }
}
