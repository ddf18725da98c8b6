/*
 * Holds one shop-top entry: its shop type, a sell flag, a selection predicate that ShopItemScroll
 * assigns later, and the click and long-press callbacks a cell forwards to.
 */
using UnityEngine;

//ショップアイテムデータ
public class ShopItemData
{
	public bool IsSell;
	public MenuDefs.ShopType ShopType;
	public System.Func<int,bool> IsSelect;
	public System.Action<ShopItemData> ClickAction;
	public System.Action<ShopItemData> LongPressAction;

	public ShopItemData(System.Action<ShopItemData> clickAction)
	{
		ClickAction = clickAction;
	}

	public ShopItemData(MenuDefs.ShopType type,System.Action<ShopItemData> clickAction)
	{
		ShopType = type;
		ClickAction = clickAction;
	}
}
