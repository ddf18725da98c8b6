/*
 * Shows one required crystal of a shop item, with its name, icon, and needed and owned counts. It
 * also answers hint and name queries for the crystal it last received. Setup stores the city and
 * crystal id that GetElemHintText and GetElemName later read.
 */
using UnityEngine;
using UnityEngine.UI;
using MasterData;

public class ShopItemNeedElemDisplay : MonoBehaviour
{
	[SerializeField]
	private GameObject		m_Root;
	[SerializeField]
	private MultiButton		m_Button;
	public MultiImageSelector	IconSelector;
	public Text				Name;
	public Text				NeedNumText;
	public Text				HaveNumText;
	public bool IsShortage{get{return m_IsShortage;}}

	private int 			 m_CityId;
	private int				 m_ItemId;
	private bool			 m_IsShortage;

	/// <summary>
	/// Besides showing or hiding the root, turns the button's click, long-press and raycast
	/// handling on or off together.
	/// </summary>
	public void SetActive( bool isActive )
	{
		if( m_Root != null )
		{
			m_Root.SetActive( isActive );
		}
		if( m_Button != null )
		{
			m_Button.enabled = isActive;
			m_Button.UseLongPressEvent = isActive;
			m_Button.image.raycastTarget = isActive;
		}
	}

	public bool IsActive()
	{
		if( m_Root == null ){
			return false;
		}

		// Reads activeSelf, so a slot under an inactive parent still counts as active.
		return m_Root.gameObject.activeSelf;
	}

	public void Setup( int cityId ,int itemId ,int needNum ,int buyNum )
	{
		m_CityId = cityId;
		m_ItemId = itemId;
		// The shortage flag is cleared first so it reflects only this call; an itemId of 0 or less
		// leaves the name label unchanged.
		m_IsShortage = false;

		if( Name != null && itemId > 0 ){
			Name.text = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.CrystalName ,itemId, true );
		}
		if( IconSelector != null ){
			IconSelector.Apply( MenuUtility.GetCrystalImageName( itemId ) );
		}
		if( NeedNumText != null && HaveNumText != null ){

			// The needed total is the per-unit count times the quantity: 5 × 3 = 15. Holding 12
			// marks a shortage and colours the owned count as invalid.
			int totalCostNum = needNum * buyNum;
			int haveNum = 0;
			UserCrystalData crystal = UserDataManager.Instance.Items.GetCrystalData( itemId );
			if( crystal != null ){
				haveNum = crystal.Num;
			}
			string haveColorStr = MenuUtility.GetValidColorText( haveNum );
			if( totalCostNum > haveNum ){
				m_IsShortage = true;
				haveColorStr = MenuUtility.GetInvalidColorText( haveNum );
			}
			NeedNumText.text = totalCostNum.ToString();
			HaveNumText.text = haveColorStr;
		}
	}

	public string GetElemHintText()
	{
		// The hint falls back from the city's region to the region-less entry, then to a fixed
		// home text; an unknown city gives an empty string.
		MasterCityData cityData = MasterDataManager.Instance.GetMasterCityData( m_CityId );
		if( cityData == null ){
			return string.Empty;
		}
		string hintText = MasterDataManager.Instance.GetMasterCrystalHintDescription( cityData.RegionId, m_ItemId );
		if( string.IsNullOrEmpty( hintText ) )
		{
			hintText = MasterDataManager.Instance.GetMasterCrystalHintDescription( AreaDefs.Region.Non, m_ItemId );
			if( string.IsNullOrEmpty( hintText ) )
			{
				hintText = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Home ,402002, true );
			}
		}
		return hintText;
	}

	public string GetElemName()
	{
		MasterCrystalData crystal = MasterDataManager.Instance.GetMasterCrystalData( m_ItemId );
		if( crystal == null )
		{
			return string.Empty;
		}
		string name = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.CrystalName, crystal.NameId, true );

		return name;
	}
}
