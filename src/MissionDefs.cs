//----------------------------------------------------------------------
// ミッションで使用する定義
//----------------------------------------------------------------------

public class MissionDefs
{
	/// <summary>
	/// 通知情報の数
	/// </summary>
	public static readonly int UnlockListNum = 3;

	/// <summary>
	/// 隠し開始報酬の数
	/// </summary>
	public static readonly int RewardHideListNum = 2;

	/// <summary>
	/// 隠し終了報酬の数
	/// </summary>
	public static readonly int RewardOpenListNum = 2;

	/// <summary>
	/// 分類
	/// </summary>
	public enum Category
	{
		/// <summary>
		/// メイン
		/// </summary>
		Main = 0x00,

		/// <summary>
		/// デイリー
		/// </summary>
		Daily = 0x01,

		/// <summary>
		/// キャラ
		/// </summary>
		Character = 0x02,

		/// <summary>
		/// イベント
		/// </summary>
		Event = 0x03,

		/// <summary>
		/// キャンペーン
		/// </summary>
		Campaign = 0x04,
	}

	/// <summary>
	/// 重要度
	/// </summary>
	public enum Importance
	{
		/// <summary>
		/// 通常
		/// </summary>
		Normal = 0x00,

		/// <summary>
		/// 重要
		/// </summary>
		High = 0x01,
	}

	/// <summary>
	/// 表示タイプ
	/// </summary>
	public enum ItemDisplayType
	{
		/// <summary>
		/// 移動
		/// </summary>
		Move = 0x00,

		/// <summary>
		/// 建築
		/// </summary>
		Build = 0x01,

		/// <summary>
		/// ハッピーポイント
		/// </summary>
		HappyPoint = 0x02,

		/// <summary>
		/// 収穫
		/// </summary>
		Collect = 0x03,

		/// <summary>
		/// デコ収穫
		/// </summary>
		DecoCollect = 0x04,

		/// <summary>
		/// その他
		/// </summary>
		Other = 0x05,
	}

	/// <summary>
	/// ミッションアイテムタイプ
	/// </summary>
	public enum ItemType
	{
		/// <summary>
		/// Skip
		/// </summary>
		None = 0x00,

		/// <summary>
		/// Kittyコイン
		/// </summary>
		Coin = 0x01,

		/// <summary>
		/// リンゴ
		/// </summary>
		Apple = 0x02,

		/// <summary>
		/// キラキラ
		/// </summary>
		DiamondFree = 0x03,

		/// <summary>
		/// キラキラ
		/// </summary>
		DiamondPay = 0x04,

		/// <summary>
		/// キラキラ
		/// </summary>
		DiamondBoth = 0x05,

		/// <summary>
		/// サイコロ
		/// </summary>
		Dice = 0x06,
		
		/// <summary>
		/// 水晶
		/// </summary>
		Crystal = 0x07,
		
		/// <summary>
		/// 街
		/// </summary>
		City = 0x08,
		
		/// <summary>
		/// ボード
		/// </summary>
		Board = 0x09,
		
		/// <summary>
		/// デコパーツ
		/// </summary>
		DecoParts = 0x0A,
		
		/// <summary>
		/// 関係度
		/// </summary>
		CharaCord = 0x0B,
		
		/// <summary>
		/// 好感度
		/// </summary>
		CharaLike = 0x0C,

		/// <summary>
		/// 開拓地のレベル
		/// </summary>
		OpenAreaLv = 0x0D,

		/// <summary>
		/// ハッピーポイント
		/// </summary>
		HappyPoint = 0x0E,

		/// <summary>
		/// 北海道のハッピーポイント
		/// </summary>
		HappyPointHokkaido = 0x0F,

		/// <summary>
		/// 東北のハッピーポイント
		/// </summary>
		HappyPointTohoku = 0x10,

		/// <summary>
		/// 関東のハッピーポイント
		/// </summary>
		HappyPointKanto = 0x11,

		/// <summary>
		/// 中部のハッピーポイント
		/// </summary>
		HappyPointChubu = 0x12,
		
		/// <summary>
		/// 近畿のハッピーポイント
		/// </summary>
		HappyPointKinki = 0x13,
		
		/// <summary>
		/// 中国のハッピーポイント
		/// </summary>
		HappyPointChugoku = 0x14,
		
		/// <summary>
		/// 四国のハッピーポイント
		/// </summary>
		HappyPointShikoku = 0x15,
		
		/// <summary>
		/// 九州のハッピーポイント
		/// </summary>
		HappyPointKyusyu = 0x16,

		/// <summary>
		/// 北海道で入手したデコパーツ
		/// </summary>
		DecoPartsOnHokkaido = 0x17,

		/// <summary>
		/// 東北で入手したデコパーツ
		/// </summary>
		DecoPartsOnTohoku = 0x18,

		/// <summary>
		/// 関東で入手したデコパーツ
		/// </summary>
		DecoPartsOnKanto = 0x19,

		/// <summary>
		/// 中部で入手したデコパーツ
		/// </summary>
		DecoPartsOnChubu = 0x1A,
		
		/// <summary>
		/// 近畿で入手したデコパーツ
		/// </summary>
		DecoPartsOnKinki = 0x1B,
		
		/// <summary>
		/// 中国で入手したデコパーツ
		/// </summary>
		DecoPartsOnChugoku = 0x1C,
		
		/// <summary>
		/// 四国で入手したデコパーツ
		/// </summary>
		DecoPartsOnShikoku = 0x1D,
		
		/// <summary>
		/// 九州で入手したデコパーツ
		/// </summary>
		DecoPartsOnKyusyu = 0x1E,

		/// <summary>
		/// 友達ポイント
		/// </summary>
		FriendPoint = 0x1F,

		/// <summary>
		/// イベントポイント
		/// </summary>
		EventPoint = 0x20,

		/// <summary>
		/// 訪問中地域
		/// </summary>
		World = 0x21,

		/// <summary>
		/// チェックポイント
		/// </summary>
		CheckPoint = 0x22,

		/// <summary>
		/// おすすめ商品
		/// </summary>
		RecommendShop = 0x23,

		/// <summary>
		/// 便利アイテム商品
		/// </summary>
		BenriitemShop = 0x24,
	}

	/// <summary>
	/// ミッション用のキャラID
	/// </summary>
	public enum MissionCharacterID : int
	{
		//キティ
		/// <summary>
		/// リリィベス
		/// </summary>
		Lilizabeth = 300001,
		/// <summary>
		/// キティ
		/// </summary>
		Kitty = 300002,
		/// <summary>
		/// ダニエル
		/// </summary>
		Daniel = 300003,

		//マイメロディ
		/// <summary>
		/// メロディ
		/// </summary>
		Melody = 300011,
		/// <summary>
		/// ばつ丸
		/// </summary>
		Batumaru = 300012,
		/// <summary>
		/// プリン
		/// </summary>
		Pudding = 300013,
		/// <summary>
		/// キキ&ララ
		/// </summary>
		Kikilala = 300014,
		/// <summary>
		/// クロミ
		/// </summary>
		Kuromi = 300015,
		/// <summary>
		/// ケロっピ
		/// </summary>
		Keroppi = 300016,
		/// <summary>
		/// サム
		/// </summary>
		Sam = 300017,
		/// <summary>
		/// シナモン
		/// </summary>
		Cinnamon = 300018,
		/// <summary>
		/// キキ
		/// </summary>
		Kiki = 300019,
		/// <summary>
		/// ララ
		/// </summary>
		Lala = 300020,
	}
	/// <summary>
	/// キャラの出現のように、配置方法
	/// </summary>
	public enum SpanMethodDefine
	{
		/// <summary>
		/// なし
		/// </summary>
		None = 0x00,
		
		/// <summary>
		/// 乱数
		/// </summary>
		Random = 0x01,
		
		/// <summary>
		/// ループ
		/// </summary>
		Loop = 0x02,
	}

	/// <summary>
	/// 種類
	/// </summary>
	public enum SubCategory
	{
		/// <summary>
		/// 個別
		/// </summary>
		Unique = 0x00,
		
		/// <summary>
		/// 共通
		/// </summary>
		Common = 0x01,
	}

	/// <summary>
	/// ターゲット種別
	/// </summary>
	public enum TargetKind
	{
		/// <summary>
		/// Skip
		/// </summary>
		None = 0x00,

		/// <summary>
		/// 取得
		/// </summary>
		Get = 0x01,

		/// <summary>
		/// 消費
		/// </summary>
		Used = 0x02,

		/// <summary>
		/// 所持
		/// </summary>
		Have = 0x03,

		/// <summary>
		/// 譲渡
		/// </summary>
		Give = 0x04,

		/// <summary>
		/// 購入
		/// </summary>
		Buy = 0x05,

		/// <summary>
		/// 滞在
		/// </summary>
		Arrive = 0x06,

		/// <summary>
		/// 滞在(各都市)
		/// </summary>
		ArriveMulti = 0x07,

		/// <summary>
		/// 建築
		/// </summary>
		Build = 0x08,

		/// <summary>
		/// 着替え
		/// </summary>
		Cloth = 0x09,

		/// <summary>
		/// 収穫
		/// </summary>
		Harvest = 0x0A,

		/// <summary>
		/// レベル到達
		/// </summary>
		Level = 0x0B,

		/// <summary>
		/// スクリーンショット
		/// </summary>
		ScreenShot = 0x0C,

		/// <summary>
		/// ガチャ
		/// </summary>
		Gacha = 0x0D,

		/// <summary>
		/// 泊まり
		/// </summary>
		Stop = 0x0E,

		/// <summary>
		/// レアデコ建築
		/// </summary>
		BuildRare1 = 0x0F,
		/// <summary>
		/// BuildRare1 to BuildRare5 take the consecutive values 0x0F to 0x13, so a rarity tier can
		/// be turned into its kind as BuildRare1 + (tier - 1). For example, tier 3 gives 0x0F + 2 =
		/// 0x11, which is BuildRare3. Inserting a member inside this run would break that
		/// arithmetic and shift every later value.
		/// </summary>
		BuildRare2 = 0x10,
		BuildRare3 = 0x11,
		BuildRare4 = 0x12,
		BuildRare5 = 0x13,

		/// <summary>
		/// チェックカスタム
		/// </summary>
		Custom = 0x14,

		/// <summary>
		/// レア商品購入
		/// </summary>
		BuyRare1 = 0x15,
		/// <summary>
		/// BuyRare1 to BuyRare5 follow the same scheme at 0x15 to 0x19. For example, tier 5 gives
		/// 0x15 + 4 = 0x19. Keep the run unbroken, because Custom (0x14) and Exchange (0x1A) sit
		/// directly on either side.
		/// </summary>
		BuyRare2 = 0x16,
		BuyRare3 = 0x17,
		BuyRare4 = 0x18,
		BuyRare5 = 0x19,

		/// <summary>
		/// 交換所
		/// </summary>
		Exchange = 0x1A,

		/// <summary>
		/// お手紙
		/// </summary>
		Delivery = 0x1B,

		/// <summary>
		/// コンボ建築
		/// </summary>
		BuildCombo = 0x1C,

		/// <summary>
		/// お手紙(親密度依存)
		/// </summary>
		DeliveryRel = 0x1D,

		/// <summary>
		/// 開発
		/// </summary>
		Development = 0x1E,
	}

	/// <summary>
	/// ゲーム達成条件種別
	/// </summary>
	public enum UnlockType
	{
		/// <summary>
		/// なし
		/// </summary>
		None = 0x00,
		
		/// <summary>
		/// ミッションクリア
		/// </summary>
		Mission = 0x01,

		/// <summary>
		/// デコパーツ獲得
		/// </summary>
		DecoParts = 0x02,
		
		/// <summary>
		/// レベルアップ
		/// </summary>
		Level = 0x03,

		/// <summary>
		/// キティーコイン獲得
		/// </summary>
		Coin = 0x04,

		/// <summary>
		/// リンゴ獲得
		/// </summary>
		Apple = 0x05,

		/// <summary>
		/// キラキラ獲得
		/// </summary>
		Diamond = 0x06,

		/// <summary>
		/// 金額に関する達成条件
		/// </summary>
		Money = 0x07,
		
		/// <summary>
		/// ハッピーポイント獲得
		/// </summary>
		HappyPoint = 0x08,
		
		/// <summary>
		/// 北海道のハッピーポイント獲得
		/// </summary>
		HappyPointHokkaido = 0x09,
		
		/// <summary>
		/// 東北のハッピーポイント獲得
		/// </summary>
		HappyPointTohoku = 0x0A,
		
		/// <summary>
		/// 関東のハッピーポイント獲得
		/// </summary>
		HappyPointKanto = 0x0B,
		
		/// <summary>
		/// 中部のハッピーポイント獲得
		/// </summary>
		HappyPointChubu = 0x0C,
		
		/// <summary>
		/// 近畿のハッピーポイント獲得
		/// </summary>
		HappyPointKinki = 0x0D,
		
		/// <summary>
		/// 中国のハッピーポイント獲得
		/// </summary>
		HappyPointChugoku = 0x0E,
		
		/// <summary>
		/// 四国のハッピーポイント獲得
		/// </summary>
		HappyPointShikoku = 0x0F,
		
		/// <summary>
		/// 九州のハッピーポイント獲得
		/// </summary>
		HappyPointKyusyu = 0x10,

		/// <summary>
		/// キャラクターミッションクリア
		/// </summary>
		CharacterMission = 0x11,
	}
}
