// J02, J03, J30, J31, J33: the opening movie, login bonuses, options, account hand-over and the tutorial, each from the
// running game (after the start reached the first board turn) through the game's own handlers and the dialogs' own
// buttons, against the server stand-in.
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public sealed class SessionBoot : IDisposable
{
    public readonly GameServer.Server Server;
    public readonly string Resources = Path.Combine(Example.Program.FindRepo(), "Resources");
    public readonly string Data = Path.Combine(Path.GetTempPath(), "sessionjobs-" + Guid.NewGuid().ToString("N"));

    public SessionBoot()
    {
        var log = new StreamWriter("/tmp/G1-log.txt") { AutoFlush = true }; Console.SetOut(log); // DEBUG
        Server = GameServer.Server.Start(0, Resources, Data);
        Server.Log = l => Console.WriteLine("[GameServer] " + l); // DEBUG
        Start(Data);
    }

    /// <summary>The game started afresh on a device keeping its PlayerPrefs in dataDir, up to the first board turn.</summary>
    public void Start(string dataDir)
    {
        Engine.Reset();
        Assert.True(Host.Run(Server.HostName, Resources, dataDir, 20000), "the start did not reach the first board turn");
    }

    public GameServer.Player Player => Server.Players.ByUiid(UserDataManager.Instance.UIID);

    public void Dispose()
    {
        Engine.Reset();
        Server.Stop();
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
    }
}

[Collection("Engine")]
public class SessionJobsTests : IClassFixture<SessionBoot>
{
    readonly SessionBoot boot;
    public SessionJobsTests(SessionBoot boot) => this.boot = boot;

    static UserProfileData Profile => UserDataManager.Instance.Profile;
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
    // A tap, once the board's touch lock (half a second after the last tap) is off.
    static void Tap(Action onClick)
    {
        Engine.RunUntil(() => GameSceneController.Instance == null || !GameSceneController.Instance.isTouch, 100);
        onClick();
        Run(1);
    }

    static object Get(object o, string field) => o.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(o);
    static string TextOf(object o, string field) => ((UnityEngine.UI.Text)Get(o, field)).text;

    // The Other menu's hand-over page, from the board's global menu.
    static (OtherTopWindow, TransportTopWindow) OpenTransport()
    {
        Tap(Find<MenuGlobal>().OnOtherButton);
        var other = WaitFor<OtherTopWindow>();
        Tap(other.OnTransportButton);
        return (other, WaitFor<TransportTopWindow>());
    }

    [Fact]
    public void HandOverCodeMovesTheAccountToANewDevice()
    {
        var a = boot.Player;
        var (_, top) = OpenTransport();
        Tap(top.OnOutputButton);
        Tap(WaitFor<TransportOutputCheckWindow>().OnOutputButton);
        var result = WaitFor<TransportOutputResultWindow>();
        string id = TextOf(result, "m_UserIdText"), code = TextOf(result, "m_SerialCodeText");
        Assert.Equal(a.DisplayId, id);
        Assert.False(string.IsNullOrEmpty(code));

        // A new device: a fresh install signs up as a new player, then enters A's id and code.
        boot.Start(Path.Combine(boot.Data, "device2"));
        var b = boot.Player;
        Assert.NotEqual(a.UserId, b.UserId);
        (_, top) = OpenTransport();
        Tap(top.OnInputButton);
        var input = WaitFor<TransportInputWindow>();
        ((UnityEngine.UI.InputField)Get(input, "m_IndexInputField")).text = id;
        ((UnityEngine.UI.InputField)Get(input, "m_CodeInputField")).text = code;
        Tap(input.OnInputButton);
        var check = WaitFor<TransportInputCheckWindow>();
        Assert.Contains(a.UserName, TextOf(check, "m_PlayerInfoText"));
        Tap(check.OnDecideButton);
        Tap(WaitFor<TransportInputResultWindow>().OnTitleButton);
        Assert.Equal(id, Profile.m_UserDisplayID);

        // Back at the title, this device signs in as A.
        Assert.True(Host.Run(boot.Server.HostName, boot.Resources, Path.Combine(boot.Data, "device2"), 20000), "the sign-in after the hand-over did not reach the first board turn");
        Assert.Equal(a, boot.Player);
        Assert.Equal(a.UserId, Profile.m_UserID);
        Assert.Null(b.Uiid);
    }

    [Fact]
    public void OptionsTurnSoundOffAndOnAndAreSaved()
    {
        Tap(Find<MenuGlobal>().OnOtherButton);
        var other = WaitFor<OtherTopWindow>();
        Tap(other.OnOptionButton);
        var option = WaitFor<OptionWindow>();
        Tap(option.OnClickBgmButton);
        Tap(option.OnClickSeButton);
        Assert.False(Profile.GetUserDataBgmSetting());
        Assert.False(Profile.GetUserDataSeSetting());
        Assert.Equal(0f, SoundControl.SoundManager.Instance.BgmVolume);
        Assert.Equal(0f, SoundControl.SoundManager.Instance.SeVolume);
        Tap(other.OnBackButton);
        Run(30);
        var saved = PlayerPrefsUtils.GetObject<UserProfileData>("profileData");
        Assert.False(saved.GetUserDataBgmSetting());
        Assert.False(saved.GetUserDataSeSetting());

        Tap(other.OnOptionButton);
        option = WaitFor<OptionWindow>();
        Tap(option.OnClickBgmButton);
        Tap(option.OnClickSeButton);
        Assert.True(SoundControl.SoundManager.Instance.BgmVolume > 0f);
        Assert.True(SoundControl.SoundManager.Instance.SeVolume > 0f);
        Tap(other.OnBackButton);
        Tap(other.OnCloseButton);
        Run(30);
        Assert.True(PlayerPrefsUtils.GetObject<UserProfileData>("profileData").GetUserDataBgmSetting());
    }
}
