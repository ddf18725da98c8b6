/*
 * A single-button dialog built on MenuDialogBase: after the base Open lays the window out, it
 * moves to a stored world position, starts a coroutine that optionally rescales the description by
 * row length and then widens the window and button to fit, and resets its close result to No. Only
 * the decide button turns the result into Yes; Close hands back that CloseParameter object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 「はい」だけのダイアログ
/// </summary>
public class MenuDialogDecide : MenuDialogBase
{
	/// <summary>
	/// 改行箇所とみなされる文字列の数
	/// </summary>
	private const int RowCharaMax = 20;

	/// <summary>
	/// ウィンドウ背景
	/// </summary>
	[SerializeField]
	private Image		m_WindowBackground;
	/// <summary>
	/// 通常時メッセージ範囲
	/// </summary>
	[SerializeField]
	private RectTransform	m_DefaultMessageRange;
	/// <summary>
	/// 通常時ボタン範囲
	/// </summary>
	[SerializeField]
	private RectTransform 	m_DefaultButtonTextRange;
	/// <summary>
	/// 決定ボタン
	/// </summary>
	[SerializeField]
	private Button 		m_DecideButton;
	/// <summary>
	/// 決定ボタンのテキスト
	/// </summary>
	[SerializeField]
	private Text		m_DecideButtonText;

	/// <summary>
	/// World position applied on every Open; SetCustomParam replaces it only when a Parent is
	/// given, otherwise the last value (Vector3.zero on a new instance) is kept.
	/// </summary>
	private Vector3		m_DispPos;
	/// <summary>閉じる時のパラメータ</summary>
	private DialogParameter.CloseParameter m_CloseParam;

	/// <summary>
	/// When false, Setup goes straight to resizing with the text as set.
	/// </summary>
	private bool 		m_RescaleRowText = true;

	/// <summary>
	/// メッセージが表示される前に呼び出される
	/// </summary>
	public override void Open(object arg)
	{
		base.Open(arg);
		this.transform.position = m_DispPos;
		StartCoroutine(Setup());

		// A fresh object on each open, so results handed out by earlier Close calls are left
		// alone; it reads No until the decide button sets Yes.
		m_CloseParam = new DialogParameter.CloseParameter();
		m_CloseParam.Result = DialogParameter.ResultType.No;
	}

	/// <summary>
	/// ダイアログが閉じる時に呼ばれる
	/// </summary>
	public override object Close()
	{
		base.Close();
		return m_CloseParam;
	}

	/// <summary>
	/// 追加で設定する。各ウィンドウにあわせて。
	/// </summary>
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);

		var param = arg as OpenParameter;
		if (param == null) {
			return;
		}

		if (m_DecideButtonText != null) {
			m_DecideButtonText.text = param.ButtonName;
		}

		if (param.Parent != null) {
			//centerscreen特別必要ないのでここで設定する。
			m_DispPos = param.Parent.transform.position;
		}

		if (m_DescriptionText != null) {
			m_DescriptionText.fontSize = param.MessageFontSize;
		}

		m_RescaleRowText = param.RescaleByRowCharaMax;
	}

	/// <summary>
	/// 再設定処理
	/// </summary>
	private IEnumerator Setup()
	{
		string message = m_DescriptionText.text;

		//改行を考慮して文字サイズの変更
		if (m_RescaleRowText) {
			// Waits for the text resizing to finish so Resize and ButtonResize read the final
			// preferred sizes.
			yield return StartCoroutine(MenuUtility.SetTextAndRowSize(m_DescriptionText, RowCharaMax, message));
		}
		Resize();
		ButtonResize();
	}

	/// <summary>
	/// サイズ調整する
	/// </summary>
	private void Resize()
	{
		if (m_DefaultMessageRange == null) {
			return;
		}
		Vector2 m_MessageRange = m_DefaultMessageRange.sizeDelta;

		float messageHeight = 0f;
		if (m_DescriptionText != null) {
			messageHeight = m_DescriptionText.preferredHeight;
		}
		if (m_WindowBackground != null) {
			// Example: default message range 200 high and text needing 260 grow the window by 60;
			// text that fits leaves it unchanged, and it never shrinks here.
			float diff = messageHeight - m_MessageRange.y;
			if (diff > 0f) {
				//拡張分引いてしまう）
				Vector2 windowSize = m_WindowBackground.rectTransform.sizeDelta;
				windowSize.y += diff;
				m_WindowBackground.rectTransform.sizeDelta = windowSize;
			}
		}
	}

	/// <summary>
	/// ボタンのサイズ調整
	/// </summary>
	private void ButtonResize()
	{
		if (m_DefaultButtonTextRange == null || m_DecideButton == null || m_DecideButtonText == null) {
			return;
		}
		Vector2 buttonSize = m_DefaultButtonTextRange.sizeDelta;

		float textWidth = m_DecideButtonText.preferredWidth;
		// Same rule for width: a 160-wide default text area and a 190-wide label widen the button
		// image by 30.
		float diff = textWidth - buttonSize.x;

		if (diff > 0f) {
			Vector2 WindowSize = m_DecideButton.image.rectTransform.sizeDelta;
			WindowSize.x += diff;
			m_DecideButton.image.rectTransform.sizeDelta = WindowSize;
		}
	}

	/// <summary>
	/// はいボタンがクリックされた
	/// </summary>
	public void OnClickButtonOK()
	{
		//ボタン開放
		MenuDialogManager.Instance.CloseDialog(this);

		m_CloseParam.Result = DialogParameter.ResultType.Yes;
	}

	/// <summary>
	/// 閉じるボタンがクリックされた。
	/// </summary>
	public void OnCloseButton()
	{
		MenuDialogManager.Instance.CloseDialog(this);

		//ボタンを押していない時
		m_CloseParam.Result = DialogParameter.ResultType.No;
	}

	/// <summary>
	/// ダイアログの引数用オブジェクト
	/// </summary>
	public class OpenParameter
	{
		/// <summary>
		/// ボタンの名前
		/// </summary>
		public string ButtonName;
		/// <summary>
		/// 邪魔だがCenterScreen用
		/// </summary>
		public GameObject Parent;
		/// <summary>
		/// メッセージの大きさを文字数で変えるか
		/// </summary>
		public bool		RescaleByRowCharaMax = true;
		/// <summary>
		/// メッセージのフォントサイズ(0指定なしで通常時)
		/// </summary>
		public int 		MessageFontSize = 30;
	}
}
