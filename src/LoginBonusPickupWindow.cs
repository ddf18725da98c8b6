/*
 * Shows a login bonus pickup banner dialog with a "don't show again" toggle, and returns that
 * choice when it closes. SetCustomParam stores the OpenParameter and loads the banner texture from
 * the base image URL plus the pickup's image path. Open then creates the close parameter. The
 * toggle button flips m_IsCheckNeverRead and the check mark's visibility. Close copies that flag
 * into the CloseParameter it returns, so the caller learns the choice only through Close's result.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginBonusPickupWindow : MenuDialogBase
{
	//=============================================
	//Inner classes
	//=============================================

	public class OpenParameter
	{
		public NWLoginBonusCheck.LoginBonusPickups LoginBonusPickup;
	}

	/// <summary>
	/// Returned from Close. NeverRead holds the toggle state at the moment of closing, so it is
	/// false if the toggle was never pressed or was pressed an even number of times.
	/// </summary>
	public class CloseParameter : DialogParameter.CloseParameter
	{
		//今後読まない
		public bool NeverRead = false;
	}

	//=============================================
	//Attributes
	//=============================================
	[SerializeField] UIRawImageDownload		m_PickupRawImage;				//ピックアップ画像
	[SerializeField] Image					m_CheckNeverReadImage;			//今後見ない
	[SerializeField] Text					m_TopText;						//上文章
	[SerializeField] Text					m_CheckNeverReadText;			//今後見ない
	[SerializeField] Text					m_TapCloseText;					//タップして閉じる

	OpenParameter														m_CustomParam = null;			//ダイアログに渡すパラメータ
	CloseParameter														m_CloseParam = null;			//ダイアログに渡す返却用パラメータ
	bool																m_IsOpenAnimEnd = false;		//オープン演出が終わっているかどうか
	bool																m_IsCheckNeverRead = false;		//今後見ないかどうか

	//=============================================
	//Operations
	//=============================================
	public override void Open(object arg)
	{
		base.Open(arg);
		// A new CloseParameter is made for each opening, so a reused dialog carries no earlier
		// result. Close depends on this step having run.
		m_CloseParam = new CloseParameter();
		Setup();
	}

	public override object Close()
	{
		base.Close();
		m_CloseParam.NeverRead = m_IsCheckNeverRead;
		return m_CloseParam;
	}

	public override void OnOpenAnimEnd()
	{
		// Stops a second report of the open animation's end from reaching the base. The flag is
		// never reset, so the base handling runs once per instance.
		if (m_IsOpenAnimEnd == true)
		{
			return;
		}
		base.OnOpenAnimEnd();
		m_IsOpenAnimEnd = true;
	}

	//----------------------------------------------------------------
	//<summary>
	//ダイアログ情報をセットする
	//</summary>
	//----------------------------------------------------------------
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		// The as cast yields null for any other argument type, and SetupBanner then skips the
		// texture load.
		m_CustomParam = arg as OpenParameter;
		SetupBanner();
	}

	//----------------------------------------------------------------
	//<summary>
	//ダイアログに含まれるUIパーツに情報をセットする
	//</summary>
	//----------------------------------------------------------------
	void Setup()
	{
	}

	//----------------------------------------------------------------
	//<summary>
	//バナーをセットアップする
	//</summary>
	//----------------------------------------------------------------
	void SetupBanner()
	{
		if (m_PickupRawImage != null && m_CustomParam != null)
		{
			//ピックアップ画像
			m_PickupRawImage.SetTextureURL(NetWorkURL.GetURLBaseImage() + m_CustomParam.LoginBonusPickup.image_path);
		}
	}
	
	//----------------------------------------------------------------
	//<summary>
	//今後見ないボタンコールバック
	//</summary>
	//----------------------------------------------------------------
	public void OnCheckNeverReadButton()
	{
		if (m_IsCheckNeverRead == true)
		{
			m_IsCheckNeverRead = false;
			if (m_CheckNeverReadImage != null)
			{
				// Only the alpha changes. A value of 0 hides the check mark while the Image stays
				// active, and 1 shows it again.
				m_CheckNeverReadImage.color = new Color(1f, 1f, 1f, 0f);
			}
		}
		else
		{
			m_IsCheckNeverRead = true;
			if (m_CheckNeverReadImage != null)
			{
				m_CheckNeverReadImage.color = new Color(1f, 1f, 1f, 1f);
			}
		}
	}

	//----------------------------------------------------------------
	//<summary>
	//閉じるコールバック
	//</summary>
	//----------------------------------------------------------------
	public void OnTapClose()
	{
		//ダイアログを閉じる
		MenuDialogManager.Instance.CloseDialog(this);
	}

}
