/*
 * Fills one shop row from board shop data (name, icon, rarity, owned count, lock state, required
 * crystals and a currency price) and works out how many the player can buy. Setup resets the state
 * flags and lets the category setter fill the texts and possibly switch to the extra price. Only
 * then does it lay out the cost slots, so that choice reaches the price shown. Crystal costs fill
 * the slots in sorted order, and the last slot receives the currency price. UpdatePrice redraws
 * costs for another quantity from the stored master row. GetNumOfMaxBuy tries quantities one by
 * one against owned crystals and currency.
 */
using UnityEngine;
using UnityEngine.UI;
using MasterData;

public class ShopItemInfoDisplay : MonoBehaviour
{
	public BoardShopItemData ItemData{ get{return m_ItemData;}}
	public MasterShopItemsData ShopItemData{ get{return m_ShopItemData;}}
	/// <summary>
	/// Returns an empty string when no name label is assigned instead of failing.
	/// </summary>
	public string ItemName { get{ return m_ItemName == null ? string.Empty : m_ItemName.text;}}
	public bool IsShortage{get{return m_IsShortage;}}
	public bool IsExcess{get{return m_IsExcess;}}
	/// <summary>
	/// True when the item's alternative price fields are in use; only SetBoardItemData turns it on.
	/// </summary>
	public bool UseExtraPrice{get{return m_DispExtraPrice;}}

	[SerializeField] private Text			m_ItemName;
	[SerializeField] private Image			m_IconImage;
	[SerializeField] private MultiImageSelector m_ImageSelector;
	[SerializeField] private GameObject		m_RarityIconObejct;
	[SerializeField] private GameObject		m_LimitedTimeIconObject;
	[SerializeField] private Text			m_RarityText;
	[SerializeField] private Text			m_HaveNumText;
	[SerializeField] private Text			m_PurchaseLimitText;
	[SerializeField] private LockDisplay	m_LockDisp;
	[SerializeField] private ShopItemNeedElemDisplay[] m_NeedElemInfoList;
	private BoardShopItemData 				m_ItemData;
	private MasterShopItemsData 			m_ShopItemData;
	private string							m_IconName = string.Empty;
	private bool m_IsShortage = false;
	private bool m_IsExcess = false;
	/// <summary>
	/// Icon size captured in Awake and restored at each Setup, so a crystal's preferred size does
	/// not carry over to the next item shown in this row.
	/// </summary>
	private Vector3	m_defaultSize;
	private bool m_DispExtraPrice = false;

	private void Awake()
	{
		if( m_IconImage != null ){
			m_defaultSize = m_IconImage.rectTransform.sizeDelta;
		}
	}

	/// <summary>
	/// buyNum multiplies every displayed cost. A null row returns before anything is reset; a row
	/// without master data resets the flags and icon size but keeps the previous master row.
	/// </summary>
	public void Setup( BoardShopItemData data ,int buyNum = 1 )
	{
		if( data == null ){
			return;
		}

		m_IsShortage = false;
		m_IsExcess = false;
		m_DispExtraPrice = false;
		m_ItemData = data;
		if( m_IconImage != null ){
			m_IconImage.rectTransform.sizeDelta = m_defaultSize;
		}

		MasterShopItemsData masterShopItem = data.MasterData;
		if( masterShopItem == null ){
			return;
		}
		m_ShopItemData = masterShopItem;

		if( m_LimitedTimeIconObject != null )
		{
			// Only a LimitedTime value of exactly 1 shows the limited-time icon.
			bool active = data.LimitedTime == 1;
			m_LimitedTimeIconObject.SetActive( active );
		}

		LockSetting( data );

		MasterShopItemsData.CategoryType category = MasterShopItemsData.CategoryType.Building;
		switch( masterShopItem.Category )
		{
		case MasterShopItemsData.CategoryType.Building:
			SetBuildingData( data.MasterData.Id );
			category = MasterShopItemsData.CategoryType.Building;
			break;
		case MasterShopItemsData.CategoryType.Crystal:
			SetCrystalData( data.MasterData.Id );
			category = MasterShopItemsData.CategoryType.Crystal;
			break;
		case MasterShopItemsData.CategoryType.BoardItem:
			SetBoardItemData( data.MasterData.Id );
			category = MasterShopItemsData.CategoryType.BoardItem;
			break;
		}

		// Must follow the category switch, because SetBoardItemData may set m_DispExtraPrice,
		// which decides the price NeedElementsSetting shows.
		NeedElementsSetting( masterShopItem ,buyNum );

		if( m_RarityIconObejct != null ){
			// The rarity icon is shown only for buildings; a category outside the three cases
			// keeps the Building default here.
			m_RarityIconObejct.SetActive( category == MasterShopItemsData.CategoryType.Building );
		}

		if( m_ImageSelector != null ){
			m_ImageSelector.Apply( m_IconName );
		}
		if( category == MasterShopItemsData.CategoryType.Crystal )
		{
			// Crystal icons are resized to the sprite's preferred size after the image is applied;
			// other categories keep the size restored above.
			m_IconImage.rectTransform.sizeDelta = new Vector2( m_IconImage.preferredWidth ,m_IconImage.preferredHeight );
		}

		if( m_PurchaseLimitText != null ){
			m_PurchaseLimitText.text = string.Format("{0}個", data.LimitNum );
		}
		// The result is discarded; the call is made for its side effect of setting m_IsExcess when
		// no more can be held.
		GetNumOfMaxBuy();
	}

	/// <summary>
	/// Only the shortage flag is reset, since it depends on quantity, while excess and extra-price
	/// state come from Setup.
	/// </summary>
	public void UpdatePrice( int buyNum )
	{
		if (m_ShopItemData == null) {
			return;
		}
		m_IsShortage = false;
		NeedElementsSetting( m_ShopItemData ,buyNum );
	}

	/// <summary>
	/// Returns the largest affordable quantity within the holding limit; returns 0 with no item
	/// loaded or when the limit is already reached, which also sets m_IsExcess.
	/// </summary>
	public int GetNumOfMaxBuy()
	{
		if( m_ShopItemData == null ){
			return 0;
		}

		int haveNum = 0;
		int maxBuyCount = 0;
		switch( m_ShopItemData.Category )
		{
		case MasterShopItemsData.CategoryType.Building:
			// Buildings are capped both per id and in total, and the smaller remaining room wins:
			// per-id room 3 and total room 1 give 1.
			int buildingLimit = UserItemData.NumMaxSameIDDecoparts - UserDataManager.Instance.Items.GetDecoPartsNum( m_ShopItemData.Id ,0 );
			int itemTotalLimit = UserItemData.NumMaxDecopartsData - UserDataManager.Instance.Items.GetDecopartsTotalNum();
			maxBuyCount = buildingLimit < itemTotalLimit ? buildingLimit : itemTotalLimit;
			break;
		case MasterShopItemsData.CategoryType.Crystal:
			haveNum = UserDataManager.Instance.Items.GetCrystalNum( m_ShopItemData.Id );
			// Crystals cap at 999 owned and board items at 99, so holding 990 crystals leaves room
			// for 9.
			maxBuyCount = 999 - haveNum;
			break;
		case MasterShopItemsData.CategoryType.BoardItem:
			haveNum = UserDataManager.Instance.Items.GetBoardItemNum( m_ShopItemData.Id);
			maxBuyCount = 99 - haveNum;
			break;
		}
		//追加保有数制限がある場合は算出しなおし

		int useExtraPrriceNum = (int)MasterDataManager.Instance.GetMasterGameControlParameters( (int)MasterGameControlParametersDefine.ID.UseExtraPriceRequire );
		// With an extra price, holdings below the game-control threshold are capped at the
		// threshold instead: threshold 10 with 4 held gives 6. Buildings leave haveNum at 0, so
		// their cap becomes the full threshold.
		if( m_ShopItemData.HaveExtraPrice == 1 && haveNum < useExtraPrriceNum )
		{
			maxBuyCount = useExtraPrriceNum - haveNum;
		}
		if( maxBuyCount <= 0 )
		{
			m_IsExcess = true;
			return 0;
		}
		
		int buyNum;
		// Tries quantities upward and stops at the first unaffordable one: with maxBuyCount 9 and
		// quantity 3 failing, the result is 2. If 1 to 8 all pass, the final check decides between
		// 9 and 8.
		for( buyNum = 1; buyNum < maxBuyCount; buyNum++) {
			if( !CanBuyNum( buyNum ) ){
				return buyNum -1;
			}
		}
		return CanBuyNum( buyNum ) ? buyNum : buyNum - 1;
	}

  public bool HaveNeedElements()
  {
    // Stops before the last slot, which holds the currency price, so only crystal slots count.
    for( int i = 0; i < m_NeedElemInfoList.Length - 1; ++i )
    {
      if( m_NeedElemInfoList[i].IsActive() )
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Returns the serialized array itself, so callers work on the live slots.
  /// </summary>
  public ShopItemNeedElemDisplay[] NeedElements()
  {
    return m_NeedElemInfoList;
  }

	/// <summary>
	/// Each required crystal must cover buyNum times its unit count, and the currency must cover
	/// the total price; the first missing one ends the check.
	/// </summary>
	private bool CanBuyNum( int buyNum )
	{
		for (int i = 0; i < m_ShopItemData.NeedElemList.Length; ++i)
		{
			if( !HaveNeedCrystal( m_ShopItemData.NeedElemList[i] ,buyNum ) ){
				return false;
			}
		}
		
		return HaveNeedMoney( buyNum );
	}

	private bool HaveNeedCrystal( MasterShopItemsData.NeedElem elem, int buyNum )
	{
		int needNum = elem.Value * buyNum;
		int haveNum = 0;
		UserCrystalData crystal = UserDataManager.Instance.Items.GetCrystalData( elem.Id );
		if( crystal != null ){
			haveNum = crystal.Num;
		}
		return haveNum >= needNum;
	}

	private bool HaveNeedMoney( int buyNum )
	{
		if( m_ShopItemData == null ){
			return false;
		}
		// Uses the same price fields as the display, so affordability matches what SetPaymentData
		// shows; any type other than Gold or Diamond is checked against apples.
		MenuDefs.PaymentType payType = m_DispExtraPrice ? m_ShopItemData.PayTypeEx : m_ShopItemData.PayType;
		int payValue = m_DispExtraPrice ? m_ShopItemData.PayValueEx : m_ShopItemData.PayValue;
		int needNum = GetItemPrice( payValue , buyNum );

		int haveNum = 0;
		if( payType == MenuDefs.PaymentType.Gold )
		{
			haveNum = UserDataManager.Instance.Profile.m_Coin;
		}
		else if( payType == MenuDefs.PaymentType.Diamond )
		{
			haveNum = UserDataManager.Instance.Profile.m_Gem;
		}
		else
		{
			haveNum = UserDataManager.Instance.Profile.m_Apple;
		}

		return haveNum >= needNum;
	}

	private void SetBuildingData( int id )
	{
		MasterDecopartsData decoParts = MasterDataManager.Instance.GetMasterDecopartsData( id );
		if( decoParts == null ){
			return;
		}
		if( m_ItemName != null )
		{
			m_ItemName.text = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.DecoName ,decoParts.NameId, true );
		}
		
		if( m_RarityText != null )
		{
			m_RarityText.text = decoParts.Rarity.ToString();
			m_RarityText.gameObject.SetActive( true );
		}

		// Same owned-count call, with 0 as second argument, that GetNumOfMaxBuy uses for the
		// per-id cap.
		int haveNum = UserDataManager.Instance.Items.GetDecoPartsNum( decoParts.Id ,0 );
		SetItemHaveNum( haveNum ,999 );

		m_IconName = MenuUtility.GetBuildingImageName( decoParts.Id );
	}

	private void SetCrystalData( int id )
	{
		MasterCrystalData crystal = MasterDataManager.Instance.GetMasterCrystalData( id );
		if( crystal == null ){
			return;
		}

		if( m_ItemName != null )
		{
			m_ItemName.text = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.CrystalName, crystal.NameId, true );
		}
		if( m_RarityText != null )
		{
			m_RarityText.gameObject.SetActive( false );
		}

		int haveNum = UserDataManager.Instance.Items.GetCrystalNum( id );
		SetItemHaveNum( haveNum ,999 );

		m_IconName = MenuUtility.GetCrystalImageName( crystal.Id );
	}

	private void SetBoardItemData( int id )
	{
		MasterBoardItemData boardItem = MasterDataManager.Instance.GetMasterBoarditemData( id );
		if( boardItem == null ){
			return;
		}

		if( m_ItemName != null ){
			m_ItemName.text = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.BoarditemName ,boardItem.NameId, true );
		}
		if( m_RarityText != null )
		{
			m_RarityText.gameObject.SetActive( false );
		}
		UserBoardItemData userItem = UserDataManager.Instance.Items.GetBoardItem( id );
		int haveNum = userItem != null ? userItem.Num : 0;
		{
			int maxNum = 99;
			int useExtraPrriceNum = (int)MasterDataManager.Instance.GetMasterGameControlParameters( (int)MasterGameControlParametersDefine.ID.UseExtraPriceRequire );
			// For extra-price items, the shown maximum becomes the threshold while holdings are
			// below it; at or above it the extra price is switched on for this Setup.
			if( this.ItemData.MasterData.HaveExtraPrice == 1 )
			{
				if( haveNum < useExtraPrriceNum )
				{
					maxNum = useExtraPrriceNum;
				}
				else
				{
					m_DispExtraPrice = true;
				}
			}

			SetItemHaveNum( haveNum ,maxNum );
		}
		m_IconName = MenuUtility.GetBoardItemImageName( boardItem.Id );
	}

	private void SetItemHaveNum( int haveNum ,int maxNum )
	{
		if( m_HaveNumText != null ){
			m_HaveNumText.text = haveNum + "/" + maxNum;
		}
	}

	private void LockSetting( BoardShopItemData data )
	{
		// Without a lock root, the lock state is left as it was.
		if( m_LockDisp.Root == null ){
			return;
		}

		// Unlocked when the city rank or the user level reaches a positive requirement. A
		// requirement of 0 never unlocks, so an item with both at 0 shows the lock with an empty
		// message.
		if( data.CityRank >= data.UnlockRank &&
			data.UnlockRank > 0 )
		{
			m_LockDisp.Root.SetActive( false );
		}
		else if( UserDataManager.Instance.Profile.m_UserLevel >= data.UnlockUserRank &&
				 data.UnlockUserRank > 0 )
		{
			m_LockDisp.Root.SetActive( false );
		}
		else
		{
			string message = string.Empty;
			if( data.UnlockRank > 0 )
			{
				string format = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Home, 401003, true );
				message = string.Format( format ,data.UnlockRank );
			}
			// When both requirements are set, the user-rank message replaces the city-rank one.
			if( data.UnlockUserRank > 0 )
			{
				string format = "ランク{0}\nから交換\nできるよ";
				message = string.Format( format ,data.UnlockUserRank );
			}
			m_LockDisp.Message.text = message;
			m_LockDisp.Root.SetActive( true );
		}
	}

	private void NeedElementsSetting( MasterShopItemsData data ,int buyNum)
	{
    	// Nothing is laid out when there are no slots or the first slot is unassigned.
    	if( m_NeedElemInfoList.Length == 0 || m_NeedElemInfoList[0] == null ){
    		return;
    	}

    	int index = 0;

    	MasterShopItemsData.NeedElem[] masterNeedElemList = data.NeedElemList;

    	// Array.Sort reorders the master array in place, so later calls see the sorted order.
    	System.Array.Sort( masterNeedElemList ,ElemSort );

    	foreach( MasterShopItemsData.NeedElem elem in masterNeedElemList )
    	{
    		// Required entries beyond the slot count are dropped.
    		if( index >= m_NeedElemInfoList.Length ){
    			break;
    		}
    		// An id of 0 or less marks an empty entry, so the slot is hidden and cleared.
    		if( elem.Id <= 0){
    			m_NeedElemInfoList[index].SetActive( false );
    			m_NeedElemInfoList[index].Setup( 0 ,0 ,0 ,0 );
    		}else{
    			m_NeedElemInfoList[index].SetActive( true );
    			m_NeedElemInfoList[index].Setup( m_ItemData.CityId ,elem.Id ,elem.Value ,buyNum );
		    	if( m_NeedElemInfoList[index].IsShortage ){
		    		m_IsShortage = true;
		    	}
    		}
    		index++;
    	}
    	// The last slot is given the currency price after the crystal entries are written.
    	int lastIndex =  m_NeedElemInfoList.Length -1;
        SetPaymentData( data ,m_NeedElemInfoList[lastIndex] ,buyNum );
	}

	/// <summary>
	/// Positive ids sort ascending and any id of 0 or less goes after them: {0, 5, 2} becomes {2,
	/// 5, 0}.
	/// </summary>
	private static int ElemSort( MasterShopItemsData.NeedElem x ,MasterShopItemsData.NeedElem y )
	{
		if( x.Id <= 0 || y.Id <= 0 ){
			return y.Id.CompareTo( x.Id );
		}
		return x.Id.CompareTo( y.Id );
	}

	private void SetPaymentData( MasterShopItemsData data ,ShopItemNeedElemDisplay needElem ,int buyNum )
	{
    	//支払い情報のセット
		if(UserDataManager.Instance == null)
		{
			return;
		}
    	int haveNum = 0;
    	string iconName = string.Empty;
    	string iconText = string.Empty;
		// Uses the extra-price fields when SetBoardItemData switched them on.
		MenuDefs.PaymentType payType = m_DispExtraPrice ? data.PayTypeEx : data.PayType;
		int payValue = m_DispExtraPrice ? data.PayValueEx : data.PayValue;
    	switch(payType){
    		case MenuDefs.PaymentType.Gold:
    			haveNum = UserDataManager.Instance.Profile.m_Coin;
    			iconName = "Icon_gold";
    			iconText = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Global, 100001, true );
    			break;
    		case MenuDefs.PaymentType.Diamond:
    			haveNum = UserDataManager.Instance.Profile.m_Gem;
    			iconName = "Icon_coin";
    			iconText = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Global, 100003, true );
    			break;
    		case MenuDefs.PaymentType.Apple:
    			haveNum = UserDataManager.Instance.Profile.m_Apple;
    			iconName = "Icon_apple";
    			iconText = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Global, 100002, true );
    			break;
    		default:
    			break;
    	}
    	// An unlisted payment type leaves the icon name empty, so the slot keeps its previous
    	// icon, and its held amount counts as 0.
    	if( needElem.IconSelector != null && iconName != string.Empty){
    		needElem.IconSelector.Apply( iconName );
    	}
    	if( needElem.Name != null ){
    		needElem.Name.text = iconText;
    	}
    	if( needElem.NeedNumText != null ){
	    	int needNum = GetItemPrice( payValue ,buyNum );
	    	// A price above the matching currency marks the whole row as short and colours the
	    	// amount as invalid.
	    	if( needNum > haveNum ){
	    		m_IsShortage = true;
				needElem.NeedNumText.text = MenuUtility.GetInvalidColorText( needNum );
			}else{
				needElem.NeedNumText.text = MenuUtility.GetValidColorText( needNum );
			}
		}
		// Activates the GameObject directly, without the button changes made by
		// ShopItemNeedElemDisplay.SetActive.
		needElem.gameObject.SetActive( true );
	}

	/// <summary>
	/// Total price is unit price times quantity: 150 × 3 = 450.
	/// </summary>
	private int GetItemPrice( int itemPrice ,int buyNum )
	{
		return itemPrice * buyNum;
	}

  /// <summary>
  /// Pairs the lock overlay root with the label showing the unlock requirement.
  /// </summary>
  [System.Serializable]
  private class LockDisplay
  {
    public GameObject Root;
    public Text Message;
  }
}
