using UnityEngine;

/// <summary>
/// メニュー定義クラス
/// </summary>
public class MenuDefs
{
	/// <summary>
	/// These match the Coin, Apple, Gem and RecoveryTicket IDs in GameDefs.GlobalMasterIdRange and
	/// must stay in step.
	/// </summary>
	public const int IdCoin 	= 100001;
	public const int IdApple 		= 100002;
	public const int IdGem   		= 100003;
	public const int IdStamina 		= 100004;
	public const int IdFriendPoint = 100061;

	public const string NameCoin 	= "Icon_gold";
	public const string NameApple   = "Icon_apple";
	/// <summary>
	/// The gem icon is named Icon_coin, while coin uses Icon_gold.
	/// </summary>
	public const string NameGem 	= "Icon_coin";
	public const string NameStamina = "Icon_stamina";
	public const string NameTicket  = "Icon_ticket";
	public const string NameFriendPoint = "Icon_friendP";
	public const string NameHappyPoint = "Icon_happy";
	public const string NameRecoveryTicket = "Item_100004";

	public const string NoneDataText = "-";

	/// <summary>
	/// Hashes are computed once at load, so state names must match the animator exactly.
	/// </summary>
	public static readonly int HashOpen 	= Animator.StringToHash("Open");
	public static readonly int HashClose 	= Animator.StringToHash("Close");
	public static readonly int HashIdle 	= Animator.StringToHash("Idle");
	public static readonly int HashLoop 	= Animator.StringToHash("Loop");
	public static readonly int HashSlotWin = Animator.StringToHash("EF_slot_win");
	public static readonly int HashSlotDarkIn = Animator.StringToHash("redslot_lose");
	public static readonly int HashSlotLose = Animator.StringToHash("EF_slot_lose");

	public const float CityTapWaitTime	= 0.3f;		//シティページをタップした時、アニメーションが終わってからページ遷移するまでのウェイト時間

	// 説明表示のフラグ ID指定表示
	// iDに合致するものを表示するようにする
	// ユーザーのIDと操作して、一致したら表示する、しない
	public enum FirstInfoType{
		/// <summary>
		/// Order matches the IdFirstInfo constants below; keep the two in step.
		/// </summary>
		Corde,
		Shuffle,
		Leveling,
		CordeShop,
		FriendTap,
		FriendMap,
		BluePanel,
		RedPanel,
		LuckyPanel,
		BoardShop,
		MultiDest,
		GlobalShop,
		RecycleShop,
		ArrivalTrainingIsland,
		Num,
	}

	/// <summary>ID割当</summary>
	public const int IdFirstInfoCorde 			= 600001;		/// コルデ
	/// <summary>
	/// IDs step by 100 from 600001, but the last two jump to the 611000 range.
	/// </summary>
	public const int IdFirstInfoShuffle		 		= 600101;		/// シャッフル
	public const int IdFirstInfoLeveling 		= 600201;		/// 育成
	public const int IdFirstInfoCordeShop 	= 600301;		/// コルデの実
	public const int IdFirstInfoFriendTap    = 600401;		/// 友達扱う
	public const int IdFirstInfoFriendMap      = 600501;		/// 友達マップ
	public const int IdFirstInfoBluePanel      =600601;		/// ブルーパネル
	public const int IdFirstInfoRedPanel      =	600701;		/// レッドパネル
	public const int IdFirstInfoLuckyPanel    =	600801;		/// ラッキーパネル
	public const int IdFirstInfoBoardShop     =	600901;		/// スゴロクアイテムショップ
	public const int IdFirstInfoMultiDest     =	601001;		/// マルチゴール
	public const int IdFirstInfoGlobalShop    =	601101;		/// グローバルショップ
	public const int IdFirstinfoRecycleShop   =611201;		/// リサイクルショップ
	public const int IdFirstInfoArrivalTrainingIsland   =611301;		/// 終着タウン

	/// <summary>フレンドウィッシュの状態</summary>
	public enum FriendWishStatus
	{
		None,
		Enable,		/// ゲーム参加しているがユーザー選択していない
		Send,		/// 選択済み送信
		Dice,		/// ダイス
		Request,    /// ユーザーへのウィッシュ依頼待ち
	}

	/// <summary>メニュータブ　切り替え</summary>
	public enum GlobalMenuType{
		Mission,			// Cord Mission
		Corde,				// Corde接続
		Gacha,				// Gacha画面へ遷移
		Shop,				// Shopへ遷移
		Friend,				// Friends
		MailBox,			// お知らせボックス
		News,				// Newing
		Other,				// その他
		ScreenShot,			// スクリーンショット
		Num,
	}

	/// <summary> ショップの種類　タブ切り替え 定義 </summary>
	public enum ShopType
	{
		Recommend=0,	// おすすめ
		Benriitem=1,	// 便利商品
		Kisekae=2,		// 着せ替え
		Gem=3,			// ジェム
		Coin=4,			// コイン
		Stamina=5,		// スタミナ
		GlobalShop=Recommend,	// おすすめ (GameMoneyShopItem)
	}

	public enum ItemType
	{
		None = 0,
		Coin = 1,
		Apple = 2,
		Gem = 3,
		Stamina = 4,
		BoardItem = 5,
		Crystal = 6,
		Corde = 7,
		Building = 8,
		FriendPoint = 9,
		EventPoint = 10,
	}

	/// <summary>お金の種類</summary>
	public enum MoneyType
	{
		Gem, 			// ジェム
		Coin,			// コイン
		Apple,			// リンゴ
		HappyPoint,		// ハピーポイント
	}

	// アイテムのタブ種類
	public enum ItemTabType
	{
		Dice, 			// サイコロ
		BoardItem, 		// ボードアイテム（ワープ `キティキティ
		Crystal,		// クリスタル
		Harvest,		// スピードアップ　自動収穫、即成長
	}

	/// <summary> ミッションタブの種類 定義</summary>
	public enum HonorCategory
	{
		City=0,
		Map=1,
		Collector=2,
		Mission=3,
		Contact=4,
		Other=5,
		Num=6,
		None=-1,
	}

	/// <summary>グルラン表彰状態</summary>
	public enum HonorStatus
	{
		None=0,
		Reward=1,
		Have=2,
	};

	/// <summary>プレゼント状態</summary>
	public enum PresentStatus
	{
		Full=0,		// 満タン近い！
		CanReceive=1,		// 受け取り可能
		CanReceiveOverDelete=2,	// 受け取ると古いプレゼント勝手に消える
		CanReceiveOverGet=3, 	// 受け取ると後で消える
		FullDecoParts=4,    // 装飾パーツ満タン
	}

	// 支払い方法
	public enum PaymentType
	{
		Gold = 0,
		Diamond,
		Apple,
		Coin = Gold,
	}

	/// <summary>
	/// 報酬カテゴリ: a reward's category number, as MenuUtility.GetRewardItemImageName reads it (4 is
	/// Icon_stamina). No category number is known for FEATE, so no reward carries it.
	/// </summary>
	public enum RewardCategory
	{
		FEATE = -1,
		STAMINA = 4,
	}

	/// <summary>エンドコンテンツランキングタブ種類</summary>
	public enum EndContentsRankingTabType
	{
		HappyPoint,
		GoalCount,
		Delivery,
	}

	/// <summary>イベントランキングタブ種類</summary>
	public enum LimitedEventRankingTabType
	{
		TopPage,
		MyPage,
	}

	/// <summary>イベント報酬カテゴリ</summary>
	public enum LimitedEventRewardCategory
	{
		Point,
		Ranking,
		Win,
	}

    /// <summary>早着ターン着陸まで</summary>
    public static readonly int EarlyArrivalTurnMax = 6;
}
