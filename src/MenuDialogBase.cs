/*
 * Shared base for menu dialogs: Open can put an input blocker behind the dialog, runs the subclass
 * Initialize once, plays the open sound, then copies a DialogParameter.OpenParameter into the
 * title, description and custom area and restacks the window vertically to fit them. Subclasses
 * take extra data through SetCustomParam, which Set calls before the layout pass, so any height
 * they give the custom root counts in SetPosition. Close only plays the close sound and returns
 * null. The remaining methods wrap sound calls.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ダイアログのベースクラス
/// </summary>
public abstract class MenuDialogBase : MenuDialogBehaviour
{
	/// <summary>タイトルテキスト</summary>
	[SerializeField]
	private Text m_TitleText;
	/// <summary>説明テキスト</summary>
	[SerializeField]
	protected Text	m_DescriptionText;
	/// <summary>指定オブジェを使用する</summary>
	[SerializeField]
	protected RectTransform	 m_CustomRoot;
	/// <summary>背景</summary>
	[SerializeField]
	protected RectTransform m_BackGround;
	/// <summary>の最背面</summary>
	[SerializeField]
	private RectTransform m_ForeGround;
	/// <summary>ボタンが配置するオブジェクト</summary>
	[SerializeField]
	protected RectTransform	 m_ButtonRoot;
	/// <summary>開いた時SE</summary>
	[SerializeField]
	private bool		m_PlayOpenSE;
	/// <summary>閉じた時SE</summary>
	[SerializeField]
	private bool		m_PlayCloseSE;
	/// <summary> Dialogの配置を調整するかどうか</summary>
	[SerializeField]
	protected bool 		m_UseSetPosition = true;
	/// <summary>ダイアログのUI要素背後にブロッカーを作る</summary>
	[SerializeField]
	private bool		m_CreateInputBlock = true;
	///窓枠のサイズ 上下に持つため
	private readonly float WindowBorderSize = 70f;
	///テキストとテキストの間隔
	private readonly float TextSpace = 40f;
	/// <summary>
	/// Set after the first Open so Initialize runs only once per instance; Initialize runs before
	/// Set, so state it builds is ready when SetCustomParam is called.
	/// </summary>
	private bool m_Initialize;

	/// <summary>
	/// 初期化
	/// </summary>
	protected virtual void Initialize()
	{
	}

	/// <summary>
	/// ダイアログを開く
	/// </summary>
	/// <param name="arg"></param>
	public override void Open(object arg)
	{
		base.Open(arg);

		if (m_CreateInputBlock) {
			var blocker = MenuUtility.CreateObject(
							  MenuDialogManager.Instance.DialogInputBlock,
							  this.transform);
			if (blocker != null) {
				blocker.SetActive(true);
				// The first sibling is drawn first in Unity UI, so the blocker sits behind every
				// other element of the dialog.
				blocker.transform.SetAsFirstSibling();
			}
		}

		if (m_Initialize == false) {
			Initialize();
			m_Initialize = true;
		}

		//SE再生
		if (m_PlayOpenSE)
			SoundUtil.PlaySeWindowOpen();

		// Any other argument type skips Set and SetPosition, leaving texts and layout as the
		// previous open left them.
		var openParamBase = arg as DialogParameter.OpenParameter;
		if (openParamBase != null) {
			//Setで大きさが変わってからでないと意味がないのでここで代入する
			Set(openParamBase);
			//大きさを調整
			if (m_UseSetPosition)
				SetPosition();
		}
	}

	/// <summary>
	/// ダイアログを閉じる
	/// </summary>
	/// <returns></returns>
	public override object Close()
	{
		//SE再生
		if (m_PlayCloseSE)
			SoundUtil.PlaySeWindowClose();

		// The base result is null; dialogs that report a choice override Close and return their
		// own parameter object.
		return null;
	}

	/// <summary>
	/// パラメータをセットする
	/// </summary>
	/// <param name="param"></param>
	private void Set(DialogParameter.OpenParameter param)
	{
		if (m_TitleText != null)
			m_TitleText.text = param.Title;
		if (m_DescriptionText != null) {
			m_DescriptionText.text = param.Description;
			m_DescriptionText.alignment = param.textAnchor;
		}
		if (m_CustomRoot != null) {
			// Zeroed before SetCustomParam runs; SetPosition treats a near-zero height as no
			// custom content, so a subclass must give the root a height for it to take space.
			m_CustomRoot.sizeDelta = Vector2.zero;
		}
		if (param.CustomParameter != null)
			SetCustomParam(param.CustomParameter);
	}

	/// <summary>
	/// カスタムパラメータのセット
	/// </summary>
	/// <param name="arg"></param>
	protected virtual void SetCustomParam(object arg)
	{
	}

	/// <summary>
	/// ダイアログのYポジションを変える
	/// </summary>
	private void SetPosition()
	{

		//文字列の高さ変更。

		//タイトルのテキストの高さを戻す。
		//幅は固定なので変更する必要はない。
		var titleSize = m_TitleText.rectTransform.sizeDelta;
		// This must run before the background is sized, since the height read back here feeds the
		// total.
		titleSize.y = m_TitleText.preferredHeight;
		m_TitleText.rectTransform.sizeDelta = titleSize;

		//説明テキストの高さを戻す。
		//幅は固定なので変更する必要はない。
		var messageSize = m_DescriptionText.rectTransform.sizeDelta;
		messageSize.y = m_DescriptionText.preferredHeight;
		m_DescriptionText.rectTransform.sizeDelta = messageSize;



		//背景の大きさを変える前に元の大きさを格納しておく。
		//背景の長さ変更

		var bgrdSize = m_BackGround.sizeDelta;

		//背景に最初からあるボタンのいれ物を参照して使用すれば大きさ調整完了。
		bgrdSize.y = m_ButtonRoot.sizeDelta.y;

		//窓の枠分を足す
		bgrdSize.y += WindowBorderSize * 2;

		//タイトルに文字が設定されていたら
		if (!string.IsNullOrEmpty(m_TitleText.text))
			//タイトル欄+空白
			bgrdSize.y += titleSize.y + TextSpace;
		//説明欄に文字が設定されていたら
		if (!string.IsNullOrEmpty(m_DescriptionText.text))
			//説明欄＋空白
			bgrdSize.y += messageSize.y + TextSpace;

		//カスタムオブジェクトの高さが無視できる値ならまだ変わっていない
		if (m_CustomRoot != null && App.Math.NearZero(m_CustomRoot.sizeDelta.y, 0.000001f) == false)
			//カスタム欄＋空白
			bgrdSize.y += m_CustomRoot.sizeDelta.y + TextSpace;

		//背景の大きさ調整完了
		m_BackGround.sizeDelta = bgrdSize;
		// Worked example: buttons 100 high, title 50, description 80, no custom content gives 100
		// + 2*70 + 50 + 40 + 80 + 40 = 450.
		if (m_ForeGround != null) {
			//最背面も
			m_ForeGround.sizeDelta = bgrdSize;
		}



		//中に入れるオブジェクトのポジション変更。


		//タイトル欄位置変更
		var titlePos = m_TitleText.transform.localPosition;
		//背景の高さの半分にする。
		titlePos.y = bgrdSize.y / 2;
		//非表示なものは隙間を作らない
		if (!string.IsNullOrEmpty(m_TitleText.text)) {
			//ここから下にさがる
			titlePos.y -= titleSize.y / 2;
		}
		//窓枠分下げる
		titlePos.y -= WindowBorderSize;
		// With the 450 example: 225 - 25 - 70 = 130, so the title's top edge sits 70 below the
		// background top.
		m_TitleText.transform.localPosition = titlePos;

		//カスタム欄の位置変更

		var customPos = m_CustomRoot != null ? m_CustomRoot.transform.localPosition : Vector3.zero;
		// Custom and description positions chain down from the title centre; an empty title adds
		// no gap, so the next block starts right under the border.
		customPos.y = titlePos.y;

		//カスタムオブジェクトの高さが無視できる値ならまだ変わっていない
		if (m_CustomRoot != null && App.Math.NearZero(m_CustomRoot.sizeDelta.y, 0.000001f) == false)
			//空白は引いて入り込む
			customPos.y -= m_CustomRoot.sizeDelta.y / 2;

		//位置変更タイトルが存在するなら
		if (!string.IsNullOrEmpty(m_TitleText.text))
			//タイトルの高さ＋空白分下げる
			customPos.y -= titleSize.y / 2 + TextSpace;

		if (m_CustomRoot != null)
			m_CustomRoot.transform.localPosition = customPos;


		//説明欄の位置変更

		var messagePos = m_DescriptionText.transform.localPosition;
		// In the example the custom position stays at 130 - (25 + 40) = 65, and the description
		// centre becomes 65 - 40 = 25.
		messagePos.y = customPos.y;
		//ここからしたに下がる
		//非表示なものは隙間を作らない
		if (!string.IsNullOrEmpty(m_DescriptionText.text)) {
			messagePos.y -= messageSize.y / 2;
		}
		//カスタムオブジェクトの高さが無視できる値ならまだ変わっていない
		if (m_CustomRoot != null && App.Math.NearZero(m_CustomRoot.sizeDelta.y, 0.000001f) == false) {
			messagePos.y -= m_CustomRoot.sizeDelta.y / 2 + TextSpace;
		}
		m_DescriptionText.transform.localPosition = messagePos;


		//ボタン位置変更
		var buttPos = m_ButtonRoot.localPosition;

		// Example: 25 - 50 - (40 + 40) = -105, putting the button bottom at -155, exactly 70 above
		// the background bottom at -225.
		buttPos.y = messagePos.y - m_ButtonRoot.sizeDelta.y / 2;//スクリプト上は差があるが平然と見た目の上には隙間なし

		//説明が存在するなら
		//非表示なものは隙間を作らない
		if (!string.IsNullOrEmpty(m_DescriptionText.text)) {
			//説明文＋空白ふん下げる
			buttPos.y -= messageSize.y / 2 + TextSpace;
		}

		m_ButtonRoot.localPosition = buttPos;
	}

	/// <summary>
	/// 任意のSEの再生
	/// </summary>
	/// <param name="cueName">シーン指定Cue名</param>
	public void PlaySE(string cueName)
	{
		SoundControl.SoundManager.Instance.SePlay(cueName, false);
	}

	/// <summary>
	/// 決定SEを再生
	/// </summary>
	public void PlaySEOnDecide()
	{
		SoundUtil.PlaySystemSE(SoundUtil.SystemSE.DecideS);
	}

	/// <summary>
	/// キャンセルＳＥを再生
	/// </summary>
	public void PlaySEOnCancel()
	{
		SoundUtil.PlaySystemSE(SoundUtil.SystemSE.Cancel);
	}

	/// <summary>
	/// エラーＳＥ再生
	/// </summary>
	public void PlaySeError()
	{
		SoundUtil.PlaySystemSE(SoundUtil.SystemSE.Error);
	}

	/// <summary>
	/// タップＳＥ再生
	/// </summary>
	public void PlaySeTap()
	{
		SoundUtil.PlaySystemSE(SoundUtil.SystemSE.Tap);
	}

	/// <summary>
	/// スイッチＳＥ再生
	/// </summary>
	public void PlaySeSwitch()
	{
		SoundUtil.PlaySystemSE(SoundUtil.SystemSE.Switch);
	}

	/// <summary>
	/// カーソルＳＥ再生
	/// </summary>
	public void PlaySeCursor()
	{
		SoundUtil.PlaySystemSE(SoundUtil.SystemSE.Cursor);
	}
}
