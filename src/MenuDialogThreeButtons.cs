using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 三つボタン型のダイアログ
/// </summary>
public class MenuDialogThreeButtons : MenuDialogBase
{
	/// <summary>
	/// ダイアログ開くときの引数
	/// </summary>
	public class OpenParameter : DialogParameter.OpenParameter
	{
		/// <summary>
		/// 左右のイチを変更必要かどうか
		/// </summary>
		public bool PositionChange;
		/// <summary>
		/// 親（座標だけ欲しいのにでかいかも）
		/// </summary>
		public GameObject Parent;
		/// <summary>
		/// メッセージのフォントサイズ(0指定なしで通常時)
		/// </summary>
		public int MessageFontSize = 30;
		/// <summary>
		///左のボタンの名前
		/// </summary>
		public string YesButtonName = string.Empty;
		/// <summary>
		///右のボタンの名前
		/// </summary>
		public string NoButtonName = string.Empty;
		/// <summary>
		/// ３つめのボタンの名前
		/// </summary>
		public string ThirdButtonName = string.Empty;

		public OpenParameter() : base(string.Empty, string.Empty, null, null, TextAnchor.UpperCenter) { }
	}

	/// <summary>
	/// ダイアログ閉じるときの引数
	/// </summary>
	public class CloseParameter : DialogParameter.CloseParameter
	{
		public CloseParameter () { }
	}

	/// <summary>
	/// ウィンドウ背景
	/// </summary>
	[SerializeField]
	private Image m_WindowBackground;
	/// <summary>
	/// 通常時メッセージ範囲
	/// </summary>
	[SerializeField]
	private RectTransform m_DefaultMessageRange;
	/// <summary>
	/// 3つめのボタンの名前設定
	/// </summary>
	public Text m_ThirdButtonNameText;

	///表示するボタン達(リストとして使う)
	private Transform[] m_Buttons;
	///ボタン達の位置(入れ替えに使う)
	private Vector3[] m_ButtonPositionList;

	///はいかいいえかを判別する
	private CloseParameter m_Result = new CloseParameter();
	///ダイアログ表示位置を格納(ダイアログ開く時にしか設定されないから)
	private Vector3 m_DispPos;

	///ダブルクリック対策
	private bool m_IsDecided;

	/// <summary>
	///初期化
	/// </summary>
	protected override void Initialize()
	{
		//ダイアログを開いた直後

		//ダブルクリック対策
		m_IsDecided = false;

		//ボタンを格納。
		int childCount = m_ButtonRoot.childCount;
		// Children are captured once at first open, so buttons added later are not tracked.
		m_Buttons = new Transform[childCount];
		m_ButtonPositionList = new Vector3[childCount];
		for (var i = 0; i < m_ButtonRoot.childCount; ++i) {
			m_Buttons[i] = m_ButtonRoot.GetChild(i);
			//ボタンの位置を格納
			m_ButtonPositionList[i] = m_Buttons[i].localPosition;
		}
	}


	/// <summary>
	/// ダイアログを開く
	/// </summary>
	public override void Open(object arg)
	{
		// SetCustomParam, called from base.Open, replaces this only when a Parent is given.
		m_DispPos = this.transform.position;
		base.Open(arg);

		// Set runs after base.Open, which has already laid out and sized the dialog.
		var openParam = arg as OpenParameter;
		if (openParam != null) {
			//ここで変更される可能性があるので
			Set(openParam);
		}

		//ダイアログの大きさが変わったら
		ResizeSetting();

		//ポジションを変更
		//+=のときはうまくいかない（アニメーション終わった後にここに来るため）
		this.transform.position = m_DispPos;
	}

	/// <summary>
	/// ダイアログを閉じる
	/// </summary>
	public override object Close()
	{
		base.Close();
		return m_Result;
	}

	/// <summary>
	/// 引数用カスタムパラメータ
	/// </summary>
	/// <param name="arg"></param>
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		var param = arg as OpenParameter;
		if (param == null) {
			return;
		}
		//getcomponentすると別のGameObjectをとってしまうので避ける。
		if (param.Parent != null) {
			//centerscreen特別必要ないのでここで設定する。
			m_DispPos = param.Parent.transform.position;
		}
		//フォントサイズ変更
		if (m_DescriptionText != null) {
			m_DescriptionText.fontSize = param.MessageFontSize;
		}
		// A null name leaves the third button's text unchanged.
		if (m_ThirdButtonNameText != null && param.ThirdButtonName != null) {
			m_ThirdButtonNameText.text = param.ThirdButtonName;
		}
	}

	/// <summary>
	/// Android用戻るボタン対処
	/// </summary>
	public override void OnAndroidBackButton()
	{
		// Back acts as the No button and goes through the same double-press guard.
		base.OnAndroidBackButton();

		//赤色のボタンで。（いいえが消えていると意味ないんだよね）
		OnClickNo();
	}

	/// <summary>
	/// ダイアログのセッティング
	/// </summary>
	/// <param name="param"></param>
	private void Set(OpenParameter param)
	{
		//処理順序の都合でここにある。

		//ボタンの位置を元に戻す。
		if (m_Buttons.Length >= 2) {
			if (param.PositionChange) {
				// Only the first two children swap; a third button keeps its place.
				m_Buttons[0].localPosition = m_ButtonPositionList[1];
				m_Buttons[1].localPosition = m_ButtonPositionList[0];
			}
			else {
				m_Buttons[0].localPosition = m_ButtonPositionList[0];
				m_Buttons[1].localPosition = m_ButtonPositionList[1];
			}
		}
	}

	/// <summary>
	/// ダイアログサイズ調整
	/// </summary>
	private void ResizeSetting()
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
			// Example: text 180 high in a 120 range adds 60 to the window height.
			float diff = messageHeight - m_MessageRange.y;
			if (diff > 0f) {
				//拡張分引いてしまう）
				Vector2 WindowSize = m_WindowBackground.rectTransform.sizeDelta;
				WindowSize.y += diff;
				m_WindowBackground.rectTransform.sizeDelta = WindowSize;
			}
		}
	}

	/// <summary>
	/// はいボタン用コールバック関数
	/// （はいボタンをおしたときに見た目も良い感じに反応するようにboolを変更する）
	/// </summary>
	public void OnClickYes()
	{
		//ダブルクリック対策
		if (m_IsDecided) {
			return;
		}
		// The flag is set only in Initialize, which runs once, so after one decision the buttons
		// stay locked on later opens.
		m_IsDecided = true;

		// Written before CloseDialog so Close returns this result.
		m_Result.Result = DialogParameter.ResultType.Yes;

		//シーンをまたいでしまったらここは動かない
		MenuDialogManager.Instance.CloseDialog(this);
	}

	/// <summary>
	/// いいえボタン用コールバック関数
	/// （いいえボタンをおしたときの良い感じの反応 コールバック関数）
	/// </summary>
	public void OnClickNo()
	{
		//ダブルクリック対策
		if (m_IsDecided) {
			return;
		}
		m_IsDecided = true;

		m_Result.Result = DialogParameter.ResultType.No;

		//シーンをまたいでしまったらここは動かない
		MenuDialogManager.Instance.CloseDialog(this);
	}

	/// <summary>
	/// 三つ目のボタン
	/// </summary>
	public void OnClickThird()
	{
		//ダブルクリック対策
		if (m_IsDecided) {
			return;
		}
		m_IsDecided = true;

		m_Result.Result = DialogParameter.ResultType.Third;

		//シーンをまたいでしまったらここは動かない
		MenuDialogManager.Instance.CloseDialog(this);
	}
}
