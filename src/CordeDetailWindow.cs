/*
 * Dialog that shows one costume's image, name and detail panel. The dialog framework passes an
 * OpenParameter through SetCustomParam. That method sets the image first and stops if the costume
 * master is missing. Otherwise it sets the name and delegates the rest to CordeDetailDataDisplay.
 * The close button hands the dialog back to MenuDialogManager.
 */
using UnityEngine;
using UnityEngine.UI;

using MasterData;
using FenreTec;

public class CordeDetailWindow : MenuDialogBase
{
	private class Parameter
	{
		/// <summary>
		/// パラメーターの種類
		/// </summary>
		public Text CategoryText;

		/// <summary>
		/// 効果量
		/// </summary>
		public Text ValueText;
	}

	public class OpenParameter
	{
		/// <summary>
		/// コーデID
		/// </summary>
		public int CordeId;
	}

	/// <summary>
	/// コーデ画像のイメージ
	/// </summary>
	[SerializeField]
	private MultiImageSelector m_ImageSelecter;

	/// <summary>
	/// コーデ名
	/// </summary>
	[SerializeField]
	private Text m_CordeNameText;
	
	/// <summary>
	/// 詳細表示まとめたやつ
	/// </summary>
	[SerializeField]
	private CordeDetailDataDisplay m_CordeDetailDisplay;

	#region Public Methods

	/// <summary>
	/// 開く前のセットアップ
	/// </summary>
	/// <param name="arg">引数</param>
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);

		// Any other argument type, or null, leaves the dialog unfilled after the base setup.
		OpenParameter parameter = arg as OpenParameter;
		if (parameter == null)
			return;

		// The image is set before the master check, so an id without master data still shows its
		// picture but no name or details.
		if (m_ImageSelecter != null)
			m_ImageSelecter.Apply(MenuUtility.GetCordeImageName(parameter.CordeId));

		MasterData.MasterCordeData masterCordeData = MasterDataManager.Instance.GetMasterCordeData(parameter.CordeId);
		if (masterCordeData == null)
			return;

		//一応nullでない場合は代入する
		if (m_CordeNameText != null)
		{
			m_CordeNameText.text = string.Empty;
			m_CordeNameText.text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.CordeName, masterCordeData.NameId);
		}

		if (m_CordeDetailDisplay != null)
		{
			m_CordeDetailDisplay.Setup(parameter.CordeId);
		}
	}

	#endregion Public Methods

	#region MenuDialog
	/// <summary>
	/// 閉じる
	/// </summary>
	public void OnCloseButton()
	{
		MenuDialogManager.Instance.CloseDialog(this);
	}

	#endregion MenuDialog
}
