/*
 * Shows an error for transfer code input; it takes no parameters, and its only action closes the
 * dialog through MenuDialogManager.
 */
using System;

/// <summary>
/// メニューダイアログ. 引き継ぎコード入力のエラー時ダイアログ.
/// </summary>
public class TransportInputErrorWindow : MenuDialogBase
{
	public class OpenParameter
	{
	}

	////////////////////////////////////////////////////////////////////////////////////////////

	/**
	 * ダイアログ固有の追加パラメータを受け取る処理.
	 */
	protected override void SetCustomParam(System.Object arg)
	{
		base.SetCustomParam(arg);
	}

	/**
	 * Closeボタンを選択.
	 */
	public void OnCloseButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}
}
