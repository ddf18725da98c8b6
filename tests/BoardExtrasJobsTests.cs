// Board extras (J09-J14): shops on squares, map change, check points, board items, Lilizabeth, friends on the board.
// One player, booted once: a new player signs up, then signs in again with worlds 2 (market island: item shop, check
// points, recycle shop, map change square) and 3 (Lilizabeth's island) opened on its record.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public sealed class BoardExtrasBoot : IDisposable
{
    public readonly GameServer.Server Server;
    public readonly string Data = Path.Combine(Path.GetTempPath(), "board-extras-" + Guid.NewGuid().ToString("N"));
    public readonly List<string> Paths = new List<string>();
    public GameServer.Player P => Server.Players.All.Single();

    public BoardExtrasBoot()
    {
        string resources = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(SourceFile())), "Resources");
        Engine.Reset();
        Server = GameServer.Server.Start(0, resources, Data);
        Server.Log = line => { lock (Paths) Paths.Add(line); };
        Assert.True(Host.Run(Server.HostName, resources, Data, 20000), "the first start did not reach the first board turn");
        P.Worlds.AddRange(new[] { 2, 3 });
        Engine.Reset();
        Assert.True(Host.Run(Server.HostName, resources, Data, 20000), "the second start did not reach the first board turn");
    }

    static string SourceFile([System.Runtime.CompilerServices.CallerFilePath] string path = "") => path;

    public void Dispose()
    {
        Server.Stop();
        Engine.Reset();
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
    }
}

[Collection("Engine")]
public class BoardExtrasJobsTests : IClassFixture<BoardExtrasBoot>
{
    readonly BoardExtrasBoot boot;
    public BoardExtrasJobsTests(BoardExtrasBoot boot) => this.boot = boot;

    static UserDataManager User => UserDataManager.Instance;

    // J10: the header's map button -> MapSelectWindow -> the world's cell -> YesNo -> ChangeWorld -> ReloadWorldData ->
    // GameScene of the new world; back through world 2's map change square (GridMapChangeEvent -> MapSelectCall).
    [Fact]
    public void J10_ChangeMap()
    {
        ToWorld(1);
        ToWorld(2);
        Assert.Equal(2, boot.P.World);
        Assert.Equal(MasterData.GridType.Itemshop, FieldMapController.Instance.GetGrid(100, 100).Data.type);
        Assert.Equal(100100, Pos(GameSugorokuPartController.Instance.PlayerPosition));

        Tap(100, 101);
        PickWorld(1);
        Assert.Equal(1, User.Profile.m_PlayWorld);
        Assert.Equal(1, boot.P.World);
        Assert.Equal(107128, Pos(GameSugorokuPartController.Instance.PlayerPosition));
    }

    // J09: the item shop square the player stands on (world 2's start) -> GridItemshopEvent.ExecuteTouch -> shop/lineup ->
    // BoardShopWindow -> the item's cell -> ShopItemBuyWindow -> shop/buy: the coins go down and the item is held.
    [Fact]
    public void J09_BuyAtItemShop()
    {
        ToWorld(2);
        int coins = boot.P.Coins, held = Held(100011);
        Tap(100, 100);
        var shop = Shown<BoardShopWindow>();
        shop.GetComponentsInChildren<BoardShopItem>().Single(c => ((BoardShopItemData)Get(c, "m_ItemData")).MasterData.Id == 100011).OnItemButton();
        Shown<ShopItemBuyWindow>().OnExecuteButton();
        Assert.True(Run(() => Held(100011) == held + 1), "the bought item was not added");
        Assert.Equal(coins - 100, boot.P.Coins);
        Assert.Equal(held + 1, boot.P.Items[100011]);
        Assert.Equal(boot.P.Coins, User.Profile.m_Coin);
        shop.OnCloseButton();
    }

    // ---- helpers ----

    /// <summary>Runs frames until done (true) or the frames ran out.</summary>
    static bool Run(Func<bool> done, int frames = 3000) => Engine.RunUntil(done, frames);
    static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }
    static int Pos(App.Vector2i p) => p.x * 1000 + p.y;
    static int Held(int item) => User.Items.GetBoardItem(item)?.Num ?? 0;

    /// <summary>The shown dialog of class T, once it has finished opening (a player taps what is on screen).</summary>
    static T Shown<T>() where T : MenuDialogBase
    {
        T d = null;
        Assert.True(Run(() => (d = UnityEngine.Object.FindObjectOfType<T>()) != null), typeof(T).Name + " was not shown");
        Frames(30);
        return d;
    }

    /// <summary>A tap on the square at (x, y): what GameCameraController's click does once its ray hits the square.</summary>
    static void Tap(int x, int y)
    {
        var panel = FieldMapController.Instance.GetGrid(x, y);
        Console.WriteLine("DEBUG tap " + panel + " event " + panel?.gridEvent + " tutorial " + TutorialManager.Instance.IsNowEnableTutorial() + " state " + GameSugorokuPartController.Instance.state + " handlers " + string.Join(",", GameObjectUtil.FindGameObjectWithTag("GameManager", "GameSceneController").GetComponents<MonoBehaviour>().Where(m => m is ISugorokuSelectGridHandler).Select(m => m.GetType().Name + ":" + m.enabled)));
        GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuSelectGridHandler>("GameManager", "GameSceneController", null, (r, e) => r.OnSelectGrid(panel, 0.1f));
    }

    /// <summary>Goes to world w through the header's map button, as a player does.</summary>
    static void ToWorld(int w)
    {
        if (User.Profile.m_PlayWorld == w) return;
        MenuManager.Instance.GetHeader<HeaderController>().GetComponentInChildren<MenuGlobal>(true).OnMapSelectButton();
        PickWorld(w);
    }

    /// <summary>In the map select: the world's cell, Yes, and the new world's board up to its first turn.</summary>
    static void PickWorld(int w)
    {
        var select = Shown<MapSelectWindow>();
        select.GetComponentsInChildren<MapSelectItem>(true).Single(c => ((MapSelectData)Get(c, "m_ItemData")).WorldID == w).OnButtonClick();
        var board = GameSugorokuPartController.Instance;
        Shown<MenuDialogTwoButtons>().OnClickYes();
        Assert.True(Run(() => GameSugorokuPartController.Instance != board && Host.AtFirstTurn, 20000), "world " + w + " was not reached");
        Assert.Equal(w, User.Profile.m_PlayWorld);
    }

    static object Get(object target, string field)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(target);
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
