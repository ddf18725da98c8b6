/*
 * Reports a finished transfer; its only button loads the scene named TitleScene directly, instead
 * of closing the dialog through MenuDialogManager.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// メニューダイアログ. 引き継ぎコード入力の結果.
/// </summary>
public class TransportInputResultWindow : MenuDialogBase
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
	 * タイトルへ戻るボタンを選択.
	 */
	public void OnTitleButton()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("TitleScene");
	}
}
