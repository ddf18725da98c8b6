/*
 * Collects a user id and a transfer code from two input fields and hands them back as a
 * CloseParameter. Open creates a new CloseParameter each time. The close and Android back paths
 * set Result to No, while the decide button sets Yes and copies the field texts. Close returns the
 * object to the opener's callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メニューダイアログ. 引き継ぎコード入力.
/// </summary>
public class TransportInputWindow : MenuDialogBase
{
	public class OpenParameter
	{
	}

	public class CloseParameter : DialogParameter.CloseParameter
	{
		/** ユーザーID */
		public string UserId;
		/** 引き継ぎコード */
		public string SerialCode;
	}

	////////////////////////////////////////////////////////////////////////////////////////////

	/* Input UI */
	[SerializeField]
	private InputField m_IndexInputField = null;

	[SerializeField]
	private InputField m_CodeInputField = null;

	//----------------------------------------------------------------

	/** クローズ時に設定するパラメータ */
	private CloseParameter m_CloseParam = null;

	////////////////////////////////////////////////////////////////////////////////////////////
	// MenuDialogBase. ALL OverWrite for Callback.
	////////////////////////////////////////////////////////////////////////////////////////////

	/**
	 * ダイアログオープン.
	 */
	public override void Open(System.Object arg)
	{
		base.Open(arg);

		// Replacing the object on every Open keeps the result and text from an earlier opening out
		// of this one.
		this.m_CloseParam = new CloseParameter();
	}

	/**
	 * 閉じる処理.
	 */
	public override System.Object Close()
	{
		base.Close();

		return this.m_CloseParam;
	}

	/**
	 * ダイアログ固有の追加パラメータを受け取る処理.
	 */
	protected override void SetCustomParam(System.Object arg)
	{
		base.SetCustomParam(arg);

		// このダイアログは引数無し
	}

	/// <summary>
	/// The Android back key acts like the close button, so it also reports No.
	/// </summary>
	public override void OnAndroidBackButton()
	{
		base.OnAndroidBackButton();
		this.OnCloseButton();
	}

	/**
	 * ダイアログ Close ボタンの入力ハンドル.
	 */
	public void OnCloseButton()
	{
		this.m_CloseParam.Result = DialogParameter.ResultType.No;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}


	/**
	 * 決定ボタンの入力ハンドル.
	 */
	public void OnInputButton()
	{

		this.m_CloseParam.Result = DialogParameter.ResultType.Yes;

		// An unassigned field leaves its value null; the text is passed as typed, with no trimming
		// or checks.
		if (m_IndexInputField != null)
		{
			m_CloseParam.UserId = m_IndexInputField.text;
		}

		if (this.m_CodeInputField != null)
		{
			this.m_CloseParam.SerialCode = m_CodeInputField.text;
		}
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}
}
