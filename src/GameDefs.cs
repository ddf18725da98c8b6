using UnityEngine;

public class GameDefs
{
    /// <summary>ボードアイテムIDカテゴリ判定範囲</summary>
    public const int BoardItemSystemRange = 100100;	

	/// <summary>インフレ価格倍率</summary>
	public const int InflationPriceRate = 2;

	/// <summary>装飾売却倍率(0.01f単位指定)</summary>
	public const float SellPriceRate = 0.5f;

	/// <summary>報酬増加倍率</summary>
	public const int RewardUpRate = 2;

	/// <summary>ダイスの数</summary>
	public static readonly int DiceCount = 6;

	/// <summary>ダイスリストの幅</summary>
	public static readonly float ListDiceWidth = 80f;


	/// <summary>マスターdataののグローバル扱いで利用します (IDの下4(万)桁以下は情報なしとする）</summary>
	public enum GlobalMasterIdRange {
		/// <summary>
		/// IDs overlap: Coin to RecoveryTicket and the field develop items lie inside BoardItemMin
		/// to BoardItemMax, so range checks need ordering.
		/// </summary>
		Coin 				= 100001,		/// コインID
		Apple 				= 100002,		/// リンゴID
		Gem 				= 100003,		/// ダイヤID
		RecoveryTicket		= 100004,		/// 体力回復チケットID

		FieldDevelopItemMin	= 100205,		/// Field発展アイテム ID
		FieldDevelopItemMax	= 100206,		/// Field発展アイテム ID Max

		BoardItemMin 		= 100011,		/// ボードアイテムID Min
		BoardItemMax 		= 199999,		/// ボードアイテムID Max

		CharacterMin 		= 300001,		/// キャラクターMin
		CharacterMax 		= 399999,		/// キャラクターMax

		CrystalMin 			= 400001,		/// クリスタルMin
		CrystalMax 			= 499999,		/// クリスタルMax

		CordeSerieseMin		= 700001,		/// コルデセットID Minimum
		CordeSerieseMax		= 799999,		/// コルデセットID Max

		EventPointMin		= 800001,		/// イベントポイントID Min
		EventPointMax		= 899999,		/// イベントポイントID Max

		/// <summary>
		/// These ranges nest inside CrystalMin to CrystalMax.
		/// </summary>
		LilizabethReturnMin 	= 410101,	/// リリザベート お返し MassterデータのmIn
		LilizabethReturnMax		= 411001,	/// リリザベート お返し MassterでーたのMAX

		LilizabethBadgeMin		= 420101,	/// リリザベート バッジ	 MinimumId
		LilizabethBadgeMax		= 421001,	/// リリザベート バッジ	 MaximumId

		CityMin 			= 1100001,		/// 都市名ID Min
		CityMax 			= 1199999,		/// 都市名ID Max

		CordeMin 			= 6000001,		/// コルデID Min
        CordeMax 			= 6999999,		/// コルデID Max

        /// <summary>
        /// These IDs reach eight digits, still inside the int range.
        /// </summary>
        DecoPartsMin            = 50000001,     ///装飾アイテムIDMin
        DecoPartsMax            = 79999999,     /// 装飾アイテムIDMax
	};
	/// <summary>ダイス状態</summary>
	public enum DiceType
	{
		Default,
		Fixed1_3,		// 1から3固定
		Fixed4_6,		// 4から6固定
		Fixed1,			// 1固定
		Fixed2, 		// 2固定
		Fixed3, 		// 3固定
		Fixed4, 		// 4固定
		Fixed5, 		// 5固定
		Fixed6, 		// 6固定
	};

	public enum Direction
	{
		North,			// 北
		East,			// 東
		South,			// 南
		West,			// 西
	};

	/// <summary> ボードアイテムカテゴリ </summary>
	public enum BoardItemCategory {
		Dice=0,			///<サイコロ
		Panel,			///<色パネル
		Coin,			///<コイン
		Apple,			///<アップル
	};

	public enum BoardItemType {
		Dice = 0,				//サイコロ 
		Panel = 1,				//色パネル
		KittyPins = 2,			//キティピン
		Warp = 3,				//ワープ
		AutoHarvest = 4,		//自動収穫
		FullRipen	= 5,		//完全熟成
		Lilizabeth	= 6,		//リリザベート
		Lucky	= 7,			//ラッキー
	};

	/// <summary>チェックポイントの種類</summary>
	public enum CheckPointType
	{
		None,
		Delivery,
		Receive,
		WeekDelivery,
	};

	/// <summary>報酬類の定義</summary>
	public enum RewardItemType {
		None,
		Coin,
		Apple,
		Diamond,
		Dice,
		Crystal,
		Board,
		DecoParts,
		CharaCorde,
		CharaLike,
		OpenAreaLv,
		HappyPoint,
		GachaTicket,
		RecoveryTicket,
		FriendPoint,
		DiamondPayment,
		WorldChange,
		DECOPARTS = DecoParts,
	}

	/// <summary>MasterDataItem限界値</summary>
	public enum MaxValue{
		/// <summary>
		/// Caps for stored amounts; each fits in an int.
		/// </summary>
		Coin = 99999999,
		Gem = 9999999,
		HappyPoint 	= 99999999,
		GachaPoint 	= 999999,
		GachaTicket = 999,
		EventGachaTicket = 999,
		GoodPoint 	= 999999,
		FriendPoint 	= 999999,
		Dice 		= 999,
		Crystal 		= 999,
		Deco 		= 999,
		DecoAll 		= 9999,
		Corde 		= 999,
	}

	/// <summary>イベントループ判定用ID</summary>
	public enum LimitedEventCategory{
		None,			// なし
		Normal,			// ノーマルイベント
		Ranking,		// ランキングイベント
		HappyRanking,	// ハッピーランキング
		EkidenRanking,	// 駅伝イベント
	}

	/// <summary>イベント進行状態</summary>
	public enum LimitedEventStatus{
		None,			// なし
		Open,			// 開催中
		Close_Reward,	// 終了：報酬受取待ち
		Close_Aggregate,// 終了：集計中
		Close,			// 終了：末処理完了
		EndMission = Close_Reward,	// 終了 (これ以降はミッション・ショップ無し)
	}
}
