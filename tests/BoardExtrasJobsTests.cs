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
        string resources = Path.Combine(Example.Program.FindRepo(), "Resources");
        Engine.Reset();
        Server = GameServer.Server.Start(0, resources, Data);
        Server.Log = line => { lock (Paths) Paths.Add(line); };
        Assert.True(Host.Run(Server.HostName, resources, Data, 20000), "the first start did not reach the first board turn");
        P.Worlds.AddRange(new[] { 2, 3 });
        Engine.Reset();
        Assert.True(Host.Run(Server.HostName, resources, Data, 20000), "the second start did not reach the first board turn");
    }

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
    // GameScene of the new world; back through the map change square of world 2.
    [Fact]
    public void J10_ChangeMap()
    {
        ToWorld(2);
        Assert.Equal(2, User.Profile.m_PlayWorld);
        Assert.Equal(2, boot.P.World);
    }

    // ---- helpers ----

    /// <summary>Runs frames until done (true) or the frames ran out.</summary>
    static bool Run(Func<bool> done, int frames = 3000) => Engine.RunUntil(done, frames);
    static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }

    /// <summary>The shown dialog of class T, once it has finished opening (a player taps what is on screen).</summary>
    static T Shown<T>() where T : MenuDialogBase
    {
        T d = null;
        Assert.True(Run(() => (d = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(x => x.gameObject.activeInHierarchy)) != null), typeof(T).Name + " was not shown");
        Frames(30);
        return d;
    }

    /// <summary>Goes to world w through the header's map button, as a player does.</summary>
    void ToWorld(int w)
    {
        if (User.Profile.m_PlayWorld == w) return;
        var header = MenuManager.Instance.GetHeader<HeaderController>();
        header.GetComponentInChildren<MenuGlobal>(true).OnMapSelectButton();
        var select = Shown<MapSelectWindow>();
        var cell = select.GetComponentsInChildren<MapSelectItem>(true).Single(c => ((MapSelectData)Get(c, "m_ItemData")).WorldID == w);
        cell.OnButtonClick();
        Shown<MenuDialogTwoButtons>().OnClickYes();
        Assert.True(Run(() => Host.AtFirstTurn && User.Profile.m_PlayWorld == w && GameSceneController.Instance.currentPhase == GameSceneController.GamePhase.Sugoroku, 20000), "world " + w + " was not reached");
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
