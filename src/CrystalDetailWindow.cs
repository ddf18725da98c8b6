/*
 * Shows one crystal's name, icon and description, all read from its master data by Id. An unknown
 * Id or another argument type leaves the dialog unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrystalDetailWindow : MenuDialogBase
{
	[SerializeField]
	private Text m_WindowTitleText;
    [SerializeField] 
    private MultiImageSelector m_IconSelector;
    [SerializeField]
    private Text m_CrstalDescriptionText;

    public class OpenParameter
    {
        public int Id;
    }

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam( arg );
		
		OpenParameter openParameter = arg as OpenParameter;
		if ( openParameter == null )
        {
			return;
        }

		// クリスタルのマスターデータを取得。
        MasterData.MasterCrystalData masterCrystalData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCrystalData(openParameter.Id);
        if ( masterCrystalData == null )
        {
            return;
        }

		// クリスタル情報をダイアログにセットする。
		if ( m_WindowTitleText != null )
		{
            // The title text is looked up by the crystal's own Id, while the description below
            // uses its DescriptionId.
            m_WindowTitleText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, masterCrystalData.Id);
        }

        // クリスタルの画像をセットする。
        if ( m_IconSelector != null )
        {
            m_IconSelector.Apply(MenuUtility.GetCrystalImageName(masterCrystalData.Id));
        }

        // クリスタルの説明文をセットする。
        if (m_CrstalDescriptionText != null)
        {
            m_CrstalDescriptionText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalDescription, masterCrystalData.DescriptionId);
        }
    }

	//ボタン
	public void OnCloseButton()
	{
		// Called without passing this dialog, unlike the other windows, which close themselves by
		// reference.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog();
	}
}
