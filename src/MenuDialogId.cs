/// <summary>
/// ダイアログID. The name is the dialog's prefab name after "MenuDialog". MenuDialogManager picks the
/// prefab by number: below 2 from MenuSysManager's system list (shown on the system canvas), 2 to 127
/// from its own list at index id - 2; anything it does not find there is loaded from Resources
/// "Menu/Dialog/MenuDialog" + name.
/// </summary>
public enum MenuDialogId
{
	None = -1,

	// システム (system canvas: MenuSysManager's list, ids 0 and 1)
	SysDialogStart = 0,
	SystemDialogLast,

	// システム
	YesNo = 2,
	MenuDialogYesNo,
	MenuDialogYesNoThird,
	Maintenance,
	AbDownload,
	TalkCharacterDummy,
	WebView,
	News,

	// タイトル・プロフィール
	CordeSetting,
	Profile,
	AvatarSetting,
	HappyPoint,
	Honor,
	HonorDescription,
	HonorReward,

	// ログインボーナス
	LoginBonus,
	EventLoginBonus,
	LoginBonusPickupBanner,
	WeekRankingNotify,
	NotifyYourTeam,

	// ボード
	ItemUse,
	LeftStep,
	SelectCity,
	SelectExchangeItem,
	Minoru,
	BoardItemDetail,
	ItemGet,
	FriendCross,
	LilizabethEvent,
	DistShuffle,

	// マス
	LuckeyEvent,
	RedSlot,
	BlueSlot,

	// 駅・街
	CityTargetInfo,
	CityTargetMultiInfo,
	CityArrivalEffect,
	CityArrivalMultiEffect,
	CityArrivalBonus,
	MultiDestReward,
	CityRankUp,
	CityUnlockItem,

	// ボード上のショップ
	CityShop,
	BoardItemShop,
	ShopItemBuy,
	CrystalHint,
	CrystalDetail,
	RecyclingShop,
	RecyclingShopBuy,
	RecyclingShopBuyResult,
	RecyclingShopShuffleCheck,

	// チェックポイント
	CheckPointDelivery,
	CheckPointReceive,
	CheckPointWeekDelivery,
	EndContentsRanking,

	// マルチゴール
	MultiDestNotice,
	MultiDestNoticeDetail,

	// 装飾
	DecoPartsDetial,
	DecoSellCheck,
	DecoPartsSell,
	DecoPartsSellResult,
	DecoPartsSort,
	DecoPartsStrength,
	DecoPartsStrengthCheck,
	LevelingGround,

	// コルデ
	CordeFull,
	CordeDetail,
	CordeBonusDitail,
	CordeChengardeZo,
	CordeShopFull,
	CordeShopItemDetail,
	CordeShopCart,
	CordePurchaseCheck,
	CordePurchaseResult,

	// ガチャ
	GachaFull,
	GachaDetail,
	GachaExpend,
	GachaResultSingle,
	GachaResultMulti,

	// ショップ
	ShopTop,
	GameMoneyShopAll,
	BirthInput,
	BuyGlobalShopItemNotice,
	BuyGlobalShopItemNoticeNonScale,
	MyItemsFull,

	// フレンド・プレゼント・ミッション
	FriendListFull,
	PresentBoxFull,
	PresentBoxAllReceive,
	Mission,
	MissionDetail,
	MissionReport,
	RankUp,
	MapSelect,
	ShareImage,

	// イベント
	LimitedEventTop,
	LimitedEventTopForRanking,
	LimitedEventEkidenTop,
	LimitedEventRanking,
	LimitedEventReward,
	LimitedEventDetail,

	// その他
	OtherTop,
	Option,
	DiamondDetail,
	OtherEtc,
	TransportTop,
	TransportOutputCheck,
	TransportOutputResult,
	TransportInput,
	TransportInputCheck,
	TransportInputResult,

	GameDialogLast = 127,	// 名前入力 (MenuTitle); the last id of the menu list
}
