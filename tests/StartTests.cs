// The start (example/): a new player goes from the title through sign-in into GameScene up to the first board turn, and
// a second run signs the same player in again from the saved PlayerPrefs, without user/entry.
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

[Collection("Engine")]
public class StartTests : IClassFixture<Boot>
{
    readonly Boot boot;
    public StartTests(Boot boot) => this.boot = boot;

    [Fact]
    public void NewPlayerReachesFirstTurnAndSignsInAgain()
    {
        var first = Called(0);
        Assert.Equal(new[] { "location", "maintenance/check", "user/name/check", "user/entry", "user/login" }, first.Where(SignIn).ToArray());
        Assert.Empty(AfterLogin.Except(first.SkipWhile(p => p != "user/login")));
        var player = Assert.Single(boot.Server.Players.All);
        // The outfit dialog's arrows (the next hair and face, as the host taps them) ran without an exception and the
        // chosen parts are worn, on the record and in the profile.
        Assert.DoesNotContain("[Exception]", boot.Output.ToString());
        Assert.Equal(new[] { 6000102, 6000202 }, new[] { player.CordeSets[0][0], player.CordeSets[0][2] });
        Assert.Equal(player.CordeSets[0], UserDataManager.Instance.Profile.m_DefaultWears.PartsList);

        int from = boot.Paths.Count;
        boot.Start(boot.Data);
        var second = Called(from);
        Assert.DoesNotContain("user/entry", second);
        Assert.Equal(new[] { "location", "maintenance/check", "user/login" }, second.Where(SignIn).ToArray());
        Assert.Empty(AfterLogin.Except(second.SkipWhile(p => p != "user/login")));
        Assert.Equal(player, Assert.Single(boot.Server.Players.All));
        Assert.Equal(player, boot.P);

        // Two new players on devices of their own, offered the same name (the same random draws): the second's is taken,
        // so the server refuses it (an error notice), the name dialog clears it (NameSettingWindow), and the player asks
        // for another name and registers with that.
        UnityEngine.Random.InitState(7);
        boot.Start(System.IO.Path.Combine(boot.Data, "device2"));
        string taken = boot.P.UserName;
        from = boot.Paths.Count;
        UnityEngine.Random.InitState(7);
        boot.Start(System.IO.Path.Combine(boot.Data, "device3"));
        // (Another random draw can land on a taken name too: it is refused the same way.)
        string[] asked;
        lock (boot.Paths) asked = boot.Paths.Skip(from).Where(l => l.StartsWith("user/name/check") || l.StartsWith("user/entry")).ToArray();
        Assert.Equal("user/name/check -> " + GameServer.Api.InvalidRequest, asked[0]);
        Assert.Equal(new[] { "user/name/check -> 0", "user/entry -> 0" }, asked.SkipWhile(l => l == asked[0]));
        Assert.Equal(3, boot.Server.Players.All.Count);
        Assert.NotEqual(taken, boot.P.UserName);
        Assert.Equal(boot.P.UserName, UserDataManager.Instance.Profile.m_UserName);
    }

    // The 19 loads of UserDataManager.LoadUserDataFromAPIAfterLogin.
    static readonly string[] AfterLogin = { "user/deco/list", "board/gamedata", "user/field/list", "item/list", "crystal/list", "areaopen/list",
        "boarditem/effect", "board/npclist", "mission/list", "corde/having/list", "corde/get", "multigoal/nowinformation", "gshop/birthday/check",
        "loginbonus/check", "cmbonus/check", "multigoal/todayschedule", "event/detail", "gshop/recommend/list", "banner/get" };

    static bool SignIn(string path) => path is "location" or "maintenance/check" or "user/name/check" or "user/entry" or "user/login";

    /// <summary>The paths the server answered since the from'th.</summary>
    List<string> Called(int from) { lock (boot.Paths) return boot.Paths.Skip(from).Select(l => l.Split(" -> ")[0]).ToList(); }
}
