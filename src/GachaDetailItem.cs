/*
 * Holds one gacha lineup entry (its id, a rarity used for ordering, and a click callback) and a
 * view that shows such an entry and passes button clicks to that callback, with the entry itself
 * as the argument.
 */
using UnityEngine;
using MasterData;

public class GachaDetailItemData
{
	public int Id;
	public int Rarity;
	public System.Action<GachaDetailItemData> ClickAction;

	public GachaDetailItemData( int id, System.Action<GachaDetailItemData> clickAction )
	{
		Id = id;
		Rarity = 0;
		ClickAction = clickAction;

		// Rarity is read from decoparts master data only for Building ids, so every other item
		// type, and a Building with no master row, keeps rarity 0.
		MenuDefs.ItemType itemType = MenuUtility.GetItemType( id );
		if( itemType == MenuDefs.ItemType.Building )
		{
			MasterDecopartsData masterData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsData( id );
			if( masterData != null )
			{
				Rarity = masterData.Rarity;
			}
		}
	}
}

public class GachaDetailItem : MonoBehaviour
{
	[SerializeField] private GachaItemDataDisplay m_DataDisplay;

	private GachaDetailItemData m_ItemData;

	public void Setup( GachaDetailItemData data )
	{
		// A null entry leaves the previously stored entry in place.
		if( data == null ){ return; }
		
		if( m_DataDisplay != null )
		{
			m_DataDisplay.Setup( data.Id, false );
		}

		m_ItemData = data;
	}

	// Button Events
	public void OnClickButton()
	{
		if( m_ItemData == null ){ return; }

		m_ItemData.ClickAction.Invoke( m_ItemData );
	}
}
