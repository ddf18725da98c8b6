/*
 * Holds one recycle-shop lineup entry, built from a server lineup item and then updated by the
 * display code, which sorts NeedElements in place and writes IsExcess, and by the scroll, which
 * attaches the click and long-press callbacks.
 */
using System;

public class RecycleShopItemData
{
	[Serializable]
	public class NeedElem
	{
		public int Id;
		public int Value;

		public NeedElem(int id = 0, int value = 0)
		{
			Id = id;
			Value = value;
		}
	}

	public int 	     Id;
	public int 	     Amount;
	public int       ShopItemId;
	public int       DisplayNum;
	public NeedElem[]     NeedElements;
	public MenuDefs.PaymentType PaymentType;
	public int       Price;
	public int       LimitedNum;
	public int       BuyCount;
	public bool      IsExcess;
	public Action           SetPlaying;
	public Func<bool>       IsPlaying;
	public Action<object>       ClickAction;
	public Action<object>       LongPressAction;

	public RecycleShopItemData()
	{
	}

	public RecycleShopItemData(NWRecycleLineupGet.ItemInfo info)
	{
		// A null info leaves every field at its default, so NeedElements stays null.
		if (info == null)
		{
			return;
		}

		Id = info.crystal_id;
		ShopItemId = info.recycle_id;
		Amount =  info.crystal_num;
		DisplayNum = info.lineup_column_id;

		PaymentType = (MenuDefs.PaymentType)info.pay_type;
		Price = info.pay_value;
		LimitedNum = info.limit_num;
		BuyCount = info.trade_count;

		// Each server need entry becomes one NeedElem at the same index with the same id and
		// count; a null list leaves NeedElements null rather than empty.
		if(info.need_crystal_list != null)
		{
			NeedElements = new NeedElem[info.need_crystal_list.Length];
			for(int i = 0; i < NeedElements.Length; i++) {
				NeedElements [i] = new NeedElem (0, 0);
				NeedElements [i].Id = info.need_crystal_list [i].crystal_id;
				NeedElements [i].Value = info.need_crystal_list [i].crystal_num;
			}
		}
	}
}
