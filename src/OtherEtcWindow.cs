/*
 * Lists buttons for legal and information pages. Each handler builds a page title and a URL and
 * hands them to OpenWebView, which wraps them in a dialog parameter and opens the web view dialog.
 * m_IsPlaying is reset on Open and by the dialog's close callback, and OpenWebView does nothing
 * while it is true.
 */
using UnityEngine;

public class OtherEtcWindow : MenuDialogBase
{
	public class OpenParameter
	{
	}

	private bool m_IsPlaying = false;


	#region SerializeField
	[SerializeField]
	private GameObject m_AppPrivacyPolicy;
	#endregion


	public override void Open( object arg )
	{
		// 親クラスの呼び出し
		base.Open( arg );

		m_IsPlaying = false;
	}

	protected override void SetCustomParam( object arg )
	{
		// 親クラスの呼び出し
		base.SetCustomParam( arg );
	}

	/// <summary>
	/// Title and URL go into a WebViewDisplayWindow.OpenParameter, which is placed inside a
	/// DialogParameter whose other fields are empty strings and null.
	/// </summary>
	void OpenWebView(string name, string url)
	{
		if(m_IsPlaying)
		{
			return;
		}
		WebViewDisplayWindow.OpenParameter webviewparam = new WebViewDisplayWindow.OpenParameter();
		webviewparam.TitleName = name;
		webviewparam.URL = url;

		DialogParameter.OpenParameter dialogparam = new DialogParameter.OpenParameter(
			string.Empty,
			string.Empty,
			null,
			webviewparam
			);
		MenuDialogManager.OnDialogClose closecallback = 
		(object arg) => 
		{
			m_IsPlaying = false;
		};
		MenuDialogManager.Instance.OpenDialog( MenuDialogId.WebView, closecallback, dialogparam ,true);
	}


	/// <summary>
	/// 利用規約ボタン
	/// </summary>
	public void OnAgreementButton()
	{
		string name = "利用規約";
		string url = NetWorkURL.GetURLNotice() + "bylaw.html";
		OpenWebView(name, url);
	}

	/// <summary>
	/// プライバシーポリシーボタン
	/// </summary>
	public void OnPrivacyPolicyButton()
	{
		string name = "プライバシーポリシー";
		string url = string.Empty;
		if (MasterDataManager.Instance != null)
		{
			// If MasterDataManager has no instance, the URL stays empty and the web view still
			// opens with it.
			url = MasterDataManager.Instance.GetMasterTextData( MasterDataManager.TextCategory.Home, 2302001 ).Text;
		}
		OpenWebView(name, url);
	}

	/// <summary>
	/// ライセンス表記ボタン
	/// </summary>
	public void OnLicenseButton()
	{
		string name = "ライセンス表記";
		string url = NetWorkURL.GetURLNotice() + "license.html";
		OpenWebView(name, url);
	}

	/// <summary>
	/// クレジットボタン
	/// </summary>
	public void OnCreditButton()
	{
		string name = "クレジット";
		string url = NetWorkURL.GetURLNotice() + "credit.html";
		OpenWebView(name, url);
	}
	
	/// <summary>
	/// 利用者情報外部送信ボタン
	/// </summary>
	public void OnAppPrivacyPolicyButton()
	{
		string name = "利用者情報外部送信について";
		string url = string.Empty;
		if (MasterDataManager.Instance != null)
		{
			// Uses the same master-text lookup as the privacy policy, with its own text id.
			url = MasterDataManager.Instance.GetMasterTextData( MasterDataManager.TextCategory.Home, 2303001 ).Text;
		}
		OpenWebView(name, url);
	}
}
