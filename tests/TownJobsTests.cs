// The town jobs, from the running game (Host.Run to the first board turn): decorate the town (J15), harvest decorations
// (J16), manage deco parts and apples (J17), take a picture of the town (J32).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

public sealed class TownFixture : IDisposable
{
    public readonly GameServer.Server Server;
    readonly string data = Path.Combine(Path.GetTempPath(), "town-test-" + Guid.NewGuid().ToString("N"));

    public TownFixture()
    {
        Engine.Reset();
        string resources = Path.Combine(Example.Program.FindRepo(), "Resources");
        Server = GameServer.Server.Start(0, resources, data);
        if (!Host.Run(Server.HostName, resources, data, 20000)) throw new Exception("the start did not reach the first board turn");
    }

    public GameServer.Player Player => Server.Players.All.Single();

    public void Dispose()
    {
        Server.Stop();
        Engine.Reset();
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }
}

[Collection("Engine")]
public class TownJobsTests : IClassFixture<TownFixture>
{
    readonly TownFixture game;
    public TownJobsTests(TownFixture game) => this.game = game;

    static UserDataManager User => UserDataManager.Instance;

    [Fact]
    public void J15_DecorateTown()
    {
        var header = MenuManager.Instance.GetHeader<HeaderController>();
        header.OnChangeToDecoButton();
        Run(() => GameSceneController.Instance.currentPhase == GameSceneController.GamePhase.Deco, 300);
        Engine.RunUntil(() => false, 100);
        Console.WriteLine("decos: " + string.Join(",", User.Items.GetDecopartsDataAllList().Select(d => d.MasterId + "/" + d.UniqueId)));
    }

    static void Run(Func<bool> done, int frames = 600) => Assert.True(Engine.RunUntil(done, frames));
}
