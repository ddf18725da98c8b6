/*
 * Asks whether to create a transfer code and reports the answer through a CloseParameter returned
 * from Close.
 */
using System;
using UnityEngine;

/// <summary>
/// メニューダイアログ. 引き継ぎコード出力の確認.
/// </summary>
public class TransportOutputCheckWindow : MenuDialogBase
{
	public class OpenParameter
	{
	}

	////////////////////////////////////////////////////////////////////////////////////////////

	private DialogParameter.CloseParameter m_CloseParameter;

	////////////////////////////////////////////////////////////////////////////////////////////

	/**
	 * ダイアログオープン.
	 */
	public override void Open(System.Object arg)
	{
		base.Open(arg);

		this.m_CloseParameter = new DialogParameter.CloseParameter();
		// No is the default, so the answer stays No unless OnOutputButton runs.
		this.m_CloseParameter.Result = DialogParameter.ResultType.No;
	}

	/**
	 * 閉じる処理.
	 */
	public override System.Object Close()
	{
		base.Close();

		return this.m_CloseParameter;
	}

	/**
	 * ダイアログ固有の追加パラメータを受け取る処理.
	 */
	protected override void SetCustomParam(System.Object arg)
	{
		base.SetCustomParam(arg);
	}

	/**
	 * Cnaselボタンを選択.
	 */
	public void OnCnaselButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
		this.m_CloseParameter.Result = DialogParameter.ResultType.No;
	}

	/**
	 * はいボタンを選択.
	 */
	public void OnOutputButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
		// Yes makes the opener's OutputCheckClose start the code creation request.
		this.m_CloseParameter.Result = DialogParameter.ResultType.Yes;
	}
}
