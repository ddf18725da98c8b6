/*
 * Shows a board item's name and description only while a given button is held, and closes itself
 * once that button is released or gone. SetCustomParam fills the texts from master data and hooks
 * the button's disable callback to OnClickButton. Update checks the button every frame, and Close
 * unhooks the callback.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ボードアイテム簡易情報ダイアログ.
/// </summary>
public class BoardItemDetailWindow : MenuDialogBase
{
	/// <summary>テキスト 名称</summary>
	[SerializeField]
	private Text m_NameText;

	/// <summary>テキスト メッセージ</summary>
	[SerializeField]
	private Text m_MessageText;

	/// <summary>解除ボタン トリガー</summary>
	private MultiButton m_TargetButton;
	/// <summary>
	/// Set after Update's first close request, so later frames do not call CloseDialog again while
	/// the close is in progress.
	/// </summary>
	private bool m_IsClose;

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		if(m_IsClose)
		{
			return;
		}

		if(m_TargetButton == null)
		{
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
			m_IsClose = true;
			return;
		}

		// The dialog lives only while the button stays held, so releasing it closes the dialog on
		// the next frame.
		if(m_TargetButton.IsPressing == false)
		{
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
			m_IsClose = true;
			return;
		}
	}

	#region OVERRIDE
	/// <summary>
	/// 閉じるときに呼ばれます.
	/// </summary>
	/// <returns>閉じるときに返すパラメータ</returns>
	public override object Close()
	{
		base.Close();
		// ボタンを元に戻す
		if(m_TargetButton != null)
		{
			// Unhooks OnClickButton so that a later disable of the button no longer reaches this
			// dialog.
			m_TargetButton.onDisableAction = null;
		}

		return null;
	}

	/// <summary>
	/// joborderの拡張引数.
	/// </summary>
	/// <param name="arg">拡張引数</param>
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam( arg );

		OpenParameter param = arg as OpenParameter;

		// アイテム名表示
		if(m_NameText != null)
		{
			m_NameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.BoarditemName, param.ItemID );
		}

		// アイテムの説明文
		if(m_MessageText != null)
		{
			m_MessageText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.BoarditemDescription, param.ItemID );
		}

		// ボタンの解除時に呼ばれるコールバックを設定
		m_TargetButton = param.Button;
		if(m_TargetButton != null)
		{
			// Exit events are switched off, and a disable of the button closes the dialog through
			// OnClickButton instead.
			m_TargetButton.UseExitEvent = false;
			m_TargetButton.onDisableAction = OnClickButton;
		}
	}
	#endregion	// OVERRIDE

	/// <summary>
	/// ボタンを押した.
	/// </summary>
	public void OnClickButton()
	{
		// ダイアログを閉じる
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
	}

	/// <summary>
	/// Open拡張パラメータ定義.
	/// </summary>
	public class OpenParameter
	{
		/// <summary>ボードアイテムID</summary>
		public int ItemID;
		/// <summary>解除ボタン</summary>
		public MultiButton Button;
	}
}
