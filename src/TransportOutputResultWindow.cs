/*
 * Displays the player's display id and a newly created transfer code; SetCustomParam fills both
 * texts, and the close button only closes the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メニューダイアログ. 引き継ぎコード出力結果.
/// </summary>
public class TransportOutputResultWindow : MenuDialogBase
{
	public class OpenParameter
	{
		/** 移行コード:表示用 */
		public string SerialCode;
	}

	////////////////////////////////////////////////////////////////////////////////////////////

	[SerializeField]
	private Text m_UserIdText;

	[SerializeField]
	private Text m_SerialCodeText;

	////////////////////////////////////////////////////////////////////////////////////////////

	/**
	 * ダイアログ固有の追加パラメータを受け取る処理.
	 */
	protected override void SetCustomParam(System.Object arg)
	{
		base.SetCustomParam(arg);

		OpenParameter param = arg as OpenParameter;
		if (param == null)
		{
			return;
		}

		// The id is read from the locally stored profile rather than from the parameter, and the
		// text is left unset when UserDataManager has no instance.
		if (this.m_UserIdText != null && App.SingletonMonoBehaviour<UserDataManager>.Instance != null)
		{
			m_UserIdText.text = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserDisplayID;
		}

		if (this.m_SerialCodeText != null)
		{
			// The code comes from CallHandOverCodeCreate in TransportTopWindow.
			this.m_SerialCodeText.text = param.SerialCode;
		}
	}

	/**
	 * Closeボタンを選択.
	 */
	public void OnCloseButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}
}
