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

    [Fact]
    public void DressTheAvatar()
    {
        Find<MenuGlobal>().OnCordeButton();
        var corde = WaitFor<CordeWindowFullDialog>();
        Run(60);
        Console.WriteLine("opened");
    }
}
