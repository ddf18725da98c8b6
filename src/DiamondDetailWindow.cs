/*
 * Shows the paid and free diamond counts passed in an OpenParameter. SetCustomParam stores the
 * parameter and header, then UpdateDataDisplay writes both labels and refreshes the header.
 * OnForeground repeats that refresh each time the dialog is on top again.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiamondDetailWindow : MenuDialogBase
{
	/// <summary>
	/// 開くパラメータ
	/// </summary>
	public class OpenParameter
	{
		public FullDialogHeaderController FullDialogHeader;
		public int DiamondNum = 0;
		public int FreeDiamondNum = 0;
	}

	[SerializeField]
	private Text m_GemText = null;
	[SerializeField]
	private Text m_FreeGemText = null;

	// 開く時に設定されたパラメータ
	private OpenParameter m_CustomParam = null;

	// オープンアニメーション終了済みか
	private bool m_IsOpened = false;

	// リソース情報を更新するための制御用
	private FullDialogHeaderController m_FullDialogHeader = null;

	/// <summary>
	/// 開く
	/// </summary>
	public override void Open(object arg)
	{
		base.Open(arg);
	}

	/// <summary>
	/// オープンアニメーション終了
	/// </summary>
	public override void OnOpenAnimEnd()
	{
		// Later calls return at once, so the base open-animation handling runs only the first
		// time.
		if (m_IsOpened == true)
		{
			return;
		}

		base.OnOpenAnimEnd();

		m_IsOpened = true;
	}

	/// <summary>
	/// オプションパラメータを読み込む
	/// </summary>
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);

		// Any other argument, including null, leaves the stored parameter and the labels as they
		// were.
		var openParam = arg as OpenParameter;
		if (openParam == null)
		{
			return;
		}

		m_CustomParam = openParam;

		m_FullDialogHeader = openParam.FullDialogHeader;

		UpdateDataDisplay();
	}

	/// <summary>
	/// 一番上に表示されたとき
	/// オプションで開かれたダイアログが前に出てきたときも呼び出される
	/// </summary>
	public override void OnForeground()
	{
		base.OnForeground();

		UpdateDataDisplay();
	}

	private void UpdateDataDisplay()
	{
		// Nothing is shown until a parameter is stored. Each label is built from the stored
		// counts, so a FreeDiamondNum of 30 gives the free label ending in 30.
		if (m_CustomParam == null)
        {
			return;
        }

		// テキスト更新
		if (this.m_GemText != null)
		{
			this.m_GemText.text = string.Format("付费获得：{0}", m_CustomParam.DiamondNum.ToString());
		}
		if (this.m_FreeGemText != null)
		{
			this.m_FreeGemText.text = string.Format("免费获得：{0}", m_CustomParam.FreeDiamondNum.ToString());
		}

		// 上のリソース表示１行を更新する
		if (m_FullDialogHeader != null)
		{
			m_FullDialogHeader.UpdateContents();
		}
	}
	
	/// <summary>
	/// 閉じるボタンを押したとき
	/// </summary>
	public void OnCloseButton()
	{
		MenuDialogManager.Instance.CloseDialog(this);
	}
}
