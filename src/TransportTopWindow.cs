/*
 * Drives both transfer flows through chained dialogs and server requests. Creating a code goes
 * from OnOutputButton to the output confirm dialog; on Yes it sends the create request and, when a
 * non-empty code comes back, opens the output result dialog. Using a code goes from OnInputButton
 * to the input dialog; on Yes it sends the check request, and a found account opens the input
 * confirm dialog. That dialog's Yes sends the input request, and on success the entered display id
 * is stored and saved before the input result dialog opens. Each request coroutine gets a handle,
 * polls it once per frame, reads the response, and destroys the handle on both success and
 * failure.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// メニューダイアログ. トップウィンドウ.
/// </summary>
public class TransportTopWindow : MenuDialogBase
{
	/// <summary>
	/// Its constructor passes fixed values to the base parameter, so callers only fill the two
	/// extra fields.
	/// </summary>
	public class OpenParameter : DialogParameter.OpenParameter
	{
		/** ヘッダー制御側でアンロックUIを表示するスクリプト */
		public FullDialogHeaderController FullDialogHeader;

		/** 背景オブジェクト用 */
		public Action<bool> BaseObjectsDisplay;

		/**
		 * コンストラクタ.
		 */
		public OpenParameter()
			: base(
				string.Empty,
				string.Empty,
				null,
				null,
				TextAnchor.UpperCenter)
		{
			// 処理なし
		}
	}


	////////////////////////////////////////////////////////////////////////////////////////////

	/* オープン時に渡されるパラメータ */
	public TransportTopWindow.OpenParameter m_CustomParam = null;


    ////////////////////////////////////////////////////////////////////////////////////////////
    // overrides MenuDialogBase.
    ////////////////////////////////////////////////////////////////////////////////////////////

	/**
	 * ダイアログオープン.
	 */
	public override void Open(System.Object arg)
	{
		base.Open(arg);
	}

	/**
	 * 閉じる処理.
	 */
	public override System.Object Close()
	{
		base.Close();

		// No result object is returned, so this dialog's opener receives null.
		return null;
	}

	/**
	 * ダイアログ固有の追加パラメータを受け取る処理.
	 */
	protected override void SetCustomParam(System.Object arg)
	{
		base.SetCustomParam(arg);
	}

	////////////////////////////////////////////////////////////////////////////////////////////
	// private method.
	////////////////////////////////////////////////////////////////////////////////////////////

	/**
	 * [ API ] >>
	 */
	private void OpenOutputCheck()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
			MenuDialogId.TransportOutputCheck,
			OutputCheckClose,
			null
			, true);
	}

	// 引継ぎコード出力確認ダイアログを閉じる際のハンドラ
	private void OutputCheckClose(System.Object arg)
	{
		DialogParameter.CloseParameter result = arg as DialogParameter.CloseParameter;
		// Any answer other than Yes, including a missing result object, ends the flow here.
		if (result == null || result.Result != DialogParameter.ResultType.Yes)
		{
			return;
		}
		this.StartCoroutine(this.CallHandOverCodeCreate());
	}

	/**
	 * [ API ] <<
	 */
	private void OpenInput()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
			MenuDialogId.TransportInput,
			InputClose,
			null
			, true);
	}

	// 引継ぎコード入力ダイアログを閉じる際のハンドラ
	private void InputClose(System.Object arg)
	{
		TransportInputWindow.CloseParameter result = arg as TransportInputWindow.CloseParameter;
		if (result == null || result.Result != DialogParameter.ResultType.Yes)
		{
			return;
		}
		// サーバーに問い合わせ
		this.StartCoroutine(this.CallHandOverCodeCheck(result.UserId, result.SerialCode));
	}

	// 引継ぎコード確認ダイアログを閉じる際のハンドラ
	private void InputCheckClose(System.Object arg)
	{
		TransportInputCheckWindow.CloseParameter result = arg as TransportInputCheckWindow.CloseParameter;
		// The code and display id are the values CallHandOverCodeCheck passed into the confirm
		// dialog.
		if (result == null || result.Result != DialogParameter.ResultType.Yes)
		{
			return;
		}

		// 引継ぎ実行
		this.StartCoroutine(this.CallHandOverCodeInput(result.SerialCode, result.DisplayId));
	}

	/**
	 * API呼び出し.
	 */
	private IEnumerator CallHandOverCodeCreate()
	{
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance == null) {
			yield break;
		}

		string serialCode = string.Empty;

		// The code is requested for the display id kept in the local profile.
		string userId = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserDisplayID;
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestHandOverCodeCreate(userId));
		// A zero handle means no request was sent; serialCode then stays empty and no dialog
		// opens.
		if(handle != 0)
		{
			// Yielding null waits one frame between checks, so the frame is not held while the
			// request runs.
			while (App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle) == false)
			{
				yield return null;
			}
			NetworkRequestHandOverCodeCreate res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestHandOverCodeCreate;
			if (res != null && res.response.result_code == 0)
			{
				serialCode = res.response.serial_code;
				// The handle is destroyed only after the serial code has been read from the
				// response.
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
			}
			else
			{
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
				// A failed or missing response ends the coroutine without showing any dialog.
				yield break;
			}
		}

		yield return null;
			
		if (string.IsNullOrEmpty(serialCode) == false)
		{
			TransportOutputResultWindow.OpenParameter customParam = new TransportOutputResultWindow.OpenParameter();
			customParam.SerialCode = serialCode;
			// The result dialog's own parameter travels as the fourth constructor argument.
			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter("", "", null, customParam, TextAnchor.UpperCenter);
			
			// With no close callback, nothing follows the result dialog.
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
				MenuDialogId.TransportOutputResult,
				null,
				openParam
				, true);
		}
	}

	private IEnumerator CallHandOverCodeCheck(string userId, string serialCode)
	{
		string name = string.Empty;
		int rank = 0;

		// The user id and code are sent exactly as they were typed in the input dialog.
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestHandOverCodeCheck(userId, serialCode));

		if (handle != 0) {
			while (App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle) == false)
			{
				yield return null;
			}
			NetworkRequestHandOverCodeCheck res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestHandOverCodeCheck;
			if (res != null && res.response.result_code == 0)
			{
				if (res.response.user_info != null)
				{
					name = res.response.user_info.user_name;
					rank = res.response.user_info.user_level;
				}
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
			}
			else
			{
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
				yield break;
			}
		}

		yield return null;

		// Both a name and a level above zero are needed; a success whose user_info is null leaves
		// name empty and rank 0, so no confirm dialog opens.
		if (string.IsNullOrEmpty(name) == false && rank > 0)
		{
			TransportInputCheckWindow.OpenParameter customParam = new TransportInputCheckWindow.OpenParameter();
			// The entered code and id are carried along so InputCheckClose can send them in the
			// final request.
			customParam.SerialCode = serialCode;
			customParam.DisplayId = userId;
			customParam.UserName = name;
			customParam.UserLevel = rank;
			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter("", "", null, customParam, TextAnchor.UpperCenter);

			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
				MenuDialogId.TransportInputCheck,
				InputCheckClose,
				openParam
				, true);
		}
	}

	private IEnumerator CallHandOverCodeInput(string serialCode, string displayId)
	{
		bool success = false;

		// The arguments go as (serialCode, displayId), the reverse of the check request's order.
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestHandOverCodeInput(serialCode, displayId));

		if (handle != 0) {
			while (App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle) == false)
			{
				yield return null;
			}
			NetworkRequestHandOverCodeInput res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestHandOverCodeInput;
			if (res != null && res.response.result_code == 0)
			{
				success = true;
				// The local profile switches to the entered display id and is saved before the
				// result dialog appears.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserDisplayID = displayId;
				App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();

				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
			}
			else
			{
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
				yield break;
			}
		}

		if (success)
		{
			// The result dialog's only button loads the title scene.
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
				MenuDialogId.TransportInputResult,
				null,
				null
				, true);
		}

		yield return null;
	}

	////////////////////////////////////////////////////////////////////////////////////////////
	// button control.
	////////////////////////////////////////////////////////////////////////////////////////////

	/**
	 * はいボタンを選択.
	 */
	public void OnOutputButton()
	{
		// This only opens the confirm dialog; the request waits for a Yes there.
		OpenOutputCheck();
	}

	/**
	 * Inputボタンを選択.
	 */
	public void OnInputButton()
	{
		OpenInput();
	}
}
