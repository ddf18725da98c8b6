/// <summary>
/// These are keys for tuning parameters read from master data. The enum holds only the lookup key,
/// not the value itself.
/// </summary>
public class MasterGameControlParametersDefine
{
	public enum ID {
		/// <summary>
		/// This parameter caps the number of items bought in a single turn.
		/// </summary>
		BoardItemPurchaseLimitNum = 1, //!!<[1ターン内で購入できる最大の商品個数]
		/// <summary>
		/// This value is added on top of the coins earned while staying in a city.
		/// </summary>
		CityBonusCoinAddValue = 2, //!!<[街に滞在中に獲得できるコインの値に加算する値]
		/// <summary>
		/// Owned count from which a shop item with HaveExtraPrice is sold at its extra price (ShopItemInfoDisplay).
		/// </summary>
		UseExtraPriceRequire = 3,
	};
}
