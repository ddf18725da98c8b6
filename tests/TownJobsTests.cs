// The town jobs, each from the running game (after the start reached the first board turn) through the header's, the
// map's and the windows' own handlers, against the server stand-in: decorate the town, harvest decorations,
// manage deco parts and apples, take a picture of the town.
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Play;

/// <summary>The returning player has a coin-bearing part (50000006, 1x1) standing on its own square (108, 130), 333 apples
/// (DecorateTown's land takes 300 of them), and his three 50000010 parts (MaxLevel 5) at level 3.</summary>
public sealed class TownBoot : ReturningBoot
{
    protected override void Prepare(GameServer.Player p)
    {
        var coinDeco = p.Decos.First(d => d.decoparts_id == 50000006);
        (coinDeco.world_id, coinDeco.region, coinDeco.position_x, coinDeco.position_y) = (1, 1, 108, 130);
        p.Fields.Add(108130);
        p.Apples = 333;
        foreach (var d in p.Decos.Where(d => d.decoparts_id == 50000010)) d.level = 3;
    }
}

[Collection("Engine")]
public class TownJobsTests : IClassFixture<TownBoot>
{
    readonly TownBoot boot;
    public TownJobsTests(TownBoot boot) => this.boot = boot;

    static UserProfileData Profile => UserDataManager.Instance.Profile;
    static FieldMapController Map => FieldMapController.Instance;

    [Fact]
    public void DecorateTown()
    {
        var p = boot.P;
        int apples = p.Apples, coins = p.Coins;
        ToDecoPhase();
        // The footer's list shows a cell for every kind of part the player holds.
        Assert.Equal(p.Decos.Select(d => d.decoparts_id).Distinct().Count(), MenuManager.Instance.GetFooter<FooterController>().GetComponentsInChildren<DecoPartsItem>().Length);

        // Pick the list's first part (the 2x1 part 50000015), tap the ground at (109, 129) and put it there: the two squares
        // are bought with apples (rank 1: 100 each).
        FirstItem().OnClickButton();
        var layout = WaitFor<LayoutMenuWindow>();
        TapSquare(109, 129);
        layout.OnPutButton();
        Until(() => Placed(50000015) != null && !Map.BuiltWait() && !(bool)Get(layout, "m_IsPlaying"));
        var deco = Placed(50000015);
        var onServer = p.Decos.Single(d => d.id == deco.UniqueId);
        Assert.Equal((50000015, 1, 109, 129), (deco.MasterId, deco.World, deco.Position.x, deco.Position.y));
        Assert.Equal((1, 109, 129, 1), (onServer.world_id, onServer.position_x, onServer.position_y, onServer.region));
        Assert.Equal(apples - 200, Profile.m_Apple);
        Assert.Equal(apples - 200, p.Apples);
        Assert.Contains(108129, p.Fields);
        Assert.True(UserDataManager.Instance.Board.IsHaveFieldOwnership(109, 129));

        // The window stays open on the next copy: close it. Tap the placed part and flip it where it stands: it now covers
        // (109, 129) and (109, 130), so it goes as a move (deco/movement) that buys the one new square.
        layout.OnCloseButton();
        WaitNoDialog();
        TapSquare(109, 129);
        layout = WaitFor<LayoutMenuWindow>();
        layout.OnRollButton();
        layout.OnPutButton();
        Until(() => deco.Invert && !Map.BuiltWait());
        Assert.Equal((1, 109, 129), (onServer.reversal, onServer.position_x, onServer.position_y));
        Assert.Contains(109130, p.Fields);
        Assert.Equal(apples - 300, p.Apples);
        Assert.Equal(p.Apples, Profile.m_Apple);

        // Tap it again and remove it (deco/removal), answering yes.
        WaitNoDialog();
        TapSquare(109, 129);
        layout = WaitFor<LayoutMenuWindow>();
        layout.OnRemoveButton();
        WaitFor<MenuDialogTwoButtons>().OnClickYes();
        Until(() => deco.World == 0 && !Map.BuiltWait());
        Assert.Equal(0, onServer.world_id);
        Assert.Equal(0, Map.GetDeco(Screen(109, 129)));

        // Level the block at (106, 129): 100 coins (field/development), and the square is land from then on.
        WaitNoDialog();
        TapSquare(106, 129);
        WaitFor<LevelingGroundWindow>().OnYesButton();
        Until(() => UserDataManager.Instance.Board.IsFieldDevelopment(106, 129));
        Assert.Contains(106129, p.Developed);
        Assert.Equal(coins - 100, p.Coins);
        Assert.Equal(p.Coins, Profile.m_Coin);
        Assert.Equal(-1, Map.GetBlock(Screen(106, 129)));

        // Put a coin part from the store on the leveled square: it costs 100 apples and fewer are left. The put button is
        // pressed, but nothing is sent (no deco/build), no apples go, and the part stays in store.
        var coinCell = MenuManager.Instance.GetFooter<FooterController>().GetComponentsInChildren<DecoPartsItem>().First(i => i.ItemData.UserDecoData.MasterId == 50000006);
        coinCell.OnClickButton();
        layout = WaitFor<LayoutMenuWindow>();
        var stored = UserDataManager.Instance.Items.GetDecopartsData(((LayoutMenuParam)Get(layout, "m_CustomParam")).DecoUniqueId);
        TapSquare(106, 129);
        Until(() => Map.IsDecoBuilt() && Map.DecoBuiltCost() == 100);
        int held = p.Apples, from = boot.Paths.Count;
        Assert.True(held < 100 && Profile.m_Apple == held, "the player holds enough apples");
        layout.OnPutButton();
        Assert.False(Map.BuiltWait());
        Run(60);
        Assert.DoesNotContain(boot.Paths.Skip(from), l => l.StartsWith("deco/build"));
        Assert.False((bool)Get(layout, "m_IsPlaying"));
        Assert.Equal((held, held), (Profile.m_Apple, p.Apples));
        Assert.Equal(0, stored.World);
        Assert.Equal(0, p.Decos.Single(d => d.id == stored.UniqueId).world_id);
        Assert.Equal(0, Map.GetDeco(Screen(106, 129)));
        Assert.DoesNotContain(106129, p.Fields);
        layout.OnCloseButton();

        // Flip the 1x1 coin part at (108, 130) where it stands: its squares stay, so it goes as a flip (deco/reverse), and a put
        // that costs nothing still goes after the refused one.
        WaitNoDialog();
        var coinPart = Placed(50000006);
        bool flipped = coinPart.Invert;
        TapSquare(108, 130);
        layout = WaitFor<LayoutMenuWindow>();
        layout.OnRollButton();
        layout.OnPutButton();
        Until(() => coinPart.Invert != flipped && !Map.BuiltWait());
        Assert.Equal(coinPart.Invert ? 1 : 0, p.Decos.Single(d => d.id == coinPart.UniqueId).reversal);
        Assert.Equal(apples - 300, p.Apples);

        // Put two more coin parts on owned squares, picking the coin cell from the reopened list before each put: every pick
        // brings an unused copy, so both are built and none is moved (the part at (108, 130) stays); then take them off.
        WaitNoDialog();
        var list = MenuManager.Instance.GetFooter<FooterController>().GetComponentInChildren<DecoPartsListController>(true);
        DecoPartsItem CoinCell() => MenuManager.Instance.GetFooter<FooterController>().GetComponentsInChildren<DecoPartsItem>().First(i => i.ItemData.UserDecoData.MasterId == 50000006);
        CoinCell().OnClickButton();
        layout = WaitFor<LayoutMenuWindow>();
        foreach (var (x, y) in new[] { (109, 129), (109, 130) })
        {
            if (!(bool)Get(list, "m_IsOpen")) list.OnOpenButton();
            Until(() => (bool)Get(list, "m_IsOpen"));
            CoinCell().OnClickButton();
            TapSquare(x, y);
            layout.OnPutButton();
            Until(() => Map.GetDeco(Screen(x, y)) != 0 && !Map.BuiltWait() && !(bool)Get(layout, "m_IsPlaying"));
        }
        Assert.Equal(new[] { (108, 130), (109, 129), (109, 130) }, p.Decos.Where(d => d.decoparts_id == 50000006 && d.world_id == 1).Select(d => (d.position_x, d.position_y)).OrderBy(c => c));
        foreach (var (x, y) in new[] { (109, 129), (109, 130) })
        {
            WaitNoDialog();
            TapSquare(x, y);
            WaitFor<LayoutMenuWindow>().OnRemoveButton();
            WaitFor<MenuDialogTwoButtons>().OnClickYes();
            Until(() => Map.GetDeco(Screen(x, y)) == 0 && !Map.BuiltWait());
        }

        ToBoardPhase();
    }

    [Fact]
    public void HarvestDecorations()
    {
        var p = boot.P;
        // The coin part at (108, 130) grows a coin every six seconds (up to 10): once its balloon shows, the player touches it on the
        // board, and the harvest goes to the server half a second later (deco/harvest).
        Until(AtBoard);
        var deco = Placed(50000006);
        var onServer = p.Decos.Single(d => d.id == deco.UniqueId);
        var info = ((GameObject)Get(Map.GetGridPanelDeco(deco.UniqueId), "m_InfoBaroon")).GetComponent<DecoInfo>();
        int coins = p.Coins;
        long harvested = deco.BeforeHarvest;
        string harvestedOnServer = onServer.last_harvest_date;
        TapBalloon(info);
        Until(() => p.Coins > coins && Profile.m_Coin == p.Coins);
        Assert.NotEqual(harvestedOnServer, onServer.last_harvest_date);
        Assert.True(deco.BeforeHarvest > harvested);
    }

    [Fact]
    public void ManageDecoPartsAndApples()
    {
        var p = boot.P;
        ToDecoPhase();

        // Sell: pick the list's first part (50000015, rarity 3) and press sell; the rarity check asks first, then one is sold
        // (deco/sale) for what the server's preview priced it: half its shop price (600), as its detail shows.
        var item = FirstItem();
        int part = item.ItemData.UserDecoData.MasterId, owned = p.Decos.Count(d => d.decoparts_id == part), coins = p.Coins;
        item.OnClickButton();
        WaitFor<LayoutMenuWindow>();
        MenuManager.Instance.GetFooter<FooterController>().GetComponentInChildren<DecoPartsListController>(true).OnSellButton();
        WaitFor<DecoPartsSellCheckWindow>().OnDecideButton();
        var sell = WaitFor<DecoPartsSellWindow>();
        int price = (int)Get(sell, "m_SellPrice");
        Assert.Equal(300, price);
        sell.OnYesButton();
        WaitFor<DecoPartsSellResultWindow>().OnCloseButton();
        Assert.Equal(owned - 1, p.Decos.Count(d => d.decoparts_id == part));
        Assert.Equal(owned - 1, UserDataManager.Instance.Items.GetDecopartsDataListMasterID(part).Length);
        Assert.Equal(coins + price, p.Coins);
        Assert.Equal(p.Coins, Profile.m_Coin);

        // Strengthen: tap the coin part standing at (108, 130), level it up with another of its kind (deco/strengthen):
        // level 2, the material gone, 7 apples paid (rarity 1² × level 1 × 7).
        var deco = Placed(50000006);
        int apples = p.Apples;
        WaitNoDialog();
        TapSquare(108, 130);
        var layout = WaitFor<LayoutMenuWindow>();
        // First the strengthen window is closed without strengthening, and the layout's close is tapped as soon as the
        // strengthen window is out of sight: the layout closes (the deco phase is not stuck) and nothing is spent.
        layout.OnLevelUpButton();
        var unused = WaitFor<DecoPartsStrengthenWindow>();
        unused.OnCloseButton();
        Until(() => !unused.gameObject.activeInHierarchy);
        layout.OnCloseButton();
        WaitNoDialog();
        Assert.Equal((1, apples), (deco.Level, p.Apples));
        TapSquare(108, 130);
        layout = WaitFor<LayoutMenuWindow>();
        layout.OnLevelUpButton();
        var strengthen = WaitFor<DecoPartsStrengthenWindow>();
        int kind = p.Decos.Count(d => d.decoparts_id == 50000006);
        strengthen.GetComponentsInChildren<DecoPartsItem>().First().OnClickButton();
        strengthen.OnStrengthButton();
        WaitFor<DecoPartsStrengthenCheckWindow>().OnYesButton();
        Until(() => deco.Level == 2 && !MenuDialogManager.Instance.IsFindDialog(MenuDialogId.DecoPartsStrengthCheck));
        Assert.Equal(2, p.Decos.Single(d => d.id == deco.UniqueId).level);
        Assert.Equal(kind - 1, p.Decos.Count(d => d.decoparts_id == 50000006));
        Assert.Equal(kind - 1, UserDataManager.Instance.Items.GetDecopartsDataListMasterID(50000006).Length);
        Assert.Equal(apples - 7, p.Apples);
        Assert.Equal(p.Apples, Profile.m_Apple);
        strengthen.OnCloseButton();
        Until(() => !MenuDialogManager.Instance.IsFindDialog(MenuDialogId.DecoPartsStrength));
        layout.OnCloseButton();
        WaitNoDialog();

        // Sort the list by rarity, lowest first: the rarity-1 part leads; its details open on a long press.
        MenuManager.Instance.GetFooter<FooterController>().GetComponentInChildren<DecoPartsListController>(true).OnSortButton();
        WaitFor<DecoPartsSortWindow>().OnRarityAscButton();
        Until(() => FirstItem()?.ItemData.UserDecoData.MasterId == 50000006);
        FirstItem().OnLongPressButton();
        var detail = WaitFor<DecoPartsDetailWindow>();
        Assert.Equal(50000006, ((DecoPartsDetailWindow.OpenParameter)Get(detail, "m_CustomParam")).Id);
        detail.OnCloseButton();
        WaitNoDialog();
        ToBoardPhase();

        // Apples: the header's apple count sells them (sale/price, then sale/apple): an apple for its price.
        apples = p.Apples; coins = p.Coins;
        var info = MenuManager.Instance.GetHeader<HeaderController>().GetComponentInChildren<UserInfoDisplay>(true);
        ((UserResourceDisplay)Get(info, "m_AppleParts")).OpenAppleSellCheck();
        WaitFor<DecoPartsSellCheckWindow>().OnDecideButton();
        sell = WaitFor<DecoPartsSellWindow>();
        price = (int)Get(sell, "m_SellPrice");
        Assert.True(price > 0, "no sale price shown");
        sell.OnYesButton();
        WaitFor<DecoPartsSellResultWindow>().OnCloseButton();
        Assert.Equal((apples - 1, coins + price), (p.Apples, p.Coins));
        Assert.Equal((p.Apples, p.Coins), (Profile.m_Apple, Profile.m_Coin));

        // Two levels in store: take the level-2 coin part off (108, 130), then sell the level-1 one: the level-2 part stays.
        ToDecoPhase();
        TapSquare(108, 130);
        WaitFor<LayoutMenuWindow>().OnRemoveButton();
        WaitFor<MenuDialogTwoButtons>().OnClickYes();
        Until(() => deco.World == 0 && !Map.BuiltWait());
        WaitNoDialog();
        MenuManager.Instance.GetFooter<FooterController>().GetComponentsInChildren<DecoPartsItem>().First(i => i.ItemData.UserDecoData.MasterId == 50000006 && i.ItemData.UserDecoData.Level == 1).OnClickButton();
        WaitFor<LayoutMenuWindow>();
        MenuManager.Instance.GetFooter<FooterController>().GetComponentInChildren<DecoPartsListController>(true).OnSellButton();
        WaitFor<DecoPartsSellWindow>().OnYesButton();
        WaitFor<DecoPartsSellResultWindow>().OnCloseButton();
        Assert.Equal(2, p.Decos.Single(d => d.decoparts_id == 50000006).level);
        Assert.Equal(2, UserDataManager.Instance.Items.GetDecopartsData(deco.UniqueId)?.Level);

        // Past the maximum: put a level-3 part 50000010 on the owned (109, 129) and strengthen it with another level-3 one:
        // 3 + 3 stops at its MaxLevel 5, as the check window's preview shows, on the client and on the server's record.
        WaitNoDialog();
        MenuManager.Instance.GetFooter<FooterController>().GetComponentsInChildren<DecoPartsItem>().First(i => i.ItemData.UserDecoData.MasterId == 50000010).OnClickButton();
        layout = WaitFor<LayoutMenuWindow>();
        TapSquare(109, 129);
        layout.OnPutButton();
        Until(() => Placed(50000010) != null && !Map.BuiltWait() && !(bool)Get(layout, "m_IsPlaying"));
        layout.OnCloseButton();
        WaitNoDialog();
        var top = Placed(50000010);
        TapSquare(109, 129);
        WaitFor<LayoutMenuWindow>().OnLevelUpButton();
        strengthen = WaitFor<DecoPartsStrengthenWindow>();
        strengthen.GetComponentsInChildren<DecoPartsItem>().First().OnClickButton();
        strengthen.OnStrengthButton();
        WaitFor<DecoPartsStrengthenCheckWindow>().OnYesButton();
        Until(() => !MenuDialogManager.Instance.IsFindDialog(MenuDialogId.DecoPartsStrengthCheck));
        Assert.Equal(5, UserDataManager.Instance.Items.GetDecopartsData(top.UniqueId).Level);
        Assert.Equal(5, p.Decos.Single(d => d.id == top.UniqueId).level);
    }

    [Fact]
    public void ScreenshotAndShare()
    {
        // The global menu's capture button: the header goes and the footer shows the shutter. The shutter saves a picture of
        // the screen as the next free imageN.png in the data folder and shows it in the share window; closing it ends
        // capture mode.
        Until(() => !GameSceneController.Instance.isTouch);
        UnityEngine.Object.FindObjectOfType<MenuGlobal>().OnCaptureButton();
        Until(() => GameSceneController.Instance.currentPhase == GameSceneController.GamePhase.Capture);
        var shots = Directory.GetFiles(Application.persistentDataPath, "image*.png");
        MenuManager.Instance.GetFooter<FooterController>().GetComponentInChildren<CapturePhaseParts>(true).OnClickDecide();
        var share = WaitFor<ShareImageWindow>();
        string shot = Assert.Single(Directory.GetFiles(Application.persistentDataPath, "image*.png").Except(shots));
        Assert.Equal(shot, Get(share, "m_ShareImagePath"));
        var png = File.ReadAllBytes(shot);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        Assert.Equal(UnityEngine.Screen.width, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
        share.OnClickClose();
        Until(() => AtBoard() && MenuManager.Instance.GetHeader<HeaderController>().gameObject.activeSelf);
    }

    // ---- the player's taps ----

    // The footer list's first cell.
    static DecoPartsItem FirstItem() => MenuManager.Instance.GetFooter<FooterController>().GetComponentsInChildren<DecoPartsItem>().FirstOrDefault();

    static void WaitNoDialog() => Until(() => !MenuDialogManager.Instance.IsOpen);
}
