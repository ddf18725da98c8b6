/// <summary>
/// These are lucky event kinds, numbered from 1 with no gaps, that match the master data.
/// </summary>
public class MasterLuckeyeventDefine
{
	/// <summary>
	/// Changing a number here changes which event the stored data selects.
	/// </summary>
	public enum ID {
		BoardItem = 1, //!!<[ボードアイテム付与]
		Coin = 2, //!!<[コイン獲得]
		Apple = 3, //!!<[リンゴ獲得]
		Crystal = 4, //!!<[水晶付与]
		Stamina = 5, //!!<[スタミナ付与]
		MoveToCity = 6, //!!<[最寄りの街へ移動]
		MoveToItemShop = 7, //!!<[アイテム屋へ移動]
		Lilizabeth = 8, //!!<[パティスリーリリィベスへ移動]
		/// <summary>
		/// This event lasts 10 turns, which matches the half-price board item 100107.
		/// </summary>
		Bargain = 9, //!!<[特価商品10ターン(首都圏)]
		Harvest = 10, //!!<[即時収穫]
		RewardUp = 11, //!!<[効果倍増]
		JustStop = 12, //!!<[大当たり!]
		PetitReset = 13, //!!<[リンゴ下復活]
		/// <summary>
		/// This is the 10-step move that corresponds to board item 100126.
		/// </summary>
		FastMove = 14, //!!<[10歩移動]
	};
}
