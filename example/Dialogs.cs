// The engine's part for the game's dialogs: the prefab each MenuDialogId opens (a blank placeholder holding the dialog's
// own class; no art), put in the lists MenuSysManager (ids 0-1) and MenuDialogManager (ids 2-127) read.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    public static partial class Host
    {
        static readonly Dictionary<MenuDialogId, Type> DialogClasses = new Dictionary<MenuDialogId, Type>
        {
            { MenuDialogId.SysDialogStart, typeof(MenuDialogDecide) },
            { MenuDialogId.SystemDialogLast, typeof(LayoutMenuWindow) },
            { MenuDialogId.YesNo, typeof(MenuDialogTwoButtons) },
            { MenuDialogId.MenuDialogYesNo, typeof(MenuDialogTwoButtons) },
            { MenuDialogId.MenuDialogYesNoThird, typeof(MenuDialogThreeButtons) },
            { MenuDialogId.Maintenance, typeof(MaintenanceWindow) },
            { MenuDialogId.AbDownload, typeof(AbDownloadWindow) },
            { MenuDialogId.TalkCharacterDummy, typeof(TalkCharacterDummyWindow) },
            { MenuDialogId.WebView, typeof(WebViewDisplayWindow) },
            { MenuDialogId.News, typeof(NewsWindow) },
            { MenuDialogId.CordeSetting, typeof(CordeSettingWindow) },
            { MenuDialogId.Profile, typeof(ProfileWindow) },
            { MenuDialogId.AvatarSetting, typeof(AvatarSettingWindow) },
            { MenuDialogId.HappyPoint, typeof(HappyPointWindow) },
            { MenuDialogId.Honor, typeof(HonorWindow) },
            { MenuDialogId.HonorDescription, typeof(HonorDescriptionWindow) },
            { MenuDialogId.HonorReward, typeof(HonorRewardWindow) },
            { MenuDialogId.LoginBonus, typeof(LoginBonusWindow) },
            { MenuDialogId.EventLoginBonus, typeof(EventLoginBonusWindow) },
            { MenuDialogId.LoginBonusPickupBanner, typeof(LoginBonusPickupWindow) },
            { MenuDialogId.WeekRankingNotify, typeof(WeekRankingNotifyResultWindow) },
            { MenuDialogId.NotifyYourTeam, typeof(EkidenNotifyYourTeamWindow) },
            { MenuDialogId.ItemUse, typeof(ItemUseWindow) },
            { MenuDialogId.LeftStep, typeof(LeftStepDialog) },
            { MenuDialogId.SelectCity, typeof(SelectCityWindow) },
            { MenuDialogId.SelectExchangeItem, typeof(SelectExchangeItemWindow) },
            { MenuDialogId.Minoru, typeof(MinoruWindow) },
            { MenuDialogId.BoardItemDetail, typeof(BoardItemDetailWindow) },
            { MenuDialogId.ItemGet, typeof(ItemGetDialog) },
            { MenuDialogId.FriendCross, typeof(FriendCrossDialog) },
            { MenuDialogId.LilizabethEvent, typeof(LilizabethEventWindow) },
            { MenuDialogId.DistShuffle, typeof(DistinationShuffleWindow) },
            { MenuDialogId.LuckeyEvent, typeof(LuckeyEventWindow) },
            { MenuDialogId.RedSlot, typeof(SlotWindow) },
            { MenuDialogId.BlueSlot, typeof(SlotWindow) },
            { MenuDialogId.CityTargetInfo, typeof(TargetCityInfoWindow) },
            { MenuDialogId.CityTargetMultiInfo, typeof(TargetMultiCityInfoWindow) },
            { MenuDialogId.CityArrivalEffect, typeof(ArrivalEffectWindow) },
            { MenuDialogId.CityArrivalMultiEffect, typeof(ArrivalEffectMultiWindow) },
            { MenuDialogId.CityArrivalBonus, typeof(CityArrivalBonusWindow) },
            { MenuDialogId.MultiDestReward, typeof(CityArrivalMultiBonusWindow) },
            { MenuDialogId.CityRankUp, typeof(CityRankupWindow) },
            { MenuDialogId.CityUnlockItem, typeof(CityUnlockItemWindow) },
            { MenuDialogId.CityShop, typeof(CityShopWindow) },
            { MenuDialogId.BoardItemShop, typeof(BoardShopWindow) },
            { MenuDialogId.ShopItemBuy, typeof(ShopItemBuyWindow) },
            { MenuDialogId.CrystalHint, typeof(MenuDialogCrystalHint) },
            { MenuDialogId.CrystalDetail, typeof(CrystalDetailWindow) },
            { MenuDialogId.RecyclingShop, typeof(RecyclingShopWindow) },
            { MenuDialogId.RecyclingShopBuy, typeof(RecyclingShopBuyWindow) },
            { MenuDialogId.RecyclingShopBuyResult, typeof(RecyclingShopBuyResultWindow) },
            { MenuDialogId.RecyclingShopShuffleCheck, typeof(RecyclingShopShuffleCheckWindow) },
            { MenuDialogId.CheckPointDelivery, typeof(CheckPointDeliveryWindow) },
            { MenuDialogId.CheckPointReceive, typeof(CheckPointReceiveWindow) },
            { MenuDialogId.CheckPointWeekDelivery, typeof(CheckPointWeekDeliveryWindow) },
            { MenuDialogId.EndContentsRanking, typeof(EndContentsRankingWindow) },
            { MenuDialogId.MultiDestNotice, typeof(MultiDestNoticeWindow) },
            { MenuDialogId.MultiDestNoticeDetail, typeof(MultiDestNoticeDetailWindow) },
            { MenuDialogId.DecoPartsDetial, typeof(DecoPartsDetailWindow) },
            { MenuDialogId.DecoSellCheck, typeof(DecoPartsSellCheckWindow) },
            { MenuDialogId.DecoPartsSell, typeof(DecoPartsSellWindow) },
            { MenuDialogId.DecoPartsSellResult, typeof(DecoPartsSellResultWindow) },
            { MenuDialogId.DecoPartsSort, typeof(DecoPartsSortWindow) },
            { MenuDialogId.DecoPartsStrength, typeof(DecoPartsStrengthenWindow) },
            { MenuDialogId.DecoPartsStrengthCheck, typeof(DecoPartsStrengthenCheckWindow) },
            { MenuDialogId.LevelingGround, typeof(LevelingGroundWindow) },
            { MenuDialogId.CordeFull, typeof(CordeWindowFullDialog) },
            { MenuDialogId.CordeDetail, typeof(CordeDetailWindow) },
            { MenuDialogId.CordeBonusDitail, typeof(CordeBonusDetailWindow) },
            { MenuDialogId.CordeChengardeZo, typeof(CordeChangardeZoWindow) },
            { MenuDialogId.CordeShopFull, typeof(CordeShopFullWindow) },
            { MenuDialogId.CordeShopItemDetail, typeof(CordeShopItemDetailWindow) },
            { MenuDialogId.CordeShopCart, typeof(CordeShopCartWindow) },
            { MenuDialogId.CordePurchaseCheck, typeof(CordeShopPurchaseCheckWindow) },
            { MenuDialogId.CordePurchaseResult, typeof(CordeShopPurchaseResultWindow) },
            { MenuDialogId.GachaFull, typeof(GachaFullWindow) },
            { MenuDialogId.GachaDetail, typeof(GachaDetailWindow) },
            { MenuDialogId.GachaExpend, typeof(GachaExpendWindow) },
            { MenuDialogId.GachaResultSingle, typeof(GachaSingleResultWindow) },
            { MenuDialogId.GachaResultMulti, typeof(GachaMultiResultWindow) },
            { MenuDialogId.ShopTop, typeof(ShopTopWindow) },
            { MenuDialogId.GameMoneyShopAll, typeof(GameMoneyShopAllWindow) },
            { MenuDialogId.BirthInput, typeof(BirthInputWindow) },
            { MenuDialogId.BuyGlobalShopItemNotice, typeof(BuyGlobalShopItemNoticeWindow) },
            { MenuDialogId.BuyGlobalShopItemNoticeNonScale, typeof(BuyGlobalShopItemNoticeWindow) },
            { MenuDialogId.MyItemsFull, typeof(BuyGlobalShopItemNoticeWindow) },
            { MenuDialogId.FriendListFull, typeof(FriendWindowFullDialog) },
            { MenuDialogId.PresentBoxFull, typeof(PresentBoxFullWindow) },
            { MenuDialogId.PresentBoxAllReceive, typeof(PresentBoxAllReceiveWindow) },
            { MenuDialogId.Mission, typeof(MissionScrollWindow) },
            { MenuDialogId.MissionDetail, typeof(MissionDetailWindow) },
            { MenuDialogId.MissionReport, typeof(MissionReportWindow) },
            { MenuDialogId.RankUp, typeof(RankUpWindow) },
            { MenuDialogId.MapSelect, typeof(MapSelectWindow) },
            { MenuDialogId.ShareImage, typeof(ShareImageWindow) },
            { MenuDialogId.LimitedEventTop, typeof(LimitedEventWindow) },
            { MenuDialogId.LimitedEventTopForRanking, typeof(LimitedEventWindow) },
            { MenuDialogId.LimitedEventEkidenTop, typeof(LimitedEventEkidenWindow) },
            { MenuDialogId.LimitedEventRanking, typeof(LimitedEventRankingWindow) },
            { MenuDialogId.LimitedEventReward, typeof(LimitedEventRewardWindow) },
            { MenuDialogId.LimitedEventDetail, typeof(LimitedEventDetailWindow) },
            { MenuDialogId.OtherTop, typeof(OtherTopWindow) },
            { MenuDialogId.Option, typeof(OptionWindow) },
            { MenuDialogId.DiamondDetail, typeof(DiamondDetailWindow) },
            { MenuDialogId.OtherEtc, typeof(OtherEtcWindow) },
            { MenuDialogId.TransportTop, typeof(TransportTopWindow) },
            { MenuDialogId.TransportOutputCheck, typeof(TransportOutputCheckWindow) },
            { MenuDialogId.TransportOutputResult, typeof(TransportOutputResultWindow) },
            { MenuDialogId.TransportInput, typeof(TransportInputWindow) },
            { MenuDialogId.TransportInputCheck, typeof(TransportInputCheckWindow) },
            { MenuDialogId.TransportInputResult, typeof(TransportInputResultWindow) },
            { MenuDialogId.GameDialogLast, typeof(NameSettingWindow) },
        };

        /// <summary>The dialog prefab list from id first to last (MenuDialogManager indexes it by id - first).</summary>
        static GameObject[] DialogPrefabs(int first, int count)
        {
            var list = new GameObject[count];
            foreach (var d in DialogClasses)
                if ((int)d.Key >= first && (int)d.Key < first + count)
                {
                    list[(int)d.Key - first] = Prefab("MenuDialog" + d.Key, d.Value);
                    if (DialogFixUps.TryGetValue(d.Key, out var fix)) fix(list[(int)d.Key - first]);
                }
            // Prefabs are assets: they outlive scene loads (the system dialogs are made once, with the title).
            UnityEngine.Object.DontDestroyOnLoad(prefabs);
            return list;
        }

        // Per-dialog fix-ups: the serialized references a dialog's prefab would set that a blank placeholder lacks.
        static readonly Dictionary<MenuDialogId, Action<GameObject>> DialogFixUps = new Dictionary<MenuDialogId, Action<GameObject>>
        {
            // The deco strengthening window's material list cell.
            { MenuDialogId.DecoPartsStrength, go => Set(go.GetComponentInChildren<DecoPartsScroll>(true), "m_CellPrefab", Prefab("DecoPartsItem", typeof(DecoPartsItem))) },
            // The steps left, drawn with the digit sprites "Num01_00".."Num01_09".
            { MenuDialogId.LeftStep, go => { foreach (var s in go.GetComponentsInChildren<FenreTec.ImageSelector>(true)) s.spritesheet = Sheet("Num01_0", 10); } },
            // The dress-up window and the outfit shop: the preview, two banner slots, the part lists' cell; the shop's
            // category tabs (the set tab, then one per wearable category); the cart's list.
            { MenuDialogId.CordeFull, go => { CordeWindow(go); Set(go.GetComponent<CordeWindowFullDialog>(), "m_BannerDisplayObjects", Banners(go)); CordeTabs(go); } },
            { MenuDialogId.CordeShopFull, go => { CordeWindow(go); Set(go.GetComponent<CordeShopFullWindow>(), "m_BannerDisplayObjects", Banners(go)); CordeTabs(go); } },
            { MenuDialogId.CordeShopCart, CordeWindow },
            { MenuDialogId.AvatarSetting, CordeWindow },
            { MenuDialogId.CordePurchaseCheck, go => { foreach (var icon in go.GetComponentsInChildren<FenreTec.ImageSelector>(true)) icon.spritesheet = Sheet("Icon_gold", "Icon_coin"); } },
            // The global shop: its four tabs (recommended, convenience, gems, coins) and its item cell with the price icons.
            { MenuDialogId.GameMoneyShopAll, go => {
                var shop = go.GetComponent<GameMoneyShopAllWindow>();
                foreach (var type in new[] { MenuDefs.ShopType.Recommend, MenuDefs.ShopType.Benriitem, MenuDefs.ShopType.Gem, MenuDefs.ShopType.Coin })
                {
                    var tab = Make("Tab" + type, ((GameObject)Get(shop, "m_TabRoot")).transform, typeof(GameMoneyCategoryTab));
                    Set(tab.GetComponent<GameMoneyCategoryTab>(), "m_CategoryType", type);
                    tab.SetActive(true);
                }
                var cell = Prefab("GameMoneyShopItem", typeof(GameMoneyShopItem));
                foreach (var icon in cell.GetComponentsInChildren<FenreTec.ImageSelector>(true)) icon.spritesheet = Sheet("Icon_coin", "Icon_gold");
                Set(go.GetComponentInChildren<GameMoneyShopScroll>(true), "m_CellPrefab", cell); } },
            { MenuDialogId.BuyGlobalShopItemNotice, go => { ShopNotice(go); Set(go.GetComponent<BuyGlobalShopItemNoticeWindow>(), "m_Numbercounter", null); } },   // a recommended set: no count
            { MenuDialogId.MyItemsFull, ShopNotice },   // a convenience item: its count
            { MenuDialogId.BuyGlobalShopItemNoticeNonScale, go => { ShopNotice(go); Set(go.GetComponent<BuyGlobalShopItemNoticeWindow>(), "m_Numbercounter", null); } },   // one at a time: no count
            // The gacha list: its banner cell and its ticket and friend point icons; the spend check's currency icons.
            { MenuDialogId.GachaFull, go => {
                Set(go.GetComponentInChildren<GachaItemScroll>(true), "m_CellPrefab", Prefab("GachaItem", typeof(GachaItem)));
                foreach (var icon in go.GetComponentsInChildren<FenreTec.ImageSelector>(true)) icon.spritesheet = Sheet("Icon_ticket", "Icon_friendP"); } },
            { MenuDialogId.GachaExpend, go => { foreach (var icon in go.GetComponentsInChildren<FenreTec.ImageSelector>(true)) icon.spritesheet = Sheet("Icon_coin", "Icon_ticket", "Icon_friendP"); } },
            // The friend list's row, and the profile's avatar.
            { MenuDialogId.FriendListFull, go => { var row = Prefab("FriendItem", typeof(FriendItem));
                foreach (var s in row.GetComponentsInChildren<FenreTec.ImageSelector>(true)) s.spritesheet = Sheet("Button_yellowL", "Button_grayL", "Button_greenL", "Button_blueL");
                var list = go.GetComponentInChildren<FriendScroll>(true);
                Set(list, "m_CellPrefab", row);
                ((RectTransform)list.transform).sizeDelta = new Vector2(1000f, 400f); } },   // the list's view: room for a page of rows
            // The mission list's rows (the list and the campaign list), and a New mark per MissionDefs.Category.
            { MenuDialogId.Mission, go => { foreach (var list in go.GetComponentsInChildren<MissionScrollControler>(true)) Set(list, "m_CellPrefab", Prefab("MissionScrollItem", typeof(MissionScrollItem)));
                Set(go.GetComponent<MissionScrollWindow>(), "m_NoticeMarks", Array.ConvertAll(Children(go, "NewMark", Enum.GetValues(typeof(MissionDefs.Category)).Length), m => m.AddComponent<UnityEngine.UI.Image>())); } },
            // The mission report's reward rows (MissionDefs.RewardOpenListNum of them, as the window reads them): icon, name, count.
            { MenuDialogId.MissionReport, go => Set(go.GetComponent<MissionReportWindow>(), "m_ItemList", Array.ConvertAll(Children(go, "Reward", MissionDefs.RewardOpenListNum),
                r => new MissionReportWindow.GetItem { Root = r, Icon = r.AddComponent<MultiImageSelector>(), Name = r.AddComponent<UnityEngine.UI.Text>(), Count = Children(r, "Count", 1)[0].AddComponent<UnityEngine.UI.Text>() })) },
            // The present box's row of two gifts, built as the row prefab's own Create() builds it.
            { MenuDialogId.PresentBoxFull, go => { var row = Prefab("PresentBoxItem", typeof(PresentBoxItem));
                Set(row.GetComponent<PresentBoxItem>(), "m_Prefab", Prefab("PresentBoxItemDisplay", typeof(PresentBoxItemDisplay)));
                row.GetComponent<PresentBoxItem>().Create();
                var list = go.GetComponentInChildren<PresentBoxScroll>(true);
                Set(list, "m_CellPrefab", row);
                ((RectTransform)list.transform).sizeDelta = new Vector2(600f, 1000f); } },   // the list's view: room for a page of rows
            { MenuDialogId.PresentBoxAllReceive, go => Set(go.GetComponentInChildren<PresentBoxReceiveScroll>(true), "m_CellPrefab", Prefab("PresentBoxReceiveItem", typeof(PresentBoxReceiveItem))) },
            // The honor list's row of three honors, built as the row prefab's own Create() builds it.
            { MenuDialogId.Honor, go => { var row = Prefab("HonorScrollItem", typeof(HonorScrollItem));
                Set(row.GetComponent<HonorScrollItem>(), "m_ItemPrefab", Prefab("HonorItem", typeof(HonorItem)));
                row.GetComponent<HonorScrollItem>().Create();
                var list = go.GetComponentInChildren<HonorScroll>(true);
                Set(list, "m_CellPrefab", row);
                ((RectTransform)list.transform).sizeDelta = new Vector2(600f, 1000f); } },   // the list's view: room for a page of rows
            { MenuDialogId.Profile, go => { Set(go.GetComponent<ProfileWindow>(), "m_AvatarPrefab", Avatar());
                foreach (var s in go.GetComponentsInChildren<FenreTec.ImageSelector>(true)) s.spritesheet = Sheet("Icon_friendOn", "Icon_frendOff"); } },
            // The happy point window: a row per region, the world's total (region 0) and then each area, as the window reads them.
            { MenuDialogId.HappyPoint, go => { for (var r = AreaDefs.Region.Non; r < AreaDefs.Region.Num; r++) {
                var row = Make("Region" + r, go.transform, typeof(HappyPointDataDisplay));
                Set(row.GetComponent<HappyPointDataDisplay>(), "m_Region", r);
                row.SetActive(true); } } },
            // The board item shop's item cell, and its list's view: a screen wide (its cells stand side by side).
            { MenuDialogId.BoardItemShop, go => List(go.GetComponentInChildren<BoardShopScroll>(true), Prefab("BoardShopItem", typeof(BoardShopItem)), 1334f, 1000f) },
            // The city shop's item cell (a horizontal list, a screen wide), the warp's city cell and the exchange's item cell.
            { MenuDialogId.CityShop, go => List(go.GetComponentInChildren<CityShopItemScroll>(true), Prefab("CityShopItem", typeof(CityShopItem)), 1334f, 100f) },
            { MenuDialogId.SelectCity, go => List(go.GetComponentInChildren<SelectCityScroll>(true), Prefab("SelectCityTableView", typeof(SelectCityTableView)), 600f, 1000f) },
            { MenuDialogId.SelectExchangeItem, go => List(go.GetComponentInChildren<SelectExchangeItemScroll>(true), Prefab("SelectItem", typeof(SelectItem)), 600f, 1000f) },
            // The item purchase's counter: its change calls the window's OnNumUpdate.
            { MenuDialogId.ShopItemBuy, go => { var window = go.GetComponent<ShopItemBuyWindow>();
                ((UnityEngine.Events.UnityEventBase)Get(Get(window, "m_NumberCounter"), "m_OnNumberUpdate")).AddPersistentListener(window, "OnNumUpdate"); } },
            // The item window's cell: two item views side by side.
            { MenuDialogId.ItemUse, go => { var cell = Prefab("UseItemTableData", typeof(UseItemTableData));
                var views = new UseItemTableView[2];
                for (int i = 0; i < 2; i++) { var v = Make("UseItemTableView" + i, cell.transform, typeof(UseItemTableView)); v.SetActive(true); views[i] = v.GetComponent<UseItemTableView>(); }
                Set(cell.GetComponent<UseItemTableData>(), "m_DataDisplayList", views);
                var scroll = go.GetComponentInChildren<UseItemScroll>(true);
                Set(scroll, "m_CellPrefab", cell);
                ((RectTransform)scroll.transform).sizeDelta = new Vector2(320f, 100f); } },   // wide enough for three cells
            // The check points' windows: the point's character picture "Tips_NPC<character>".
            { MenuDialogId.CheckPointReceive, go => NpcPictures(go) },
            { MenuDialogId.CheckPointDelivery, go => NpcPictures(go) },
            { MenuDialogId.CheckPointWeekDelivery, go => NpcPictures(go) },
            // The end-content ranking's row.
            { MenuDialogId.EndContentsRanking, go => Set(go.GetComponentInChildren<LimitedEventRankingScroll>(true), "m_CellPrefab", Prefab("EndContentsRankingScrollItem", typeof(EndContentsRankingScrollItem))) },
            // Lilizabeth's roulette: the events' pictures "LilEvent_<nn>".
            { MenuDialogId.LilizabethEvent, go => { foreach (var s in go.GetComponentsInChildren<FenreTec.ImageSelector>(true)) s.spritesheet = Sheet("LilEvent_00", "LilEvent_01"); } },
            // The recycle shop's item cell.
            { MenuDialogId.RecyclingShop, go => Set(go.GetComponentInChildren<RecyclingShopScroll>(true), "m_CellPrefab", Prefab("RecyclingShopItem", typeof(RecyclingShopItem))) },
            // The map select's world cell, with the worlds' pictures "Mapsel_<world>".
            { MenuDialogId.MapSelect, go => { var cell = Prefab("MapSelectItem", typeof(MapSelectItem));
                foreach (var s in cell.GetComponentsInChildren<FenreTec.ImageSelector>(true)) s.spritesheet = Sheet("Mapsel_1", "Mapsel_2", "Mapsel_3");
                var scroll = go.GetComponentInChildren<MapSelectScroll>(true);
                Set(scroll, "m_CellPrefab", cell);
                ((RectTransform)scroll.transform).sizeDelta = new Vector2(320f, 100f); } },   // wide enough for three cells
            // The city arrival: the player's avatar, and the station's building by route level (four sizes).
            { MenuDialogId.CityArrivalEffect, go => { Set(go.GetComponent<ArrivalEffectWindow>(), "m_AvatarPrefab", Avatar());
                Set(go.GetComponent<ArrivalEffectWindow>(), "m_BuildingPrefabList", new[] { Prefab("Building0"), Prefab("Building1"), Prefab("Building2"), Prefab("Building3") }); } },
            // The lucky draw's five cards, their faces "Card_00".."Card_13".
            { MenuDialogId.LuckeyEvent, go => { var cards = new LuckeyCard[5];
                for (int i = 0; i < cards.Length; i++)
                {
                    var card = Engine.CreateBlank(typeof(LuckeyCard), "Card" + i);
                    card.transform.SetParent(go.transform, false);
                    card.GetComponentInChildren<FenreTec.ImageSelector>(true).spritesheet = Sheet("Card_0", 10);
                    cards[i] = card.GetComponent<LuckeyCard>();
                }
                Set(go.GetComponent<LuckeyEventWindow>(), "m_CardList", cards); } },
            // The red and blue slots.
            { MenuDialogId.RedSlot, go => Slot(go, SlotWindow.SlotType.Red) },
            { MenuDialogId.BlueSlot, go => Slot(go, SlotWindow.SlotType.Blue) },
            // The arrival bonus: three reward slots in each of its rows (normal, first, early).
            { MenuDialogId.CityArrivalBonus, go => { foreach (var row in go.GetComponentsInChildren<CityBonusData>(true))
                row.BonusElements = Array.ConvertAll(new int[3], _ => { var slot = Engine.CreateBlank(typeof(CityBonusElemDisplay), "Reward"); slot.transform.SetParent(row.transform, false); return slot.GetComponent<CityBonusElemDisplay>(); }); } },
            { MenuDialogId.CityArrivalMultiEffect, go => Set(go.GetComponent<ArrivalEffectMultiWindow>(), "m_AvatarPrefab", Avatar()) },
            // The new co-op goal city's window closes on a tap: its tap receiver.
            { MenuDialogId.CityTargetMultiInfo, go => Set(go.GetComponent<TargetMultiCityInfoWindow>(), "m_InputReceiverPrefab", Prefab("InputReceiver", typeof(InputReceiver))) },
            // The login bonus sheet: its tap receiver, and its day cells, built by the window's own CreateItemList.
            { MenuDialogId.LoginBonus, go => { var sheet = go.GetComponent<LoginBonusWindow>();
                Set(sheet, "m_InputReceiverPrefab", Prefab("InputReceiver", typeof(InputReceiver)));
                Set(sheet, "m_RewardItemPrefab", Prefab("LoginBonusItem", typeof(LoginBonusItem)));
                sheet.CreateItemList(); } },
            // The limited event's reward tabs (point and rank rewards) and its ranking: their cells.
            { MenuDialogId.LimitedEventReward, go => {
                foreach (var list in go.GetComponentsInChildren<LimitedEventPointRewardScroll>(true)) Set(list, "m_CellPrefab", Prefab("PointRewardItem", typeof(LimitedEventPointRewardScrollItem)));
                foreach (var list in go.GetComponentsInChildren<LimitedEventRankingRewardScroll>(true)) Set(list, "m_CellPrefab", Prefab("RankRewardItem", typeof(LimitedEventRankingRewardScrollItem))); } },
            { MenuDialogId.LimitedEventRanking, go => {
                foreach (var list in go.GetComponentsInChildren<LimitedEventRankingScroll>(true)) Set(list, "m_CellPrefab", Prefab("RankingItem", typeof(LimitedEventRankingScrollItem)));
                foreach (var list in go.GetComponentsInChildren<LimitedEventRankingRewardScroll>(true)) Set(list, "m_CellPrefab", Prefab("RankRewardItem", typeof(LimitedEventRankingRewardScrollItem))); } },
            // The event login bonus sheet: its tap receiver and its seven day cells.
            { MenuDialogId.EventLoginBonus, go => { var sheet = go.GetComponent<EventLoginBonusWindow>();
                Set(sheet, "m_InputReceiverPrefab", Prefab("InputReceiver", typeof(InputReceiver)));
                var cell = Prefab("LoginBonusItem", typeof(LoginBonusItem));
                Set(sheet, "m_ItemList", new List<LoginBonusItem>(Array.ConvertAll(new int[7], _ => UnityEngine.Object.Instantiate(cell, go.transform).GetComponent<LoginBonusItem>()))); } },
        };

        /// <summary>Two banner slots, each a picture that its downloader fills.</summary>
        static GameObject[] Banners(GameObject go) =>
            Array.ConvertAll(Children(go, "Banner", 2), b => { b.AddComponent<UnityEngine.UI.RawImage>(); b.AddComponent<UIRawImageDownload>(); return b; });

        /// <summary>The outfit windows' shared parts: the preview's avatar and its wear set icons (lit "Num_corde0<n>a" when
        /// selected, else "...b"), and the outfit cell of their lists, with its price's currency icons.</summary>
        static void CordeWindow(GameObject go)
        {
            foreach (var preview in go.GetComponentsInChildren<CordeAvatarPreview>(true))
            {
                Set(preview, "m_AvatarPrefab", Avatar());
                var icons = Array.ConvertAll(Children(preview.gameObject, "WearSetIcon", 3), c => c.AddComponent<FenreTec.ImageSelector>());
                foreach (var icon in icons) icon.spritesheet = Sheet("Num_corde01a", "Num_corde01b", "Num_corde02a", "Num_corde02b", "Num_corde03a", "Num_corde03b");
                Set(preview, "m_IconList", icons);
            }
            var cell = Prefab("CordeItem", typeof(CordeItem));
            foreach (var icon in cell.GetComponentsInChildren<FenreTec.ImageSelector>(true)) icon.spritesheet = Sheet("Icon_gold", "Icon_coin");   // the price's currency
            ((RectTransform)cell.transform).sizeDelta = new Vector2(100f, 100f);
            // The lists are eight cells long and wide, so that a few parts show at once.
            foreach (var list in go.GetComponentsInChildren<CordeItemScroll>(true)) { Set(list, "m_CellPrefab", cell); ((RectTransform)list.transform).sizeDelta = new Vector2(800f, 800f); }
            foreach (var list in go.GetComponentsInChildren<CordeItemScrollVertical>(true)) { Set(list, "m_CellPrefab", cell); ((RectTransform)list.transform).sizeDelta = new Vector2(800f, 800f); }
        }

        /// <summary>The dress-up and outfit shop windows' category tabs: the set tab, then one per wearable category.</summary>
        static void CordeTabs(GameObject go)
        {
            var tabs = (GameObject)Get(go.GetComponent<MenuDialogBase>(), "m_CategoryTabRoot");
            foreach (var part in new[] { AvatarDefs.Parts.Num, AvatarDefs.Parts.Head, AvatarDefs.Parts.Eyeware, AvatarDefs.Parts.Tops, AvatarDefs.Parts.Bottom, AvatarDefs.Parts.Hand, AvatarDefs.Parts.Accessary })
            {
                var tab = Make("Tab" + part, tabs.transform, typeof(CordeCategoryTab));
                Set(tab.GetComponent<CordeCategoryTab>(), "m_CategoryType", part);
                tab.SetActive(true);
            }
        }

        /// <summary>A slot of this colour: the tap receiver it makes, and the note shown with a slot item (its root and text).</summary>
        static void Slot(GameObject go, SlotWindow.SlotType type)
        {
            var slot = go.GetComponent<SlotWindow>();
            Set(slot, "m_SlotType", type);
            Set(slot, "m_InputReceiverPrefab", Prefab("InputReceiver", typeof(InputReceiver)));
            var note = Get(slot, "m_ItemDescriptionParam");
            var root = Children(go, "ItemDescription", 1)[0];
            Set(note, "Root", root);
            Set(note, "Message", root.AddComponent<UnityEngine.UI.Text>());
            // The reel fills its cells through its item control, inside a scroll view.
            var reel = ((Component)Get(slot, "m_ReelScroll")).gameObject;
            reel.AddComponent<InifiniteScrollItemCtrl>();
            reel.transform.parent.gameObject.AddComponent<UnityEngine.UI.ScrollRect>();
        }

        /// <summary>A list's cell prefab, and the size of its view.</summary>
        static void List(Component list, GameObject cell, float width, float height)
        {
            Set(list, "m_CellPrefab", cell);
            ((RectTransform)list.transform).sizeDelta = new Vector2(width, height);
        }

        /// <summary>The global shop's purchase check: the price's currency icon.</summary>
        static void ShopNotice(GameObject go)
        {
            foreach (var icon in go.GetComponentsInChildren<FenreTec.ImageSelector>(true)) icon.spritesheet = Sheet("Icon_gold", "Icon_coin");
        }

        /// <summary>The gacha draw MenuDialogManager.CreateGachaScene makes (its m_GachaPrefab): a MenuGachaAct, whose own
        /// prefab is the draw's GachaPhaseParts.</summary>
        static GameObject GachaScene()
        {
            var act = Prefab("GachaScene", typeof(MenuGachaAct));
            var phase = Prefab("GachaPhase", typeof(GachaPhaseParts));
            foreach (var s in phase.GetComponentsInChildren<FenreTec.ImageSelector>(true)) s.spritesheet = Sheet();   // the machine's art: none
            Set(act.GetComponent<MenuGachaAct>(), "m_GachaPrfefab", phase);
            return act;
        }

        /// <summary>A sprite sheet of blank sprites with these names.</summary>
        static FenreTec.Spritesheet Sheet(params string[] names)
        {
            var sheet = ScriptableObject.CreateInstance<FenreTec.Spritesheet>();
            sheet.SetSprites(Array.ConvertAll(names, n => new Sprite { name = n }));
            return sheet;
        }

        static void NpcPictures(GameObject go)
        {
            foreach (var s in go.GetComponentsInChildren<FenreTec.ImageSelector>(true)) s.spritesheet = Sheet("Tips_NPC300002", "Tips_NPC300003");
        }

        /// <summary>A sprite sheet of blank sprites named prefix + 0..count-1.</summary>
        static FenreTec.Spritesheet Sheet(string prefix, int count)
        {
            var sheet = ScriptableObject.CreateInstance<FenreTec.Spritesheet>();
            var sprites = new Sprite[count];
            for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = prefix + i };
            sheet.SetSprites(sprites);
            return sheet;
        }
    }
}
