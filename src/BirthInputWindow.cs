/*
 * Collects a birth year and month from two dropdowns and hands them back to whoever opened the
 * dialog. Initialize fills the dropdowns. Each change handler parses the shown text into
 * m_BirthYear or m_BirthMonth, then runs JudgeInputEnd to enable or disable the register button.
 * Pressing register opens a yes/no confirmation. Only a Yes copies the values into m_CloseParam
 * and closes this dialog, and Close returns m_CloseParam. SetCustomParam must have run before that
 * confirmation, because the callback writes into the object it creates.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 誕生日入力ダイアログ
/// </summary>
public class BirthInputWindow : MenuDialogBase
{
	#region Parameter

	///	<summary>
	/// 誕生日確認ダイアログで使用するOpenパラメータ
	/// </summary>
	public class OpenParameter : DialogParameter.OpenParameter
	{
		public OpenParameter() : base(string.Empty, string.Empty, null, null, TextAnchor.UpperCenter) { }
	}

	/// <summary>
	/// 誕生日確認ダイアログで使用するCloseパラメータ
	/// </summary>
	public class CloseParameter : DialogParameter.CloseParameter
	{
		/// <summary>
		/// Stays No, with year and month left at 0, unless the confirmation callback receives Yes.
		/// </summary>
		public DialogParameter.ResultType Result;
		public int BirthYear;	//!< 入力された年
		public int BirthMonth;	//!< 入力された月
	}

	#endregion

	/// <summary>
	/// 登録ボタン
	/// </summary>
	[SerializeField]
	private Button m_RegistButton;

	/// <summary>
	/// 入力プルダウン 年
	/// </summary>
	[SerializeField]
	private Dropdown m_DropDownYear;

	/// <summary>
	/// 入力テキスト 年
	/// </summary>
	[SerializeField]
	private Text m_YearText;

	/// <summary>
	/// 入力プルダウン 月
	/// </summary>
	[SerializeField]
	private Dropdown m_DropDownMonth;

	/// <summary>
	/// 入力テキスト 月
	/// </summary>
	[SerializeField]
	private Text m_MonthText;

	/// <summary>
	/// 終了コールパラメータ
	/// </summary>
	private CloseParameter m_CloseParam = null;

	// 入力の範囲の始点と終点
	private int m_YearStart = 1916;
	/// <summary>
	/// These bounds are used twice: to build the dropdown options and again in JudgeInputEnd, so a
	/// parsed value outside them keeps the button disabled.
	/// </summary>
	private int m_YearEnd = 2015;
	private int m_MonthStart = 1;
	private int m_MonthEnd = 12;

	// 入力された数値
	private int m_BirthYear = 0;
	/// <summary>
	/// Zero means nothing chosen yet; picking the blank first option of a dropdown brings the value
	/// back to 0.
	/// </summary>
	private int m_BirthMonth = 0;

	//初期化
	protected override void Initialize()
	{

		//登録ボタンは入力できるまでOFFにしておく
		if (m_RegistButton != null)
		{
			// Starts disabled so RegistConfirmFlow cannot start before both values pass
			// JudgeInputEnd.
			m_RegistButton.interactable = false;
		}

		//年を入力するプルダウンに数字を追加する
		if (m_DropDownYear != null)
		{
			// The first option has no text, so the dropdown starts with nothing chosen. Years
			// follow from newest to oldest, so index 1 holds m_YearEnd and the last index holds
			// m_YearStart.
			List<Dropdown.OptionData> listOpt = new List<Dropdown.OptionData>();
			Dropdown.OptionData optionData = new Dropdown.OptionData();
			listOpt.Add(optionData);
			for (int i = m_YearEnd; i >= m_YearStart; i--)
            {
				optionData = new Dropdown.OptionData();
                optionData.text = i.ToString();
                listOpt.Add(optionData);
			}
            m_DropDownYear.options = listOpt;
		}

		//月を入力するプルダウンに数字を追加する
		if (m_DropDownMonth != null)
		{
			// Same blank-first layout as the years, then months 1 to 12 in ascending order: 13
			// options, where index n shows month n.
			List<Dropdown.OptionData> listOpt = new List<Dropdown.OptionData>();
			Dropdown.OptionData optionData = new Dropdown.OptionData();
			listOpt.Add(optionData);
			for (int i = m_MonthStart; i <= m_MonthEnd; i++)
			{
				optionData = new Dropdown.OptionData();
				optionData.text = i.ToString();
				listOpt.Add(optionData);
			}
			m_DropDownMonth.options = listOpt;
		}

	}

	// 開く
	public override void Open(object arg)
	{
		base.Open(arg);
	}

	// 終了コールを返す
	public override object Close()
	{
		base.Close();
		// Returns the object built in SetCustomParam, or null if that never ran.
		return m_CloseParam;
	}

	// パラメータを初期化する
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		// コール用のパラメータを初期化する
		m_CloseParam = new CloseParameter();
		m_CloseParam.Result = DialogParameter.ResultType.No;
		m_CloseParam.BirthYear = 0;
		m_CloseParam.BirthMonth = 0;
	}

	/// <summary>
	/// 登録するか判定する
	/// </summary>
	private void JudgeInputEnd()
	{
		// Runs after every dropdown change, so setting either dropdown back to its blank option
		// disables the button again; a year of 1990 with month 0 also stays disabled.
		if (m_RegistButton == null)
		{
			return;
		}
		//年と月が入力できたら、登録ボタンを表示する。
		if (m_BirthYear > 0 && m_BirthYear >= m_YearStart && m_BirthYear <= m_YearEnd 
			&& m_BirthMonth > 0 && m_BirthMonth >= m_MonthStart && m_BirthMonth <= m_MonthEnd )
		{
			m_RegistButton.interactable = true;
		}
		else
		{
			m_RegistButton.interactable = false;		
		}
	}


	/// <summary>
	/// 年のプルダウンリスト変更
	/// </summary>
	public void OnValueChangeYear()
	{
		// Reads the dropdown's displayed text rather than its index, so the blank option gives an
		// empty string and resets the year to 0.
		if (m_YearText != null && !string.IsNullOrEmpty(m_YearText.text))
		{
			// If parsing fails, m_BirthYear also ends up 0, because TryParse writes 0 to its out
			// value on failure.
			if (Int32.TryParse(m_YearText.text, out m_BirthYear))
			{
				Debug.Log("Birth Year Set : " + m_BirthYear.ToString());
			}
		}
		else
		{
			m_BirthYear = 0;
		}
		JudgeInputEnd();
	}

	/// <summary>
	/// 月のプルダウンリスト変更
	/// </summary>
	public void OnValueChangeMonth()
	{
		// Follows the same parsing rules as the year handler.
		if (m_MonthText != null && !string.IsNullOrEmpty(m_MonthText.text))
		{
			if (Int32.TryParse(m_MonthText.text, out m_BirthMonth))
			{
				Debug.Log("Birth Month Set : " + m_BirthMonth.ToString());
			}
		}
		else
		{
			m_BirthMonth = 0;
		}
		JudgeInputEnd();
	}

	/// <summary>
	/// 登録ボタンタップ
	/// </summary>
	public void OnClickRegist()
	{
		StartCoroutine(RegistConfirmFlow());
	}

	/// <summary>
	/// 誕生日登録確認フロー
	/// </summary>
	private IEnumerator RegistConfirmFlow()
	{
		// 次の処理に進むか
		bool isOpen = true;
		// Both flags are set by the confirmation callback; the loop below checks isOpen once per
		// frame until that callback has run.
		bool isOK = false;

		// 確認ダイアログ用のオープンパラメータを生成する
		MenuDialogTwoButtons.OpenParameter customParam = new MenuDialogTwoButtons.OpenParameter();
		customParam.Parent = gameObject;
		customParam.YesButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 101);
		customParam.NoButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 102);

		string strTitle = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1405001) ;
		string strYear = m_BirthYear.ToString() + App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1404005);
		string strMonth = m_BirthMonth.ToString() + App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1404006);
		string strReminder =  App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1405002);
		// The message is the year and the month, each followed by a master text suffix, then
		// another master text, a blank line and the reminder text.
		string strMessage = strYear + strMonth + App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1405003) + "\r\n\r\n" + strReminder;

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(strTitle, strMessage, null, customParam, TextAnchor.UpperCenter);
		MenuDialogManager.OnDialogClose callback = (arg) =>
		{
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			// Any answer other than Yes only ends the wait: m_CloseParam is left unchanged and
			// this dialog stays open for another try.
			if (closeParam.Result != DialogParameter.ResultType.Yes)
			{
				isOpen = false;
				return;
			}
			m_CloseParam.Result = DialogParameter.ResultType.Yes;
			m_CloseParam.BirthYear = m_BirthYear;
			m_CloseParam.BirthMonth = m_BirthMonth;
			isOpen = false;
			isOK = true;
		};
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, callback, openParam, true);

		while (isOpen)
		{
			yield return null;
		}

		if (isOK)
		{
			// This dialog closes only after a Yes, once the confirmation dialog has reported back.
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
		}

	}

	/// <summary>
	/// 閉じるボタンタップ
	/// </summary>
	public void OnClickClose()
	{
		// Closes without touching m_CloseParam, so the caller receives Result No with 0 for both
		// year and month.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}


}
