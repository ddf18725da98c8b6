// Outfits, outfit shop, gacha, global shop and gems, each from the running game (after the start reached the
// first board turn) through the menu's own handlers and the dialogs' own buttons, against the server stand-in.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

[Collection("Engine")]
public class ShopJobsTests : IClassFixture<ReturningBoot>
{
    readonly ReturningBoot boot;
    public ShopJobsTests(ReturningBoot boot)
    {
        this.boot = boot;
        Run(30);    // a second on the board between jobs: the last tap's touch lock (half a second) is over
    }

    static UserProfileData Profile => UserDataManager.Instance.Profile;
    static int Part(CordeItem cell) => ((CordeItemData)Get(cell, "m_ItemData")).Id;
    /// <summary>The shop's cell of that part, once its tab's list shows it.</summary>
    static CordeItem Cell(MonoBehaviour shop, int part) => Wait(() => shop.GetComponentsInChildren<CordeItem>(true).SingleOrDefault(c => Part(c) == part), "no cell for " + part);
    static void Tab(MonoBehaviour window, AvatarDefs.Parts part)
    {
        window.GetComponentsInChildren<CordeCategoryTab>(true).Single(t => t.CategoryType == part).OnClickButton();
        Run(5);
    }

    // The outfit button opens the dress-up window; the player goes to wear set 2, takes a worn top off (the tops
    // tab), saves the sets (corde/set), puts it on again and saves, then closes, which makes set 2 the worn one
    // (corde/change). The set's bonus comes from its parts' dressing points: the four parts worn (40) reach
    // master_cordedresspoint's second row (+10 %), three (30) do not.
    [Fact]
    public void DressTheAvatar()
    {
        Find<MenuGlobal>().OnCordeButton();
        var window = WaitFor<CordeWindowFullDialog>();
        // Its banners (banner/get, places 1 and 2) with their pictures from the server.
        var banners = ((GameObject[])Get(window, "m_BannerDisplayObjects")).Select(b => b.GetComponent<UIRawImageDownload>()).ToArray();
        Until(() => banners.All(b => b.IsDone), "the outfit banners did not load");
        Assert.Equal(new[] { "/banner/corde_shop.png", "/banner/corde_event.png" }.Select(p => boot.Server.Address + p), banners.Select(b => (string)Get(b, "m_TextureURL")));
        var preview = window.GetComponentInChildren<CordeAvatarPreview>(true);
        preview.OnNextButton();
        Tab(window, AvatarDefs.Parts.Tops);     // the tops tab lists the tops only
        var cells = window.GetComponentsInChildren<CordeItem>();
        Assert.All(cells, c => Assert.Equal(AvatarDefs.Parts.Tops, MasterDataManager.Instance.GetMasterCordeData(Part(c)).CategoryId));
        var cell = cells.First(c => Profile.m_Wears[1].PartsList.Contains(Part(c)));
        int part = Part(cell);
        cell.OnClickButton();
        window.OnSaveButton();
        Assert.Equal("Save this outfit?", ((UnityEngine.UI.Text)Get(WaitFor<MenuDialogTwoButtons>(), "m_DescriptionText")).text);
        Yes();
        Assert.Equal("The outfit was saved.", ((UnityEngine.UI.Text)Get(WaitFor<MenuDialogDecide>(), "m_DescriptionText")).text);
        Ok();
        Assert.DoesNotContain(part, Profile.m_Wears[1].PartsList);
        Assert.DoesNotContain(part, boot.P.CordeSets[2]);
        Assert.Equal(1f, Profile.m_Wears[1].normalBonusPer.collectValue[0]);
        Assert.True(Engine.RunUntil(() => !(bool)Get(window, "m_IsSavingCorde"), 600), "the save did not end");

        window.GetComponentsInChildren<CordeItem>().First(c => Part(c) == part).OnClickButton();
        window.OnSaveButton();
        Yes();
        Ok();
        Close<CordeWindowFullDialog>(w => w.OnCloseButton());

        Assert.Equal(1, Profile.m_SelectedWear);
        Assert.Contains(part, Profile.m_Wears[1].PartsList);
        Assert.Contains(part, boot.P.CordeSets[2]);
        Assert.Contains(part, boot.P.CordeSets[1]);
        Assert.Equal(2, boot.P.CordeSetId);
        Assert.Equal(1.1f, Profile.m_Wears[1].normalBonusPer.collectValue[0], 3);
        Assert.Equal(1.1f, Profile.m_Wears[1].normalBonusPer.collectValue[3], 3);
    }

    // The outfits' profile part: from the status bar's profile the player taps the avatar, switches the hair and saves;
    // the default wear (corde/set) and every wear set take the new hair.
    [Fact]
    public void ChangeHair()
    {
        Find<StatusBar>().OnRenameButton();
        WaitFor<ProfileWindow>().OnAvatarTap();
        var window = WaitFor<AvatarSettingWindow>();
        int hair = Profile.m_DefaultWears.PartsList[0];
        window.OnHairRightButton();
        Close<AvatarSettingWindow>(w => w.OnSaveButton());
        int now = Profile.m_DefaultWears.PartsList[0];
        Assert.NotEqual(hair, now);
        Assert.Equal(AvatarDefs.Parts.Hair, MasterDataManager.Instance.GetMasterCordeData(now).CategoryId);
        Assert.Equal(now, boot.P.CordeSets[0][0]);
        Assert.All(boot.P.CordeSets, set => Assert.Equal(now, set[0]));
        Close<ProfileWindow>(w => w.OnCloseButton());
    }

    // From the dress-up window the player goes to the outfit shop (corde/shop/list), puts a coin-priced top and a
    // gem-priced bottom in the cart, buys them (corde/shop/buy) and stays in the shop.
    [Fact]
    public void BuyOutfits()
    {
        int coins = Profile.m_Coin, gems = Profile.m_Gem;
        Find<MenuGlobal>().OnCordeButton();
        Close<CordeWindowFullDialog>(w => w.OnMoveToShop());
        var shop = WaitFor<CordeShopFullWindow>();
        Tab(shop, AvatarDefs.Parts.Tops);
        Cell(shop, 6000003).OnClickButton();
        Tab(shop, AvatarDefs.Parts.Bottom);
        Cell(shop, 6000004).OnClickButton();
        shop.OnPurchaseButton();
        WaitFor<CordeShopCartWindow>().OnPurchaseButton();
        Close<CordeShopPurchaseCheckWindow>(d => d.OnYesButton());
        Close<CordeShopPurchaseResultWindow>(d => d.OnCloseButton());
        Assert.Equal("Dress up in your new outfit now?", ((UnityEngine.UI.Text)Get(WaitFor<MenuDialogTwoButtons>(), "m_DescriptionText")).text);
        Close<MenuDialogTwoButtons>(d => d.OnClickNo());     // not now to the dress-up window
        Assert.True(Engine.RunUntil(() => Shown<CordeShopCartWindow>() == null, 600));

        Assert.Equal((coins - 300, gems - 20), (Profile.m_Coin, Profile.m_Gem));
        Assert.Equal((coins - 300, gems - 20), (boot.P.Coins, boot.P.Gems + boot.P.PaymentGems));
        Assert.Contains(6000003, boot.P.Corde);
        Assert.Contains(6000004, boot.P.Corde);
        var owned = UserDataManager.Instance.Items.GetAvatarPartsWardrobeDataList().Select(x => x.MasterId).ToArray();
        Assert.Contains(6000003, owned);
        Assert.Contains(6000004, owned);
        Close<CordeShopFullWindow>(w => w.OnAndroidBackButton());     // back to the board
    }

    // The gacha button opens the gacha list (banner/get, gacha/list) with its banner's picture from the server; the
    // player draws once for gems, confirms the spend, and the draw (gacha/play) gives a deco part. A ticket draw without a
    // ticket is refused by the game; the event login bonus's first day sent one to the present box: received, it pays a
    // ticket draw.
    [Fact]
    public void DrawGacha()
    {
        int gems = Profile.m_Gem, decos = boot.P.Decos.Count;
        Find<MenuGlobal>().OnGachaButton();
        var gacha = WaitFor<GachaFullWindow>();
        Until(() => !(bool)Get(gacha, "m_IsLoading"), "the gacha list did not load");
        var banner = ((System.Collections.Generic.List<UIRawImageDownload>)Get(gacha, "m_DownloadBannerImages")).Single();
        Assert.True(Engine.RunUntil(() => banner.IsDone, 600), "the banner picture did not load");
        Assert.Equal(boot.Server.Address + "/banner/gacha_1.png", (string)Get(banner, "m_TextureURL"));

        Assert.Equal(0, Profile.m_Ticket);
        gacha.GetComponentInChildren<GachaItem>(true).OnBuyButton(1);
        Assert.Equal("Not enough Gacha tickets.", TextOf(WaitFor<MenuDialogDecide>(), "m_DescriptionText"));
        Ok();
        Draw(gacha, 0);
        Assert.Equal(gems - 5, Profile.m_Gem);
        Assert.Equal(gems - 5, boot.P.Gems + boot.P.PaymentGems);
        Assert.Equal(decos + 1, boot.P.Decos.Count);
        Close<GachaFullWindow>(w => w.OnCloseButton());

        Run(30);    // the menu's touch lock
        Find<MenuGlobal>().OnPresentBoxButton();
        WaitFor<PresentBoxFullWindow>().OnAllGetButton();
        Close<PresentBoxAllReceiveWindow>(w => w.OnCloseButton());
        Close<PresentBoxFullWindow>(w => w.OnCloseButton());
        Assert.Equal((1, 1), (boot.P.GachaTickets, Profile.m_Ticket));

        Run(30);
        Find<MenuGlobal>().OnGachaButton();
        Draw(WaitFor<GachaFullWindow>(), 1);
        Assert.Equal((0, 0), (boot.P.GachaTickets, Profile.m_Ticket));
        Assert.Equal(decos + 2, boot.P.Decos.Count);
        Close<GachaFullWindow>(w => w.OnCloseButton());
    }

    // A draw from the gacha's button `button`: the player confirms the spend, taps the machine once it opens, skips the
    // show, and closes the result.
    static void Draw(GachaFullWindow gacha, int button)
    {
        gacha.GetComponentInChildren<GachaItem>(true).OnBuyButton(button);
        Close<GachaExpendWindow>(d => d.OnYesButton());
        GachaPhaseParts phase = null;
        Assert.True(Engine.RunUntil(() => (phase = Find<GachaPhaseParts>()) != null && (bool)Get(phase, "m_CanTapBox"), 600), "the machine did not open");
        phase.OnGachaMachineButtonClick();
        Assert.True(Engine.RunUntil(() => (bool)Get(phase, "m_CanSkip"), 600));
        phase.OnSkipAllButtonClick();
        Close<GachaSingleResultWindow>(d => d.OnOkButton());
        Assert.True(Engine.RunUntil(() => Find<MenuGachaAct>() == null, 600), "the draw did not end");
    }

    // The global shop from the menu's shop button (its own move on to the recommended packs falls within the button's
    // half-second touch lock, so the shop top stays), then the shop top's coin or gem tile: the cell of shop item `id`
    // once its lineup shows.
    static GameMoneyShopItem ShopItem(MenuDefs.ShopType tab, int id)
    {
        Find<MenuGlobal>().OnShopButton();
        var top = WaitFor<ShopTopWindow>();
        ((Action)(tab switch { MenuDefs.ShopType.Coin => top.OnCoinButton, MenuDefs.ShopType.Gem => top.OnDiamondButton,
            MenuDefs.ShopType.Recommend => top.OnOsusumeButton, _ => top.OnBenriitemButton }))();
        var shop = WaitFor<GameMoneyShopAllWindow>();
        var cell = Wait(() => shop.GetComponentsInChildren<GameMoneyShopItem>()
            .FirstOrDefault(c => (GameMoneyShopItemData)Get(c, "m_ItemData") is { } d && (tab >= MenuDefs.ShopType.Gem ? d.MasterId : d.Shop_contents_id) == id), "item " + id + " is not on the " + tab + " tab", 600);
        Run(30);
        return cell;
    }

    // The shop button opens the global shop; its coin lineup (gshop/list) sells a coin pack for gems, which the player
    // buys (gshop/buy/coin); the lineup is reloaded.
    [Fact]
    public void BuyCoinsInGlobalShop()
    {
        int coins = Profile.m_Coin, gems = Profile.m_Gem;
        ShopItem(MenuDefs.ShopType.Coin, 2).OnClickButton();
        Close<BuyGlobalShopItemNoticeWindow>(d => d.OnYesButton());
        Ok();
        Run(60);
        Assert.Equal((coins + 1000, gems - 10), (Profile.m_Coin, Profile.m_Gem));
        Assert.Equal((coins + 1000, gems - 10), (boot.P.Coins, boot.P.Gems + boot.P.PaymentGems));
        Assert.Equal(1, boot.P.Bought["gshop/2"]);
        Close<GameMoneyShopAllWindow>(w => w.OnCloseButton());

        // A recommended pack of three of board item 100011 (100 coins each in master_shopitems), then one more from the
        // convenience items: each charges its price and gives the items, on the client and on the server.
        coins = Profile.m_Coin;
        int items = System.Collections.Generic.CollectionExtensions.GetValueOrDefault(boot.P.Items, 100011);
        foreach (var (shop, bought) in new[] { (MenuDefs.ShopType.Recommend, 3), (MenuDefs.ShopType.Benriitem, 4) })
        {
            Run(30);
            ShopItem(shop, 100011).OnClickButton();
            Close<BuyGlobalShopItemNoticeWindow>(d => d.OnYesButton());
            Ok();
            Assert.Equal((coins - 100 * bought, coins - 100 * bought), (Profile.m_Coin, boot.P.Coins));
            Assert.Equal((items + bought, items + bought), (UserDataManager.Instance.Items.GetBoardItemNum(100011), boot.P.Items[100011]));
            Close<GameMoneyShopAllWindow>(w => w.OnCloseButton());
        }
    }

    // On the gem tab the player buys a gem pack with money. The payment SDK answers unpaid unless a test says
    // otherwise; here it answers paid, and the server's payment check (/quick/sdk/check/quick/pay) still refuses: the
    // gems stay as they were.
    [Fact]
    public void BuyGemsIsRefused()
    {
        int gems = Profile.m_Gem, from = boot.Paths.Count;
        ShopItem(MenuDefs.ShopType.Gem, 1).OnClickButton();
        quicksdk.QuickSDK.PayNextOrder();
        Close<BuyGlobalShopItemNoticeWindow>(d => d.OnYesButton());
        // Each refusal shows the network error notice, which the player closes; the game asks again up to ten times.
        var shop = Find<GameMoneyShopAllWindow>();
        for (int i = 0; (bool)Get(shop, "m_IsPurchasing"); i++)
        {
            Assert.True(i <= 10, "the purchase did not end");
            Engine.RunUntil(() => Shown<MenuDialogDecide>() != null || !(bool)Get(shop, "m_IsPurchasing"), 1000);
            if (Shown<MenuDialogDecide>() != null) Ok();
        }

        lock (boot.Paths) Assert.Contains(boot.Paths.Skip(from), l => l.StartsWith("quick/sdk/check/quick/pay") && !l.EndsWith(" 0"));
        Assert.Equal(gems, Profile.m_Gem);
        Assert.Equal(gems, boot.P.Gems + boot.P.PaymentGems);
        Close<GameMoneyShopAllWindow>(w => w.OnCloseButton());
    }
}
