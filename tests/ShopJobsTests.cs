// J18-J22: outfits, outfit shop, gacha, global shop and gems, each from the running game (after the start reached the
// first board turn) through the menu's own handlers and the dialogs' own buttons, against the server stand-in.
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public sealed class ShopJobsBoot : IDisposable
{
    public readonly GameServer.Server Server;
    readonly string data = Path.Combine(Path.GetTempPath(), "shopjobs-" + Guid.NewGuid().ToString("N"));

    public ShopJobsBoot()
    {
        string resources = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(SourceFile())), "Resources");
        Engine.Reset();
        Server = GameServer.Server.Start(0, resources, data);
        Assert.True(Host.Run(Server.HostName, resources, data, 20000), "the start did not reach the first board turn");
    }

    static string SourceFile([System.Runtime.CompilerServices.CallerFilePath] string path = "") => path;
    public GameServer.Player Player => Server.Players.All.Single();

    public void Dispose()
    {
        Engine.Reset();
        Server.Stop();
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }
}

[Collection("Engine")]
public class ShopJobsTests : IClassFixture<ShopJobsBoot>
{
    readonly ShopJobsBoot boot;
    public ShopJobsTests(ShopJobsBoot boot) => this.boot = boot;

    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    static T Shown<T>() where T : MenuDialogBase { var d = Find<T>(); return d != null && d.gameObject.activeInHierarchy ? d : null; }
    static void Run(int frames) => Engine.RunUntil(() => false, frames);
    static T WaitFor<T>(int frames = 600) where T : MenuDialogBase
    {
        T d = null;
        Assert.True(Engine.RunUntil(() => (d = Shown<T>()) != null, frames), typeof(T).Name + " did not show");
        Run(30);
        return d;
    }

    static UserProfileData Profile => UserDataManager.Instance.Profile;
    static int Part(CordeItem cell) => ((CordeItemData)typeof(CordeItem).GetField("m_ItemData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(cell)).Id;
    static void Tab(MonoBehaviour window, AvatarDefs.Parts part)
    {
        window.GetComponentsInChildren<CordeCategoryTab>(true).Single(t => t.CategoryType == part).OnClickButton();
        Run(5);
    }

    // A tap on a dialog's button, then the frames until the dialog has gone.
    static void Tap<T>(Action<T> button) where T : MenuDialogBase
    {
        var d = WaitFor<T>();
        button(d);
        Assert.True(Engine.RunUntil(() => d == null || !d.gameObject.activeInHierarchy, 600), typeof(T).Name + " did not close");
    }
    static void Yes() => Tap<MenuDialogTwoButtons>(d => d.OnClickYes());
    static void Ok() => Tap<MenuDialogDecide>(d => d.OnClickButtonOK());

    // J18: the outfit button opens the dress-up window; the player goes to wear set 2, takes a worn part off, saves the
    // sets (corde/set) and closes, which makes set 2 the worn one (corde/change).
    [Fact]
    public void DressTheAvatar()
    {
        Find<MenuGlobal>().OnCordeButton();
        var window = WaitFor<CordeWindowFullDialog>();
        var preview = window.GetComponentInChildren<CordeAvatarPreview>(true);
        preview.OnNextButton();
        var cell = window.GetComponentsInChildren<CordeItem>(true).First(c => Profile.m_Wears[1].PartsList.Contains(Part(c)));
        int part = Part(cell);
        cell.OnClickButton();
        window.OnSaveButton();
        Yes();
        Ok();
        Tap<CordeWindowFullDialog>(w => w.OnCloseButton());

        Assert.Equal(1, Profile.m_SelectedWear);
        Assert.DoesNotContain(part, Profile.m_Wears[1].PartsList);
        Assert.DoesNotContain(part, boot.Player.CordeSets[2]);
        Assert.Contains(part, boot.Player.CordeSets[1]);
        Assert.Equal(2, boot.Player.CordeSetId);
    }

    // J19: from the dress-up window the player goes to the outfit shop (corde/shop/list), puts a coin-priced top and a
    // gem-priced bottom in the cart, buys them (corde/shop/buy) and stays in the shop.
    [Fact]
    public void BuyOutfits()
    {
        int coins = Profile.m_Coin, gems = Profile.m_Gem;
        Find<MenuGlobal>().OnCordeButton();
        Tap<CordeWindowFullDialog>(w => w.OnMoveToShop());
        var shop = WaitFor<CordeShopFullWindow>();
        Tab(shop, AvatarDefs.Parts.Tops);
        shop.GetComponentsInChildren<CordeItem>(true).Single(c => Part(c) == 6000003).OnClickButton();
        Tab(shop, AvatarDefs.Parts.Bottom);
        shop.GetComponentsInChildren<CordeItem>(true).Single(c => Part(c) == 6000004).OnClickButton();
        shop.OnPurchaseButton();
        WaitFor<CordeShopCartWindow>().OnPurchaseButton();
        Tap<CordeShopPurchaseCheckWindow>(d => d.OnYesButton());
        Tap<CordeShopPurchaseResultWindow>(d => d.OnCloseButton());
        Tap<MenuDialogTwoButtons>(d => d.OnClickNo());     // not now to the dress-up window
        Assert.True(Engine.RunUntil(() => Shown<CordeShopCartWindow>() == null, 600));

        Assert.Equal((coins - 300, gems - 20), (Profile.m_Coin, Profile.m_Gem));
        Assert.Equal((coins - 300, gems - 20), (boot.Player.Coins, boot.Player.Gems + boot.Player.PaymentGems));
        Assert.Contains(6000003, boot.Player.Corde);
        Assert.Contains(6000004, boot.Player.Corde);
        var owned = UserDataManager.Instance.Items.GetAvatarPartsWardrobeDataList().Select(x => x.MasterId).ToArray();
        Assert.Contains(6000003, owned);
        Assert.Contains(6000004, owned);
        Tap<CordeShopFullWindow>(w => w.OnAndroidBackButton());     // back to the board
    }
}
