/*
 * Asks the player to confirm a transfer by showing the account name and level found for an entered
 * code. SetCustomParam formats the player text and copies the code and display id into a
 * CloseParameter. The yes and no buttons set its Result and close the dialog, and Close returns
 * that same object to the opener's close callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メニューダイアログ. 引き継ぎコード入力の確認.
/// </summary>
public class TransportInputCheckWindow : MenuDialogBase
{
	public class OpenParameter
	{
		// ここより下の変数は引き継ぎコードから取得できる情報
		/** ユーザーレベル */
		public int UserLevel = 0;
		/** 引き継ぎコード */
		public string SerialCode = string.Empty;
		/** ユーザーID */
		public string DisplayId = string.Empty;
		/** ユーザー名 */
		public string UserName = string.Empty;
	}

	public class CloseParameter : DialogParameter.CloseParameter
	{
		/** 引き継ぎコード */
		public string SerialCode = string.Empty;
		/** ユーザーID */
		public string DisplayId = string.Empty;
	}

	////////////////////////////////////////////////////////////////////////////////////////////

	[SerializeField]
	private Text m_PlayerInfoText = null;

	//----------------------------------------------------------------

	/** クローズ時に設定するパラメータ */
	private CloseParameter m_CloseParam = null;

	////////////////////////////////////////////////////////////////////////////////////////////

	/**
	 * ダイアログオープン.
	 */
	public override void Open(System.Object arg)
	{
		base.Open(arg);

		// A CloseParameter already filled by SetCustomParam is kept; otherwise an empty one is
		// made so the buttons never write into null.
		if (this.m_CloseParam == null) {
			this.m_CloseParam = new CloseParameter();
		}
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

		OpenParameter param = arg as OpenParameter;
		if (param == null) {
			return;
		}

		if (this.m_PlayerInfoText != null) {
			string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(
				MasterDataManager.TextCategory.Home, 2206003, true);
			// The master-data text receives the user name as format argument 0 and the level as
			// format argument 1.
			this.m_PlayerInfoText.text = string.Format(text, param.UserName, param.UserLevel);
		}

		// A new object on each call stops values from an earlier parameter from carrying over.
		this.m_CloseParam = new CloseParameter();
		this.m_CloseParam.SerialCode = param.SerialCode;
		this.m_CloseParam.DisplayId = param.DisplayId;
	}

	/**
	 * いいえボタンを選択.
	 */
	public void OnCancelButton()
	{
		this.m_CloseParam.Result = DialogParameter.ResultType.No;

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	/**
	 * はいボタンを選択.
	 */
	public void OnDecideButton()
	{
		this.m_CloseParam.Result = DialogParameter.ResultType.Yes;

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}
}
