// Board extras: shops on squares, map change, check points, board items, Lilizabeth, friends on the board.
// One player, booted once: a new player signs up, then signs in again with the tutorial done and worlds 2 (market
// island: item shop, check points, recycle shop, map change square) and 3 (Lilizabeth's island) opened on its record.
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The returning player has worlds 2 and 3 open, fixed dice, board items, crystals, a coin part placed in world 1,
/// moves for the turns the tests play, and a friend standing on world 2's road.</summary>
public sealed class BoardExtrasBoot : ReturningBoot
{
    protected override void Prepare(GameServer.Player p)
    {
        p.Worlds.AddRange(new[] { 2, 3 });
        foreach (var die in new[] { 100011, 100012, 100016 }) p.Items[die] = 40;   // fixed dice (1, 2, 6): the player walks where it means to
        foreach (var item in new[] { 100034, 100106, 100201, 100053 }) p.Items[item] = 2;   // a warp to a city of the region, a road block, an exchange ticket, a ripening item
        var coinPart = p.Decos.First(d => d.decoparts_id == 50000006);   // a coin part on its own square of world 1 (108, 130)
        (coinPart.world_id, coinPart.region, coinPart.position_x, coinPart.position_y) = (1, 1, 108, 130);
        coinPart.last_harvest_date = GameServer.Api.Date(DateTime.Now.AddHours(-1));   // full (ten coins, a minute's growth)
        p.Fields.Add(108130);
        p.Crystals[400001] = 10;
        p.SetMoves(99);
        var friend = Server.Players.Create("friend-of-" + p.Uiid, "Friend", null, 0);   // a friend standing on world 2's road
        friend.Positions[2] = 105100;
        (friend.Friends, p.Friends) = (new HashSet<string> { p.UserId }, new HashSet<string> { friend.UserId });
    }
}

[Collection("Engine")]
public class BoardExtrasJobsTests : IClassFixture<BoardExtrasBoot>
{
    readonly BoardExtrasBoot boot;
    public BoardExtrasJobsTests(BoardExtrasBoot boot) => this.boot = boot;

    static UserDataManager User => UserDataManager.Instance;

    // The header's map button -> MapSelectWindow -> the world's cell -> YesNo -> ChangeWorld -> ReloadWorldData ->
    // GameScene of the new world; back through world 2's map change square (GridMapChangeEvent -> MapSelectCall).
    [Fact]
    public void ChangeMap()
    {
        ToWorld(1);
        ToWorld(2);
        Assert.Equal(2, boot.P.World);
        Assert.Equal(MasterData.GridType.Itemshop, FieldMapController.Instance.GetGrid(100, 100).Data.type);
        Assert.Equal(100100, Pos(GameSugorokuPartController.Instance.PlayerPosition));

        Tap(100, 103);
        PickWorld(1);
        Assert.Equal(1, User.Profile.m_PlayWorld);
        Assert.Equal(1, boot.P.World);
        Assert.Equal(107128, Pos(GameSugorokuPartController.Instance.PlayerPosition));

        // World 1 runs co-op destinations: the open window's goal station, held (a long tap) -> GridStationEvent.ExecuteTouch
        // -> TargetMultiCityInfoWindow, showing the goal's rewards by rank (multigoal/nowinformation: master_city_multibonus).
        int coop = User.Board.GetActiveMultiDistinationCityID().Single();
        var station = FieldMapController.Instance.SearchStationGrid(coop);
        GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuSelectGridHandler>("GameManager", "GameSceneController", null, (r, e) => r.OnSelectGrid(station, 0.5f));
        var info = WaitFor<TargetMultiCityInfoWindow>();
        var multi = MasterDataManager.Instance.GetMasterCityMultiBonusData(MasterDataManager.Instance.GetMasterCityData(coop).MultiBonusId);
        Assert.Equal(Enumerable.Range(1, 4).Select(rank => multi.GetData(rank).Single().Value), User.Board.GetMultiDistinationCityData(coop).Bonus.Select(t => t.reward.Single().reward_item_num));
        info.OnCloseButton();
        Until(() => !info.gameObject.activeInHierarchy, "the co-op city's window did not close");
        Run(20);

        // A mission whose reward opens an area of world 3 and changes the world (master_mission 7000512, tap the header's
        // destination display, given from level 2 on): the first mission (look at the profile) levels the player up, the
        // second is claimed from the mission list -> mission/reward -> AreaOpen and WorldChange (NetworkRequestMissionReward)
        // -> GameSugorokuPartWaitDice.OnWorldChange -> world 3.
        ClaimMission(7000503, () => { Play.Tap(Find<StatusBar>().OnRenameButton); WaitFor<ProfileWindow>().OnCloseButton(); });
        Play.Tap(Find<MenuGlobal>().OnMissionListButton);          // the list again: the new mission is given
        var list = WaitFor<MissionScrollWindow>();
        Until(() => boot.P.Missions.Any(m => m.mission_id == 7000512), "the world-change mission was not given");
        Play.Tap(list.OnClick_Button_Close);
        Until(() => !MenuDialogManager.Instance.IsFindDialog(MenuDialogId.Mission), "the mission list did not close");

        // A mission whose reward opens world 1's second area (master_mission 7000501, show the decorations: the header's
        // display switch): mission/reward -> AreaOpen (world 1, level 2) -> GameSugorokuPartWaitDice.OnAreaOpen -> the
        // area's notice, then the app-review invite (review/check offers one) -> Yes -> the store page (only logged) ->
        // review/reward: 10 gems on both sides; invited again (as a level-up invites), no reward is offered nor paid.
        var header = MenuManager.Instance.GetHeader<HeaderController>();
        Assert.False(User.Board.IsAreaOpened((AreaDefs.Region)2));
        ClaimMission(7000501, () => { for (int i = 0; i < 3; i++) Play.Tap(header.OnDecoPartsDispOnOff); });
        Assert.True(User.Board.IsAreaOpened((AreaDefs.Region)2) && User.Board.IsAreaOpened(AreaDefs.Region.Non));
        Assert.Contains((1, 2), boot.P.Areas);
        Ok();
        int gems = User.Profile.m_Gem;
        Yes();
        Ok();
        Assert.Equal(gems + 10, User.Profile.m_Gem);
        Assert.Equal(User.Profile.m_Gem, boot.P.Gems);
        Assert.True(boot.P.Reviewed);
        GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<IAppReviewInvite>("GameManager", "GameSceneController", null, (r, e) => r.OnAppReviewInvite());
        Yes();
        Ok();
        Assert.Equal(gems + 10, User.Profile.m_Gem);
        Assert.Equal(gems + 10, boot.P.Gems);
        var board = GameSugorokuPartController.Instance;
        ClaimMission(7000512, () => Play.Tap(MenuManager.Instance.GetHeader<HeaderController>().OnTargetDisplayButton));
        Until(() => GameSugorokuPartController.Instance != board && Host.AtFirstTurn, "the world did not change", 20000);
        Assert.Equal(3, User.Profile.m_PlayWorld);
        Assert.Equal(3, boot.P.World);
        Assert.Contains((3, 1), boot.P.Areas);
    }

    /// <summary>A mission claimed as a player does: what it asks done, the mission list, the mission's report
    /// button, the report's pages and the level-up notice, then the list closed.</summary>
    void ClaimMission(int id, Action achieve)
    {
        var mission = boot.P.Missions.Single(m => m.mission_id == id);
        achieve();
        Run(30);
        Play.Tap(Find<MenuGlobal>().OnMissionListButton);
        var window = WaitFor<MissionScrollWindow>();
        Until(() => mission.achieved == 1, "mission " + id + " was not achieved on the server");
        Until(() => FindRow(id) != null, "mission " + id + " is not listed");
        Play.Tap(FindRow(id).OnClick_MissionReport);
        Until(() => mission.rewarded == 1, "mission " + id + "'s reward was not claimed");
        var report = WaitFor<MissionReportWindow>();
        report.OnNextButton();
        Until(() =>
        {
            if (Shown<RankUpWindow>() is RankUpWindow up) up.OnCloseButton();
            else if (Shown<MissionReportWindow>() != null) Play.Tap(report.OnCloseButton);
            return Shown<MissionReportWindow>() == null && Shown<RankUpWindow>() == null;
        }, "the report did not close");
        Play.Tap(window.OnClick_Button_Close);
        Until(() => !MenuDialogManager.Instance.IsFindDialog(MenuDialogId.Mission), "the mission list did not close");
        Run(30);
    }

    static MissionScrollItem FindRow(int id) => UnityEngine.Object.FindObjectsOfType(typeof(MissionScrollItem)).Cast<MissionScrollItem>()
        .FirstOrDefault(r => r.gameObject.activeInHierarchy && Get(r, "m_UseMissionData") is MissionScrollItemData d && d.m_MissionInfo.Id == id);

    // The item shop square the player stands on (world 2's start) -> GridItemshopEvent.ExecuteTouch -> shop/lineup ->
    // BoardShopWindow (a cell per item) -> the item's cell -> ShopItemBuyWindow, "+" -> shop/buy: the coins go down and two
    // of the item are held; then
    // the recycle shop trades crystals for an item.
    [Fact]
    public void BuyAtItemShop()
    {
        ToWorld(2);
        Home();
        int coins = boot.P.Coins, held = Held(100011);
        Tap(100, 100);
        var shop = WaitFor<BoardShopWindow>();
        var cells = shop.GetComponentsInChildren<BoardShopItem>();
        Assert.Equal(((BoardShopWindow.OpenParameter)Get(shop, "m_OpenParam")).LineupData.Length, cells.Length);   // every item of the lineup
        var cell = cells.Single(c => (Get(c, "m_ItemData") as BoardShopItemData)?.MasterData.Id == 100011);   // (a cell of an item that is no board item keeps no data)
        int price = ((BoardShopItemData)Get(cell, "m_ItemData")).MasterData.PayValue;   // the lineup's price
        cell.OnItemButton();
        var buy = WaitFor<ShopItemBuyWindow>();
        ((NumberCounter)Get(buy, "m_NumberCounter")).OnAddButton();     // two of it
        buy.OnExecuteButton();
        Until(() => Held(100011) == held + 2, "the bought items were not added");
        Assert.Equal(coins - 2 * price, boot.P.Coins);
        Assert.Equal(held + 2, boot.P.Items[100011]);
        Assert.Equal(boot.P.Coins, User.Profile.m_Coin);
        shop.OnCloseButton();
        Until(() => !shop.gameObject.activeInHierarchy);
        Run(20);

        // A city's station (a tap from afar) -> GridStationEvent.ExecuteTouch -> shop/lineup -> CityShopWindow: the city's own
        // items, each at the rank that unlocks it.
        Tap(106, 102);
        var city = WaitFor<CityShopWindow>();
        var lineup = ((CityShopWindow.OpenParameter)Get(city, "m_OpenParam")).LineupData;
        var own = MasterDataManager.Instance.GetMasterCityData(2100001).ShopItems;
        Assert.Equal(own.Select(x => (x.Id, x.UnlockRank)).OrderBy(x => x), lineup.Select(l => (l.shop_item_id, l.unlock_rank)).OrderBy(x => x));
        Assert.Equal(lineup.Length, city.GetComponentsInChildren<CityShopItem>().Length);   // a cell per item
        city.OnCloseButton();
        Until(() => !city.gameObject.activeInHierarchy);
        Run(20);

        // The city ranked up once (on the record, read at the world's load), the player stands on its station (the warp,
        // 100034, as UseBoardItems), where its shop sells: the rank 3 item is locked; the deco part (rank 1), then the crystal (rank 2):
        // the cell's select button -> ShopItemBuyWindow -> shop/buy: the coins go down, the part is in the client's items with
        // the record's new part's id (deco_list), the crystal is counted on both sides.
        boot.P.CityRank[2100001] = 2;
        ToWorld(1);
        ToWorld(2);
        var warps = BoardItems();
        warps.GetComponentsInChildren<UseItemTableView>().Single(v => v.ItemInfo != null && v.ItemInfo.Id == 100034).OnButtonClick();
        WaitFor<SelectCityWindow>().GetComponentsInChildren<SelectCityTableView>().Single(c => ((SelectCityData)Get(c, "m_ItemData")).SelectCityID == 2100001).OnButtonClick();
        Yes();
        Until(() => Pos(GameSugorokuPartController.Instance.PlayerPosition) == 106102, "the piece did not warp");
        Until(() => GameSugorokuPartController.Instance.state == GameSugorokuPartController.State.WaitDice && !GameSceneController.Instance.isTouch);
        Tap(106, 102);
        city = WaitFor<CityShopWindow>();
        CityShopItem Goods(int id) => Wait(() => city.GetComponentsInChildren<CityShopItem>().FirstOrDefault(c => (Get(c, "m_ItemData") as BoardShopItemData)?.MasterData.Id == id), "the city sells no " + id);
        Assert.False(((MultiButton)Get(Goods(50000015), "m_SelectButton")).interactable);
        foreach (int id in new[] { 50000006, 400001 })
        {
            var goods = Goods(id);
            Assert.True(((MultiButton)Get(goods, "m_SelectButton")).interactable, id + " is not for sale");
            coins = boot.P.Coins;
            int paid = ((BoardShopItemData)Get(goods, "m_ItemData")).MasterData.PayValue, parts = boot.P.Decos.Count, owned = Crystals(400001), record = boot.P.Crystals[400001];
            Play.Tap(goods.OnItemClick);
            WaitFor<ShopItemBuyWindow>().OnExecuteButton();
            Until(() => boot.P.Coins == coins - paid && User.Profile.m_Coin == boot.P.Coins, "the coins were not paid");
            if (id == 400001)
            {
                Until(() => Crystals(400001) == owned + 1, "the bought crystal is not held");
                Assert.Equal(record + 1, boot.P.Crystals[400001]);
                continue;
            }
            var bought = boot.P.Decos.Skip(parts).Single();
            Assert.Equal(50000006, bought.decoparts_id);
            Until(() => User.Items.GetDecopartsDataAllList().Any(d => d.UniqueId == bought.id && d.MasterId == 50000006), "the bought part is not held");
            Run(20);
        }
        Run(20);
        city.OnCloseButton();
        Until(() => !city.gameObject.activeInHierarchy);
        Move(2, 106, 100);
        EndTurn();
        Home();

        // The recycle shop's square (a tap from afar) -> RecyclingShopWindow -> recycle/lineup; its shuffle button ->
        // RecyclingShopShuffleCheckWindow -> Yes -> recycle/lineup (shuffle): coins paid, one shuffle fewer, another lineup
        // (the item left out before comes in); then the first item's cell -> RecyclingShopBuyWindow -> recycle/trade: the
        // crystals it needs for one of the item.
        Tap(106, 106);
        var recycle = WaitFor<RecyclingShopWindow>();
        Until(() => Get(recycle, "m_LineupDataList") != null, "no recycle lineup");
        var before = ((RecycleShopItemData[])Get(recycle, "m_LineupDataList")).Select(d => d.ShopItemId).ToArray();
        int rest = (int)Get(recycle, "m_ShuffleRestCount"), cost = (int)Get(recycle, "m_ShufflePrice");
        coins = boot.P.Coins;
        recycle.OnShuffleButton();
        WaitFor<RecyclingShopShuffleCheckWindow>().OnYesButton();
        Until(() => (int)Get(recycle, "m_ShuffleRestCount") == rest - 1, "the shuffle was not counted");
        var after = ((RecycleShopItemData[])Get(recycle, "m_LineupDataList")).Select(d => d.ShopItemId).ToArray();
        Assert.NotEqual(before.OrderBy(x => x), after.OrderBy(x => x));
        Assert.Equal(after, boot.P.RecycleLineup);
        Assert.Equal(coins - cost, boot.P.Coins);
        Assert.Equal(boot.P.Coins, User.Profile.m_Coin);
        Run(20);
        var item = ((RecycleShopItemData[])Get(recycle, "m_LineupDataList"))[0];
        int need = item.NeedElements.Single(n => n.Id == 400001).Value, crystals = Crystals(400001), had = Held(item.Id);
        recycle.GetComponentsInChildren<RecyclingShopItem>().Single(c => ((RecycleShopItemData)Get(c, "m_ItemData")).ShopItemId == item.ShopItemId).OnItemClick();
        WaitFor<RecyclingShopBuyWindow>().OnExecuteButton();
        WaitFor<RecyclingShopBuyResultWindow>().OnOkButton();
        Assert.Equal(crystals - need, boot.P.Crystals[400001]);
        Assert.Equal(crystals - need, Crystals(400001));
        Assert.Equal(had + 1, boot.P.Items[item.Id]);
        Assert.Equal(had + 1, Held(item.Id));
        Run(20);
        recycle.OnCloseButton();
        Until(() => !recycle.gameObject.activeInHierarchy);
    }

    // Stopping on the receiving check point (201) -> GridCheckPointEvent.Execute -> checkpoint/receiveinformation ->
    // CheckPointReceiveWindow: its crystals are added and the delivering point (202) opens; stopping there ->
    // checkpoint/deliveryinformation -> CheckPointDeliveryWindow.OnExecuteButton -> YesNo -> checkpoint/delivery; then the
    // weekly point (203) -> CheckPointWeekDeliveryWindow -> checkpoint/delivery, and its ranking -> EndContentsRankingWindow
    // -> ranking/list: the player's deliveries are its points.
    [Fact]
    public void CheckPoints()
    {
        ToWorld(2);
        Home();
        int crystals = Crystals(400001), delivered = boot.P.CheckPointSolo;
        Move(1, 101, 100);
        WaitFor<CheckPointReceiveWindow>().OnCloseButton();
        EndTurn();
        Assert.Equal(crystals + 5, Crystals(400001));
        Assert.Equal(crystals + 5, boot.P.Crystals[400001]);
        Assert.Equal(202, User.Profile.GetNowCheckPointNumber());

        Move(1, 102, 100);
        Deliver(WaitFor<CheckPointDeliveryWindow>().OnExecuteButton);
        EndTurn();
        Assert.Equal(crystals + 4, boot.P.Crystals[400001]);
        Assert.Equal(crystals + 4, Crystals(400001));
        Assert.Equal(delivered + 1, boot.P.CheckPointSolo);
        Assert.Equal(201, User.Profile.GetNowCheckPointNumber());
        Home();

        Move(2, 100, 102);
        var week = WaitFor<CheckPointWeekDeliveryWindow>();
        Deliver(week.OnExecuteButton);
        Assert.Equal(crystals + 3, boot.P.Crystals[400001]);
        Assert.Equal(delivered + 2, boot.P.CheckPointSolo);
        Until(() => !week.gameObject.activeInHierarchy);
        EndTurn();
        MenuManager.Instance.GetHeader<HeaderController>().OnEndContentsButton();
        var ranking = WaitFor<EndContentsRankingWindow>();
        ranking.OnDeliveryTabButton();
        var mine = (EndContentsRankingScrollItem)Get(ranking, "m_UserRankingInfo");
        Until(() => Get(mine, "m_ItemData") is LimitedEventRankingScrollData d && d.Point == delivered + 2, "the delivery ranking did not show the player's deliveries");
        Assert.Equal(1, ((LimitedEventRankingScrollData)Get(mine, "m_ItemData")).Rank);
        Run(20);
        ranking.OnCloseButton();
        Home();
    }

    /// <summary>A check point window's deliver button, its Yes, and the "delivered" notice's OK.</summary>
    static void Deliver(Action execute)
    {
        execute();
        WaitFor<MenuDialogTwoButtons>().OnClickYes();
        WaitFor<MenuDialogDecide>().OnClickButtonOK();
    }

    // The item button -> ItemUseWindow: the crystal tab -> a crystal -> sell -> sale/price -> DecoPartsSellWindow ->
    // sale/crystal: a crystal for its price; the dice tab -> the fixed die's cell -> YesNo -> boarditem/use ->
    // BoardItemManager.SetUseItem: the die shows the item's number and the piece stops that many squares on.
    [Fact]
    public void UseBoardItems()
    {
        ToWorld(2);
        Home();
        int crystals = Crystals(400001), coins = boot.P.Coins;
        ((BoardPhaseParts)Get(MenuManager.Instance.GetFooter<FooterController>().GamePhaseCtrl, "m_BoardPhase")).OnUseItemButton();
        var items = WaitFor<ItemUseWindow>();
        items.OnTabButton((int)MenuDefs.ItemTabType.Crystal);
        Run(30);
        items.GetComponentsInChildren<UseItemTableView>().Single(v => v.ItemInfo != null && v.ItemInfo.Id == 400001).OnButtonClick();
        items.OnSellButton();
        var sell = WaitFor<DecoPartsSellWindow>();
        int price = (int)Get(sell, "m_SellPrice");        // what sale/price priced it: the crystal's coin price in the shop
        Assert.Equal(MasterDataManager.Instance.GetMasterShopItemsData(400001).PayValue, price);
        sell.OnYesButton();
        WaitFor<DecoPartsSellResultWindow>().OnCloseButton();
        Assert.Equal(crystals - 1, boot.P.Crystals[400001]);
        Assert.Equal(crystals - 1, Crystals(400001));
        Assert.Equal(coins + price, boot.P.Coins);
        Assert.Equal(boot.P.Coins, User.Profile.m_Coin);
        Run(20);
        items.OnCloseButton();
        Until(() => !items.gameObject.activeInHierarchy);
        Run(20);

        int held = Held(100011), server = boot.P.Items[100011];
        Move(1, 100, 101);
        Assert.Equal(new[] { 1 }, User.GetDiceValues());
        Assert.Equal(held - 1, Held(100011));
        Assert.Equal(server - 1, boot.P.Items[100011]);
        EndTurn();
        Assert.Equal(100101, boot.P.Positions[2]);
        Home();

        // Warp (100034, a city of the region, chosen): the item's cell -> SelectCityWindow -> the first city's cell -> Yes ->
        // boarditem/use, dice/use: the piece stands on the city's station (106, 102), and the next roll counts from there.
        int warps = Held(100034), warpsOnServer = boot.P.Items[100034];
        items = BoardItems();
        items.GetComponentsInChildren<UseItemTableView>().Single(v => v.ItemInfo != null && v.ItemInfo.Id == 100034).OnButtonClick();
        var warp = WaitFor<SelectCityWindow>();
        Assert.Equal(((System.Collections.IList)Get(Get(warp, "m_Scroll"), "m_TableData")).Count, warp.GetComponentsInChildren<SelectCityTableView>().Length);
        var city = warp.GetComponentsInChildren<SelectCityTableView>().First();
        var station = FieldMapController.Instance.SearchStationGrid(((SelectCityData)Get(city, "m_ItemData")).SelectCityID).Data.pos;
        Assert.Equal(106102, Pos(station));
        city.OnButtonClick();
        Yes();
        Until(() => Pos(GameSugorokuPartController.Instance.PlayerPosition) == 106102, "the piece did not warp");
        Until(() => GameSugorokuPartController.Instance.state == GameSugorokuPartController.State.WaitDice && !GameSceneController.Instance.isTouch);
        Assert.Equal(106102, Pos(User.Board.Position));
        Assert.Equal(106102, boot.P.Positions[2]);
        Assert.Equal((warps - 1, warpsOnServer - 1), (Held(100034), boot.P.Items[100034]));
        Move(2, 106, 100);
        EndTurn();
        Home();

        // The exchange ticket (100201) -> SelectExchangeItemWindow, a cell per item it trades for -> the first -> Yes ->
        // boarditem/trade; the road block (100106) -> Yes -> boarditem/use, the road closed on the board -> board/blockway/set.
        items = BoardItems();
        int tickets = Held(100201);
        items.GetComponentsInChildren<UseItemTableView>().Single(v => v.ItemInfo != null && v.ItemInfo.Id == 100201).OnButtonClick();
        var exchange = WaitFor<SelectExchangeItemWindow>();
        var offers = exchange.GetComponentsInChildren<SelectItem>();
        Assert.Equal(((System.Collections.IList)Get(Get(exchange, "m_Scroll"), "m_TableData")).Count, offers.Length);
        int got = ((ExchangeItemData)Get(offers[0], "m_ItemData")).ItemId, had = boot.P.Items.GetValueOrDefault(got);
        offers[0].OnClickButton();
        Yes();
        Until(() => boot.P.Items[100201] == tickets - 1, "the ticket was not traded");
        Assert.Equal(had + 1, boot.P.Items[got]);
        Until(() => Held(100201) == tickets - 1, "the client still holds the ticket");
        if (Shown<MenuDialogDecide>() != null) Ok();
        Run(20);
        if (Shown<ItemUseWindow>() == null) items = BoardItems();
        int blocks = Held(100106);
        items.GetComponentsInChildren<UseItemTableView>().Single(v => v.ItemInfo != null && v.ItemInfo.Id == 100106).OnButtonClick();
        Yes();
        Until(() => boot.P.BlockWay != 0, "the road block did not reach the server");
        Assert.Contains(User.Board.RoadClosed, r => r.x * 1000 + r.y == boot.P.BlockWay);
        Assert.Equal((blocks - 1, blocks - 1), (boot.P.Items[100106], Held(100106)));

        // The ripening item (100053) in world 1, where the coin part stands: while the part is full, the harvest tab's
        // cell only tells there is nothing to ripen (nothing used); once the player has harvested it (a tap on its balloon,
        // deco/harvest), the cell -> MinoruWindow -> Yes -> deco/ripen: the part is full again on both sides, one item fewer.
        ToWorld(1);
        var part = User.Items.GetDecopartsDataAllList().Single(d => d.MasterId == 50000006 && d.World == 1);
        var onServer = boot.P.Decos.Single(d => d.id == part.UniqueId);
        int ripens = Held(100053), full = part.MasterData.HarvestMaxValue;
        Assert.True(part.NowResource >= full, "the coin part is not full");
        BoardItems(MenuDefs.ItemTabType.Harvest).GetComponentsInChildren<UseItemTableView>().Single(v => v.ItemInfo != null && v.ItemInfo.Id == 100053).OnButtonClick();
        Ok();
        Assert.Equal((ripens, ripens), (Held(100053), boot.P.Items[100053]));
        Play.Tap(Find<ItemUseWindow>().OnCloseButton);
        Until(() => Shown<ItemUseWindow>() == null && !MenuDialogManager.Instance.IsOpen, "the item window did not close");
        var balloon = ((GameObject)Get(FieldMapController.Instance.GetGridPanelDeco(part.UniqueId), "m_InfoBaroon")).GetComponent<DecoInfo>();
        string ripe = onServer.last_harvest_date;
        TapBalloon(balloon);
        Until(() => onServer.last_harvest_date != ripe, "the coin part was not harvested");
        string harvested = onServer.last_harvest_date;
        long since = part.BeforeHarvest;
        BoardItems(MenuDefs.ItemTabType.Harvest).GetComponentsInChildren<UseItemTableView>().Single(v => v.ItemInfo != null && v.ItemInfo.Id == 100053).OnButtonClick();
        WaitFor<MinoruWindow>().OnClickYes();
        Until(() => boot.P.Items[100053] == ripens - 1, "the ripening item was not used");
        Until(() => Held(100053) == ripens - 1, "the client still holds the ripening item");
        Assert.True(part.BeforeHarvest < since && part.NowResource >= full, "the coin part is not full on the client");
        static DateTime Date(string s) => DateTime.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
        Assert.True(Date(onServer.last_harvest_date) < Date(harvested) && (DateTime.Now - Date(onServer.last_harvest_date)).TotalSeconds
            >= full / part.MasterData.HarvestAmount * part.MasterData.HarvestAddingSpeed_s, "the coin part is not full on the server's record");
        Until(() => Shown<ItemUseWindow>() == null, "the item window did not close");
    }

    /// <summary>The item window (the item button) on its board item tab, or another.</summary>
    static ItemUseWindow BoardItems(MenuDefs.ItemTabType tab = MenuDefs.ItemTabType.BoardItem)
    {
        Play.Tap(((BoardPhaseParts)Get(MenuManager.Instance.GetFooter<FooterController>().GamePhaseCtrl, "m_BoardPhase")).OnUseItemButton);
        var items = WaitFor<ItemUseWindow>();
        items.OnTabButton((int)tab);
        Run(30);
        return items;
    }

    // The friends' pieces come with the world's board/npclist (a friend stands on world 2's road); the player's piece passing it
    // (PlayerPiece.PlayMoving) -> FriendCrossDialog -> board/npcpass: 20 friend points, on both sides. Then a map character:
    // mission 7200002 (a character mission from level 6 on, standing at city 1100003's station): at the world's load
    // MissionManager.OpenCheck -> MapCharacterController places it; the player's piece stops on its station ->
    // MapCharacterPiece.PlayTouchAction -> mission/register -> the "mission added" notice; at the turn's end the character goes.
    [Fact]
    public void PassFriendOnBoard()
    {
        ToWorld(2);
        Home();
        var friend = boot.Server.Players.All[1];
        Assert.Contains(User.Board.FriendDatas, f => f != null && f.UserId == friend.UserId && Pos(f.Position) == 105100);
        int points = boot.P.FriendPoint, client = User.Profile.m_FriendPoint;
        Move(6, 106, 100);      // passes the friend's square (its FriendCrossDialog closes by itself)
        EndTurn();
        Assert.Equal(points + 20, boot.P.FriendPoint);
        Assert.Equal(client + 20, User.Profile.m_FriendPoint);
        Home();

        // Below the mission's level no character stands in world 1; at level 6 (read at the world's load) it does.
        boot.P.Level = 5;
        ToWorld(1);
        Assert.Null(MapCharacterController.Instance.SearchMapCharacter(7200002));
        boot.P.Level = 6;
        ToWorld(2);
        ToWorld(1);
        var piece = MapCharacterController.Instance.SearchMapCharacter(7200002);
        Assert.True(piece != null && piece.GetVisible() && piece.gameObject.activeInHierarchy, "the map character does not stand in world 1");
        Assert.Equal(110131, Pos(piece.Position));
        Assert.Equal(110131, Pos(FieldMapController.Instance.SearchStationGrid(1100003).Data.pos));
        Assert.DoesNotContain(boot.P.Missions, m => m.mission_id == 7200002);
        Assert.Null(User.Mission.MissionGet(7200002));
        WalkTo(107, 128);
        Move(6, 110, 131);                  // the piece stops on the character's station
        WaitFor<MenuDialogDecide>(6000);    // the "mission added" notice, after mission/register
        Assert.Single(boot.P.Missions, m => m.mission_id == 7200002);
        Assert.Contains(User.Mission.GetCurrentDisplayList(MissionDefs.Category.Character), m => m.Id == 7200002);
        // World 1's board has no friend; the friend comes to world 1 now: the next turn's start asks board/npclist, its end
        // puts the friend on the board.
        Assert.DoesNotContain(User.Board.FriendDatas, f => f != null);
        friend.Positions[1] = 110131;
        Ok();
        EndTurn(Answer);
        Assert.Null(MapCharacterController.Instance.SearchMapCharacter(7200002));   // gone, and not placed again by the next turn's check
        Assert.Single(boot.P.Missions, m => m.mission_id == 7200002);
        Move(6, 107, 128);                  // back to world 1's start
        EndTurn(Answer);
        Assert.Contains(User.Board.FriendDatas, f => f != null && f.UserId == friend.UserId && Pos(f.Position) == 110131);
        friend.Positions.Remove(1);
    }

    // At a turn's end on Lilizabeth's island, a player of level 5 waiting 10 turns (LilizabethController.OnTurnEnd)
    // -> LilizabethPiece.ArrivalAnimation -> lilizabeth/appear; the player walks into her -> LilizabethController.ExecuteEvent
    // -> CheckUsingBadge (no badge: a notice) -> EventExecute: board/lilizabethevent/play -> LilizabethEventWindow (a tap
    // stops her roulette) -> her item's effect on the board -> PlayExit -> lilizabeth/return.
    [Fact]
    public void MeetLilizabeth()
    {
        boot.P.Level = 5;                       // the player has reached the level she comes at; the world's load reads it
        boot.P.Gems += 100;                     // and has the gems to refill her moves on the way, whatever the tests before spent
        ToWorld(1);
        ToWorld(3);
        Assert.Equal(5, User.Profile.m_UserLevel);
        int appeared = boot.P.LiliAppearCount;
        // She waits ten turns at that level (the count restarts with the world's load), then comes at the eleventh's end.
        for (int turn = 0; turn < 11; turn++)
        {
            var at = GameSugorokuPartController.Instance.PlayerPosition;
            if (Pos(at) == 100100) Move(2, 102, 100); else Move(2, 100, 100);
            EndTurn(Answer);
        }
        Assert.Equal(appeared + 1, boot.P.LiliAppearCount);
        Assert.Equal(1, boot.P.LiliAppearance);
        Assert.True(LilizabethController.Instance.IsActive());

        // The player walks to her, two squares a turn (the stations lie an odd number of squares on).
        for (int turn = 0; turn < 8 && boot.P.LiliAppearance == 1; turn++)
        {
            var lili = (LilizabethPiece)Get(LilizabethController.Instance, "m_Npc");
            var me = GameSugorokuPartController.Instance.PlayerPosition;
            var field = FieldMapController.Instance;
            var towards = field.CheckRouteData(me.x, me.y, 2, GridPanel.ReserveTypes.NPC).RouteList.Select(r => r.TailGridPanel)
                .OrderBy(t => field.SearchTargetRouteData(t, field.GetGrid(lili.Position.x, lili.Position.y), 30)?.Count ?? 0).First();
            Move(2, towards.Data.pos.x, towards.Data.pos.y);
            EndTurn(Answer);
        }
        Assert.Equal(0, boot.P.LiliAppearance);
        Assert.False(LilizabethController.Instance.IsActive());
        Assert.True(BoardItemManager.Instance.IsNowEffectItem(100101), "her item's effect is not on the board");

        // On to a destination of world 3 (fixed dice of 1, 2 or 6): its arrival draws a new destination from the world's
        // cities (GridStationEvent -> UserBoardData.RenewDistination), the one city of the area that was not one.
        for (int turn = 0; turn < 6 && !Arrived(); turn++)
        {
            var me = GameSugorokuPartController.Instance.PlayerPosition;
            var field = FieldMapController.Instance;
            var (to, face) = new[] { 1, 2, 6 }.SelectMany(f => field.CheckRouteData(me.x, me.y, f, GridPanel.ReserveTypes.NPC).RouteList.Select(r => (r.TailGridPanel, f)))
                .OrderBy(t => t.TailGridPanel.Data.type == MasterData.GridType.Station && User.Board.IsDistinationCity(t.TailGridPanel.Data.eventParamId) ? 0 : 1).ThenBy(t => t.f == 2 ? 0 : 1).First();
            Move(face, to.Data.pos.x, to.Data.pos.y);
            EndTurn(Answer);
        }
        Assert.True(Arrived(), "no destination of world 3 was reached");
        Assert.Contains(3100007, User.Board.Distinations);
        Assert.Equal(User.Board.Distinations.Where(d => d > 0).OrderBy(d => d), boot.P.Goals[3].OrderBy(d => d));

        // Again with badges held (board item 100023, on the record and loaded with the world): she walks onto the player
        // at her turn (LilizabethPiece.PlayMoving, penalty) -> CheckUsingBadge -> Yes -> board/kittypins/use ->
        // BadgeEventExecute -> PlayExit -> lilizabeth/return, sent as a badge return (3), not a collision (1).
        boot.P.Items[100023] = 5;
        ToWorld(1);
        ToWorld(3);
        Assert.Equal(5, Held(100023));
        for (int turn = 0; turn < 14 && !LilizabethController.Instance.IsActive(); turn++)   // her ten turns' wait, counted on from before the world's load
        {
            var me = GameSugorokuPartController.Instance.PlayerPosition;
            var road = FieldMapController.Instance.CheckRouteData(me.x, me.y, 2, GridPanel.ReserveTypes.NPC).RouteList.Select(r => r.TailGridPanel)
                .OrderBy(t => t.Data.type is MasterData.GridType.Line or MasterData.GridType.BranchLine ? 0 : 1).First();   // plain road squares
            Move(2, road.Data.pos.x, road.Data.pos.y);
            EndTurn(Answer);
        }
        Assert.True(LilizabethController.Instance.IsActive());
        var routes = (Dictionary<string, Func<GameServer.Call, object>>)Get(boot.Server, "routes");
        var handler = routes["lilizabeth/return"];
        int returnType = -1;
        routes["lilizabeth/return"] = c => { returnType = c.Int("return_type"); return handler(c); };
        try
        {
            // One square a turn towards her, never onto her square nor a destination: she is the one who walks into the player.
            for (int turn = 0; turn < 12 && boot.P.LiliAppearance == 1; turn++)
            {
                var lili = (LilizabethPiece)Get(LilizabethController.Instance, "m_Npc");
                var me = GameSugorokuPartController.Instance.PlayerPosition;
                var field = FieldMapController.Instance;
                var her = field.GetGrid(lili.Position.x, lili.Position.y);
                var towards = field.CheckRouteData(me.x, me.y, 1, GridPanel.ReserveTypes.NPC).RouteList.Select(r => r.TailGridPanel).Where(t => t != her)
                    .Where(t => !(t.Data.type == MasterData.GridType.Station && User.Board.IsDistinationCity(t.Data.eventParamId)))   // a destination reached sends her home
                    .OrderBy(t => field.SearchTargetRouteData(t, her, 30)?.Count ?? 99).First();
                Move(1, towards.Data.pos.x, towards.Data.pos.y);
                Assert.Equal(1, boot.P.LiliAppearance);   // still out after the player's move
                EndTurn(() => { Answer(); if (Shown<MenuDialogTwoButtons>() is MenuDialogTwoButtons yes && !Busy) yes.OnClickYes(); });
            }
        }
        finally { routes["lilizabeth/return"] = handler; }
        Assert.Equal(0, boot.P.LiliAppearance);
        Assert.True(Held(100023) < 5, "no badge was used");
        Assert.Equal((int)LilizabethPiece.ReturnPattern.badge, returnType);
    }

    bool Arrived() => boot.P.CityRank.Keys.Any(k => k / 1000000 == 3);

    /// <summary>The dialogs of a meeting with Lilizabeth, answered as a player: notices' OK, a tap on her talk.</summary>
    static void Answer()
    {
        var notice = UnityEngine.Object.FindObjectOfType<MenuDialogDecide>();
        if (notice != null) notice.OnClickButtonOK();
        var receiver = (InputReceiver)Get(TalkCharacterManager.Instance, "m_InputRecever");
        if (receiver != null && receiver.gameObject.activeInHierarchy && Get(receiver, "m_EndTouchAction") != null) receiver.OnPointerUp(null);
    }

    // ---- helpers ----

    static int Pos(App.Vector2i p) => p.x * 1000 + p.y;
    static int Held(int item) => User.Items.GetBoardItem(item)?.Num ?? 0;
    static int Crystals(int crystal) => User.Items.GetCrystalData(crystal)?.Num ?? 0;

    /// <summary>A tap on the square at (x, y): what GameCameraController's click does once its ray hits the square.</summary>
    static void Tap(int x, int y)
    {
        var panel = FieldMapController.Instance.GetGrid(x, y);
        GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuSelectGridHandler>("GameManager", "GameSceneController", null, (r, e) => r.OnSelectGrid(panel, 0.1f));
    }


    /// <summary>Uses board item `item` from the item window (OnUseItemButton -> its cell -> Yes).</summary>
    static void UseItem(int item)
    {
        UnityEngine.Object.FindObjectOfType<BoardPhaseParts>().OnUseItemButton();
        var window = WaitFor<ItemUseWindow>();
        window.GetComponentsInChildren<UseItemTableView>().Single(v => v.ItemInfo != null && v.ItemInfo.Id == item).OnButtonClick();
        WaitFor<MenuDialogTwoButtons>().OnClickYes();
        Until(() => !window.gameObject.activeInHierarchy && BoardItemManager.Instance.IsNowTurnItemUsed(), "the item was not used");
        Run(30);
    }

    /// <summary>The roll button held and let go.</summary>
    static void Roll()
    {
        var parts = (BoardPhaseParts)Get(MenuManager.Instance.GetFooter<FooterController>().GamePhaseCtrl, "m_BoardPhase");
        var button = (UnityEngine.UI.Button)Get(parts, "m_DiceRollButton");
        Until(() => button.interactable && GameSugorokuPartController.Instance.state == GameSugorokuPartController.State.WaitDice && !GameSceneController.Instance.isTouch, "the dice could not be rolled");
        parts.OnRollButtonPressStart();
        Run(10);
        parts.OnRollButtonClick();
    }

    /// <summary>A turn with the fixed die of `steps` (board item 10001<steps>): the piece is sent to (x, y) and stops there.</summary>
    static void Move(int steps, int x, int y)
    {
        if (User.Profile.NumMove <= 0)      // out of moves (a level-up leaves at most twice the maximum): refilled for gems, as RefillMovesForGems
        {
            Roll();
            WaitFor<MenuDialogTwoButtons>().OnClickYes();
            Until(() => User.Profile.NumMove > 0, "no refill");
            WaitFor<MenuDialogDecide>().OnClickButtonOK();
        }
        UseItem(100010 + steps);
        Roll();
        Until(() => GameSugorokuPartController.Instance.state == GameSugorokuPartController.State.SelectGrid && FieldMapController.Instance.GetGrid(x, y).childButton.isReserve,
            "the square " + (x * 1000 + y) + " was not offered from " + Pos(GameSugorokuPartController.Instance.PlayerPosition) + " in world " + User.Profile.m_PlayWorld);
        Run(20);
        Tap(x, y);
        // It stops there, or something on the way asks the player (the steps-left counter asks nothing).
        Until(() => Pos(User.Board.MovedPosition) == x * 1000 + y && GameSugorokuPartController.Instance.state >= GameSugorokuPartController.State.PlayerMoveEnd
            || MenuDialogManager.Instance.IsOpen && MenuDialogManager.Instance.GetForgroundDialogId() != MenuDialogId.LeftStep, "the piece did not stop there");
    }

    /// <summary>Runs the turn to its end (the next wait for the dice), closing the item shop a stop opens.</summary>
    static void EndTurn(Action answer = null)
    {
        Until(() =>
        {
            if (!GameSceneController.Instance.isTouch) answer?.Invoke();
            var shop = UnityEngine.Object.FindObjectOfType<BoardShopWindow>();
            if (shop != null && !GameSceneController.Instance.isTouch) shop.OnCloseButton();
            return GameSugorokuPartController.Instance.state == GameSugorokuPartController.State.WaitDice;
        }, "the turn did not end");
        Run(20);
    }

    /// <summary>Back to world 2's start, the item shop square (from the squares the tests leave the piece on).</summary>
    static void Home()
    {
        switch (Pos(GameSugorokuPartController.Instance.PlayerPosition))
        {
            case 100101: case 101100: Move(1, 100, 100); EndTurn(); break;
            case 102100: case 100102: Move(2, 100, 100); EndTurn(); break;
            case 106100: Move(6, 100, 100); EndTurn(); break;
            case var far when far != 100100: WalkTo(100, 100); break;
        }
        Assert.Equal(100100, Pos(GameSugorokuPartController.Instance.PlayerPosition));
    }

    /// <summary>Walks to (x, y) with the fixed dice (1, 2, 6), by the fewest turns, stopping on no shop, check point or map
    /// change square on the way (the game's own route search from each square reached).</summary>
    static void WalkTo(int x, int y)
    {
        var field = FieldMapController.Instance;
        var goal = field.GetGrid(x, y);
        bool Special(GridPanel t) => t != goal && t.Data.type is MasterData.GridType.CheckPoint or MasterData.GridType.MapChange or MasterData.GridType.RecycleC or MasterData.GridType.Itemshop;
        for (int turn = 0; Pos(GameSugorokuPartController.Instance.PlayerPosition) != x * 1000 + y; turn++)
        {
            Assert.True(turn < 8, "no way to " + (x * 1000 + y));
            var me = GameSugorokuPartController.Instance.PlayerPosition;
            var start = field.GetGrid(me.x, me.y);
            var first = new Dictionary<GridPanel, (GridPanel step, int face)> { [start] = (null, 0) };
            var queue = new Queue<GridPanel>(new[] { start });
            while (queue.Count > 0 && !first.ContainsKey(goal))
            {
                var at = queue.Dequeue();
                foreach (int f in new[] { 1, 2, 6 })
                    foreach (var t in field.CheckRouteData(at.Data.pos.x, at.Data.pos.y, f, GridPanel.ReserveTypes.NPC).RouteList.Select(r => r.TailGridPanel))
                        if (!first.ContainsKey(t) && !Special(t)) { first[t] = at == start ? (t, f) : first[at]; queue.Enqueue(t); }
            }
            var (step, face) = first[goal];
            Move(face, step.Data.pos.x, step.Data.pos.y);
            EndTurn(Answer);
        }
    }
}
