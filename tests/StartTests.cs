// The start (example/): a new player goes from the title through sign-in into GameScene up to the first board turn, and
// a second run signs the same player in again from the saved PlayerPrefs, without user/entry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StartTests
{
    [Fact]
    public void NewPlayerReachesFirstTurnAndSignsInAgain()
    {
        string repo = Path.GetDirectoryName(Path.GetDirectoryName(SourceFile()));
        string resources = Path.Combine(repo, "Resources");
        string data = Path.Combine(Path.GetTempPath(), "start-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            UnityEngine.Random.InitState(7);
            var first = Run(resources, data, out var players1);
            Assert.Equal(new[] { "location", "maintenance/check", "user/name/check", "user/entry", "user/login" }, first.Where(SignIn).ToArray());
            Assert.Empty(AfterLogin.Except(first.SkipWhile(p => p != "user/login")));
            var player = Assert.Single(players1);

            var second = Run(resources, data, out var players2);
            Assert.DoesNotContain("user/entry", second);
            Assert.Equal(new[] { "location", "maintenance/check", "user/login" }, second.Where(SignIn).ToArray());
            Assert.Empty(AfterLogin.Except(second.SkipWhile(p => p != "user/login")));
            Assert.Equal(player, Assert.Single(players2));

            // A second new player (a device of its own), offered the same name: the server refuses the taken name, the
            // dialog clears it (NameSettingWindow), the player asks for another and registers with it.
            UnityEngine.Random.InitState(7);
            var third = Run(resources, data, out var players3, Path.Combine(data, "device2"));
            Assert.Equal(new[] { "location", "maintenance/check", "user/name/check", "user/name/check" }, third.Where(SignIn).Take(4).ToArray());
            Assert.Equal("user/entry", third.Where(SignIn).SkipWhile(p => p != "user/name/check").First(p => p != "user/name/check"));
            Assert.Equal(2, players3.Length);
            Assert.NotEqual(names[0], names[1]);
            Assert.Equal(UserDataManager.Instance.Profile.m_UserName, names[1]);
        }
        finally
        {
            Engine.Reset();
            if (Directory.Exists(data)) Directory.Delete(data, true);
        }
    }

    // The 19 loads of UserDataManager.LoadUserDataFromAPIAfterLogin.
    static readonly string[] AfterLogin = { "user/deco/list", "board/gamedata", "user/field/list", "item/list", "crystal/list", "areaopen/list",
        "boarditem/effect", "board/npclist", "mission/list", "corde/having/list", "corde/get", "multigoal/nowinformation", "gshop/birthday/check",
        "loginbonus/check", "cmbonus/check", "multigoal/todayschedule", "event/detail", "gshop/recommend/list", "banner/get" };

    static string[] names;

    static string SourceFile([System.Runtime.CompilerServices.CallerFilePath] string path = "") => path;

    static bool SignIn(string path) => path is "location" or "maintenance/check" or "user/name/check" or "user/entry" or "user/login";

    // One start on a fresh engine and a fresh server keeping its records in data: the paths the server answered, in order.
    static List<string> Run(string resources, string data, out string[] players, string device = null)
    {
        Engine.Reset();
        var paths = new List<string>();
        using var server = GameServer.Server.Start(0, resources, data);
        server.Log = line => { lock (paths) paths.Add(line.Split(" -> ")[0]); };
        Assert.True(Host.Run(server.HostName, resources, device ?? data, 20000), "the start did not reach the first board turn");
        server.Stop();
        players = server.Players.All.Select(p => p.UserId + "/" + p.Uiid).ToArray();
        names = server.Players.All.Select(p => p.UserName).ToArray();
        lock (paths) return paths.ToList();
    }
}
