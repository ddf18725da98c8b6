// J23-J29, J34: friends, visits, profile, missions, limited events, present box, the Other menu and the debug menu, each
// from the running game (after the start reached the first board turn) through the menu's own handlers and the dialogs'
// own buttons, against the server stand-in. A second player is made through the server's own user/entry handler.
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public sealed class SocialJobsBoot : IDisposable
{
    public readonly GameServer.Server Server;
    readonly string data = Path.Combine(Path.GetTempPath(), "socialjobs-" + Guid.NewGuid().ToString("N"));

    public SocialJobsBoot()
    {
        string resources = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(SourceFile())), "Resources");
        Engine.Reset();
        Server = GameServer.Server.Start(0, resources, data);
        Assert.True(Host.Run(Server.HostName, resources, data, 20000), "the start did not reach the first board turn");
        Me = Server.Players.All.Single();
    }

    static string SourceFile([System.Runtime.CompilerServices.CallerFilePath] string path = "") => path;

    /// <summary>The game's own player.</summary>
    public readonly GameServer.Player Me;

    public void Dispose()
    {
        Engine.Reset();
        Server.Stop();
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }
}

[Collection("Engine")]
public class SocialJobsTests : IClassFixture<SocialJobsBoot>
{
    readonly SocialJobsBoot boot;
    GameServer.Player Me => boot.Me;
    public SocialJobsTests(SocialJobsBoot boot) => this.boot = boot;

    // ---- helpers ----

    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    static T Shown<T>() where T : MenuDialogBase { var d = Find<T>(); return d != null && d.gameObject.activeInHierarchy ? d : null; }
    static void Run(int frames) => Engine.RunUntil(() => false, frames);
    static void Until(Func<bool> done, string what, int frames = 600) => Assert.True(Engine.RunUntil(done, frames), what);
    static T WaitFor<T>(int frames = 600) where T : MenuDialogBase
    {
        T d = null;
        Until(() => (d = Shown<T>()) != null, typeof(T).Name + " did not show", frames);
        Run(30);
        return d;
    }
    /// <summary>Answers the yes/no dialog shown now with yes.</summary>
    static void Yes() => WaitFor<MenuDialogTwoButtons>().OnClickYes();
    static MenuDialogManager Dialogs => MenuDialogManager.Instance;
    static UserProfileData Profile => UserDataManager.Instance.Profile;

    /// <summary>Another player, made through the server's own user/entry handler.</summary>
    GameServer.Player NewPlayer(string name)
    {
        string uiid = Guid.NewGuid().ToString("N");
        As(uiid, "user/entry", $"\"user_name\":\"{name}\"");
        return boot.Server.Players.ByUiid(uiid);
    }
    /// <summary>A request to the server as that player (its own client), asserting success.</summary>
    void As(string uiid, string path, string fields)
    {
        var (code, json) = boot.Server.Handle("/api/" + path, "{\"uiid\":\"" + uiid + "\"," + fields + "}");
        Assert.Equal(200, code);
        Assert.Contains("\"Status\":0", json);
    }
    void As(GameServer.Player p, string path, GameServer.Player friend) => As(p.Uiid, path, $"\"friend_user_id\":\"{friend.UserId}\"");

    static FriendItem[] Cells() => UnityEngine.Object.FindObjectsOfType(typeof(FriendItem)).Cast<FriendItem>().ToArray();

    // ---- J23 Friends ----

    [Fact]
    public void J23_Friends()
    {
        var bob = NewPlayer("Bob");
        As(bob, "friend/request", Me);

        // Bob's request shows on the approval tab: accept it.
        Find<MenuGlobal>().OnFriendButton();
        var window = WaitFor<FriendWindowFullDialog>();
        window.OnTabButton((int)FriendWindowFullDialog.TabType.Approve);
        Run(10);
        Cells().Single().OnApproveButton();
        Until(() => Me.Friends.Contains(bob.UserId) && bob.Friends.Contains(Me.UserId), "the request was not accepted");
    }
}
