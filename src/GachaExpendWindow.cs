/*
 * Confirmation dialog asking whether to spend a gacha currency. SetCustomParam fills the message,
 * the currency icons, the player's current holding and the button labels from master text, and
 * creates the close parameter. Each button, and the Android back key, closes the dialog and
 * records Yes or No in that parameter, which Close returns to the caller.
 */
using UnityEngine;
using UnityEngine.UI;
using MasterData;
using FenreTec;
using defs = GachaDefs;

public class GachaExpendWindow : MenuDialogBase
{
	public class OpenParameter
	{
		public MasterGachaData.GachaButtonData GachaButtonData;
	}

	public class CloseParameter : DialogParameter.CloseParameter
	{

	}

	[SerializeField] private MessageData m_MessageData;
	[SerializeField] private PossesionData m_PossesionData;

	[SerializeField] private Text m_YesButtonText;
	[SerializeField] private Text m_NoButtonText;

	/// <summary>
	/// Created only in SetCustomParam once the open parameter is valid, and the button handlers
	/// write their result into it.
	/// </summary>
	private CloseParameter m_ReturnParam;

	[System.Serializable]
	private class MessageData
	{
		public ImageSelector m_ExpendItemIcon;
		public Text m_MessageText1; // アイテムxx個を消費して実行しますか？
		public Text m_MessageText2;

		public void Setup( MasterGachaData.GachaButtonData buttonData )
		{
			if( m_ExpendItemIcon != null )
			{
				// The same currency-to-icon lookup feeds both this icon and the holding icon, so
				// the two always match.
				m_ExpendItemIcon.Apply( MenuUtility.GetGachaCurrencyIconName( buttonData.CurrencyType ) );
			}
			if( m_MessageText1 != null )
			{
				string message1 = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 1102001, true );
				// The master text is used as a format string, with the price as its argument.
				m_MessageText1.text = string.Format( message1, buttonData.Price );
			}
			if( m_MessageText2 != null )
			{
				m_MessageText2.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 1102002, true );
			}
		}
	}

	[System.Serializable]
	private class PossesionData
	{
		public ImageSelector m_IconSelector;

		public Text m_HaveText;
		public Text m_HaveNumText;

		public void Setup( MasterGachaData.GachaButtonData buttonData )
		{
			if( m_IconSelector != null )
			{
				m_IconSelector.Apply( MenuUtility.GetGachaCurrencyIconName( buttonData.CurrencyType ) );
			}

			if( m_HaveText != null )
			{
				m_HaveText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 1102003, true );
			}

			if( m_HaveNumText != null )
			{
				// Gem, Ticket and FriendPoint show the matching profile count, and any other
				// currency type leaves the text as it was.
				switch( buttonData.CurrencyType )
				{
				case defs.CurrencyType.Gem:
					m_HaveNumText.text = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem.ToString();
					break;
				case defs.CurrencyType.Ticket:
					m_HaveNumText.text = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ticket.ToString();
					break;
				case defs.CurrencyType.FriendPoint:
					m_HaveNumText.text = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FriendPoint.ToString();
					break;
				}
			}
		}
	}

	#region // override
	public override void OnOpenAnimEnd()
	{
		base.OnOpenAnimEnd();
	}

	public override object Close()
	{
		base.Close();
		// Returns the same object the button handlers fill, so the caller reads Yes or No from it.
		return m_ReturnParam;
	}

	protected override void SetCustomParam( object arg )
	{
		base.SetCustomParam( arg ); // いいかもしれませんが基底クラスの処理を呼ぶ
		// 内容を特定のパラメータに置き換える
		OpenParameter param = arg as OpenParameter;

		// Without a valid parameter nothing is filled and m_ReturnParam is not created.
		if( param == null || param.GachaButtonData == null ){ return; }

		if( m_MessageData != null )
		{
			m_MessageData.Setup( param.GachaButtonData );
		}

		if( m_PossesionData != null )
		{
			m_PossesionData.Setup( param.GachaButtonData );
		}

		if( m_YesButtonText != null )
		{
			m_YesButtonText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Global, 101, true );
		}

		if( m_NoButtonText != null )
		{
			m_NoButtonText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Global, 102, true );
		}

		m_ReturnParam = new CloseParameter();
	}

	public override void OnAndroidBackButton()
	{
		base.OnAndroidBackButton();
		// The back key behaves like the close button and reports No.
		OnCloseButton();
	}
	#endregion // override

	public void OnCloseButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );

		// ダイアログのクローズメッセージを作る
		m_ReturnParam.Result = DialogParameter.ResultType.No;
	}
	// ボタン系 ****************************************************************************************
	public void OnYesButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );

		// ダイアログのクローズメッセージを作る
		m_ReturnParam.Result = DialogParameter.ResultType.Yes;
	}

	public void OnNoButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );

		// ダイアログのクローズメッセージを作る
		m_ReturnParam.Result = DialogParameter.ResultType.No;
	}
}
