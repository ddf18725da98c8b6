// The opening movie, login bonuses, options, account hand-over and the tutorial, each from the
// running game (after the start reached the first board turn) through the game's own handlers and the dialogs' own
// buttons, against the server stand-in.
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using static Play;

[Collection("Engine")]
public class SessionJobsTests : IClassFixture<Boot>
{
    readonly Boot boot;
    public SessionJobsTests(Boot boot) => this.boot = boot;

    static UserProfileData Profile => UserDataManager.Instance.Profile;

    // At the title (after the game went back to it): the player taps start and the game signs in up to the first board turn.
    static void SignInAgain()
    {
        MenuTitle title = null;
        Assert.True(Engine.RunUntil(() => (title = Find<MenuTitle>()) != null && (bool)Get(title, "IsUpdate"), 3000), "the title did not come up");
        title.OnPushStart();
        Assert.True(Engine.RunUntil(() => Host.AtFirstTurn, 20000), "the sign-in did not reach the first board turn");
    }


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
        // Player A on its own device (a new player), then a second device.
        boot.Start(Path.Combine(boot.Data, "deviceA"));
        var a = boot.P;
        var (_, top) = OpenTransport();
        Tap(top.OnOutputButton);
        Tap(WaitFor<TransportOutputCheckWindow>().OnOutputButton);
        var result = WaitFor<TransportOutputResultWindow>();
        string id = TextOf(result, "m_UserIdText"), code = TextOf(result, "m_SerialCodeText");
        Assert.Equal(a.DisplayId, id);
        Assert.False(string.IsNullOrEmpty(code));

        // The new device: a fresh install signs up as a new player, then enters A's id and code.
        boot.Start(Path.Combine(boot.Data, "deviceB"));
        var b = boot.P;
        Assert.NotEqual(a.UserId, b.UserId);
        (_, top) = OpenTransport();
        void Enter(string serial)
        {
            Tap(top.OnInputButton);
            var input = WaitFor<TransportInputWindow>();
            ((UnityEngine.UI.InputField)Get(input, "m_IndexInputField")).text = id;
            ((UnityEngine.UI.InputField)Get(input, "m_CodeInputField")).text = serial;
            Tap(input.OnInputButton);
        }
        // A wrong code finds no one: nothing to confirm.
        Enter(code + "X");
        Run(90);
        Assert.Null(Shown<TransportInputCheckWindow>());
        Enter(code);
        var check = WaitFor<TransportInputCheckWindow>();
        Assert.Contains(a.UserName, TextOf(check, "m_PlayerInfoText"));
        Tap(check.OnDecideButton);
        Tap(WaitFor<TransportInputResultWindow>().OnTitleButton);
        Assert.Equal(id, Profile.m_UserDisplayID);

        // Back at the title, this device signs in as A.
        SignInAgain();
        Assert.Equal(a, boot.P);
        Assert.Equal(a.UserId, Profile.m_UserID);
        Assert.Null(b.Uiid);
    }

    // The start-of-session notices of a player past the tutorial on a new day: the daily sheet, the event sheet of
    // Resources/login_bonus.json (day 1 of 3: a gacha ticket), its pickup banner (with its picture from the server),
    // last week's delivery ranking result (the player delivered twice, no one more) and the relay's team notice (she
    // plays world 2); each once. Then the footer's rotating banners, loaded with the session.
    [Fact]
    public void DailyLoginBonusIsShownAndGrantedOnceADay()
    {
        // A player past the tutorial starts the game again on a day the bonus is not yet taken.
        var p = boot.P;
        p.TutorialEnd = 1;
        p.LoginBonusDate = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        p.CheckPointSolo = 2;
        (p.World, p.Worlds) = (2, new() { 1, 2 });   // she plays world 2, whose event is the relay
        int presents = p.Presents.Count, day = p.LoginBonusDays % 7 + 1;
        boot.Start(boot.Device);   // the board's turn goes on to the dice while the bonus flow runs
        var sheet = WaitFor<LoginBonusWindow>();
        Assert.Equal(day, ((LoginBonusWindow.OpenParameter)Get(sheet, "m_CustomParam")).LoginDayNum);
        var receiver = (InputReceiver)Get(sheet, "m_InputReceiver");
        Assert.True(Engine.RunUntil(() => Get(receiver, "m_EndTouchAction") != null, 300), "the sheet did not wait for a tap");
        receiver.OnPointerUp(null);

        var eventSheet = WaitFor<EventLoginBonusWindow>();
        var param = (EventLoginBonusWindow.OpenParameter)Get(eventSheet, "m_CustomParam");
        Assert.Equal((2, 1, 3), (param.BonusInfo.login_bonus_id, param.LoginDayNum, param.Contents.Length));
        receiver = (InputReceiver)Get(eventSheet, "m_InputReceiver");
        Assert.True(Engine.RunUntil(() => Get(receiver, "m_EndTouchAction") != null, 300), "the event sheet did not wait for a tap");
        receiver.OnPointerUp(null);

        var pickup = WaitFor<LoginBonusPickupWindow>();
        var picture = (UIRawImageDownload)Get(pickup, "m_PickupRawImage");
        Assert.True(Engine.RunUntil(() => picture.IsDone, 600), "the pickup picture did not load");
        Assert.Equal(boot.Server.Address + "/banner/pickup_1.png", (string)Get(picture, "m_TextureURL"));
        pickup.OnTapClose();

        var week = WaitFor<WeekRankingNotifyResultWindow>();
        Assert.Equal((1, 0), ((int)Get(week, "m_DeliveryRankingNo"), (int)Get(week, "m_DestinationRankingNo")));
        week.OnNextButton();

        // World 2's event, the relay (master_ekiden 1): its story, the player's team (odd user ids run for the Postman), then the
        // relay's window; the server records the notice as shown.
        var talk = (InputReceiver)Get(TalkCharacterManager.Instance, "m_InputRecever");
        Assert.True(Engine.RunUntil(() => talk.gameObject.activeInHierarchy && Get(talk, "m_EndTouchAction") != null, 600), "the relay's story did not show");
        talk.OnPointerUp(null);
        var team = WaitFor<EkidenNotifyYourTeamWindow>();
        Assert.Equal(int.Parse(p.UserId) % 2 == 1 ? 300002 : 300003, (int)Get(team, "m_YourTeamCharacterId"));
        team.OnNextButton();
        Close<LimitedEventEkidenWindow>(w => w.OnCloseButton());
        Assert.True(Engine.RunUntil(() => Host.AtFirstTurn && !MenuDialogManager.Instance.IsOpen, 3000), "the turn did not go on after the notices");
        Assert.Contains(1, p.EkidenStorySeen);
        Assert.False(Profile.m_IsLoginBonus);
        Assert.Equal(day, p.LoginBonusDays);
        Assert.Equal(1, p.EventBonusDays[2]);
        Assert.Contains(2, p.PickupsSeen);
        Assert.Equal(System.Globalization.ISOWeek.GetWeekOfYear(DateTime.Now), p.WeekResultShown);
        var gifts = p.Presents.Skip(presents).Select(x => (x.category, x.count)).ToArray();
        Assert.Equal(new[] { (1, 100 * day), (12, 1) }, gifts);

        // The footer's rotating banners (banner/get, place 11): both pictures come from the server; a tap on the one shown
        // follows its link (5: the gacha, 6: the outfit shop).
        var rotation = Find<RotationBannerParts>();
        Until(() => ((System.Collections.Generic.List<Texture>)Get(rotation, "m_TextureCache")).Count == 2, "the rotating banners did not load");
        var banners = Profile.GetRotationBannerList();
        Assert.Equal(new[] { "/banner/rotation_gacha.png", "/banner/rotation_corde.png" }, banners.Select(b => b.image_path));
        Until(() => !(bool)Get(rotation, "m_IsAnimation"));
        int link = banners[(int)Get(rotation, "m_TargetIndex")].link_id;
        Tap(rotation.OnClickBanner);
        if (link == 5) Close<GachaFullWindow>(w => w.OnCloseButton());
        else Close<CordeShopFullWindow>(w => w.OnAndroidBackButton());
        Run(30);

        // The same day again: no sheet, no banner, no result, nothing more.
        boot.Start(boot.Device);
        Run(300);
        Assert.Null(Shown<LoginBonusWindow>());
        Assert.Null(Shown<EventLoginBonusWindow>());
        Assert.Null(Shown<LoginBonusPickupWindow>());
        Assert.Null(Shown<WeekRankingNotifyResultWindow>());
        Assert.Null(Shown<EkidenNotifyYourTeamWindow>());
        Assert.Equal(presents + 2, p.Presents.Count);
    }

    [Fact]
    public void TutorialTalksThenWaitsForTheDiceAndEndsOnTheServer()
    {
        // A new player on a new device: the tutorial starts with the first turn.
        boot.Start(Path.Combine(boot.Data, "tutorial"));
        var p = boot.P;
        Assert.Equal(0, p.TutorialEnd);
        var talk = TalkCharacterManager.Instance;
        var receiver = (InputReceiver)Get(talk, "m_InputRecever");
        Assert.True(Engine.RunUntil(() => talk.IsPlaying && Get(receiver, "m_EndTouchAction") != null, 600), "the tutorial's first message did not show");
        receiver.OnPointerUp(null);

        // The next step points at the dice; rolling them ends the tutorial.
        Assert.True(Engine.RunUntil(() => TutorialManager.CheckTapTutorial(TutorialDefs.TapTiming.ShotDice), 300), "the tutorial did not wait for the dice");
        Assert.Equal(1, Profile.m_TutorialID);
        Tap(Find<BoardPhaseParts>().OnRollButtonClick);
        Assert.True(Engine.RunUntil(() => p.TutorialEnd == 1, 600), "tutorial/end did not reach the server");
        Assert.Equal(TutorialDefs.TutorialEndNo, Profile.m_TutorialID);
        Assert.True(Engine.RunUntil(() => !TutorialManager.Instance.IsNowPlayTutorial(), 60), "the tutorial did not finish");
        Assert.False(talk.HaveDummyDialog);

        // The end is on the profile at once, not only from the next sign-in: the town's buttons take taps in this session.
        Assert.True(Profile.m_TutorialEnd);
        Assert.False(TutorialManager.Instance.IsNowEnableTutorial());
    }

    [Fact]
    public void OpeningMovieIsWatchedThenTheGameGoesOn()
    {
        // A new player on a new device: the start up to the title, then the player taps start and signs up.
        string device = Path.Combine(boot.Data, "movie");
        TitleThenStart(device);
        Close<NameSettingWindow>(d => d.OnDicedeButton());
        Close<CordeSettingWindow>(d => d.OnSaveButton());

        // After sign-up the title goes to the opening movie, not the board. One tap only counts; a second, while it plays,
        // skips it, and the game goes on to the board.
        Until(() => MovieMenu.Instance != null && MovieMenu.Instance.GetMovieControl().GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, "the movie did not play");
        Assert.Equal("MovieScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.False(UserDataManager.Instance.IsMovieDisplayed);
        MovieMenu.Instance.OnMovieTap();
        Run(30);
        Assert.False(MovieMenu.Instance.IsMovieEnd());
        MovieMenu.Instance.OnMovieTap();
        Assert.True(MovieMenu.Instance.IsMovieEnd());
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, MovieMenu.Instance.GetMovieControl().GetCurrentState());
        Until(() => Host.AtFirstTurn, "the game did not go on after the movie", 20000);
        Assert.True(UserDataManager.Instance.IsMovieDisplayed);
        Assert.Equal(1, PlayerPrefs.GetInt("movieDisplay", 0));
        Assert.NotNull(boot.P);

        // The same device again: the title goes straight to the board.
        TitleThenStart(device);
        bool movie = false;
        Until(() => { movie |= UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MovieScene"; return Host.AtFirstTurn; }, "the sign-in did not reach the first board turn", 20000);
        Assert.False(movie);

        // A new player on a third device whose server goes down while she picks her outfit: user/entry fails (after its
        // retries, a notice) and the title's start takes a tap again; with the server back, the next tap signs her up.
        var spare = GameServer.Server.Start(0, boot.Resources);
        TitleThenStart(Path.Combine(boot.Data, "offline"), spare.HostName);
        Close<NameSettingWindow>(d => d.OnDicedeButton());
        WaitFor<CordeSettingWindow>();
        spare.Stop();
        Close<CordeSettingWindow>(d => d.OnSaveButton());
        Ok();
        var start = (UnityEngine.UI.Button)Get(Find<MenuTitle>(), "m_PushStartButton");
        Until(() => start.interactable, "the start button stayed off after the failed sign-up", 60);
        spare = GameServer.Server.Start(spare.Port, boot.Resources);
        Find<MenuTitle>().OnPushStart();
        Close<NameSettingWindow>(d => d.OnDicedeButton());
        Close<CordeSettingWindow>(d => d.OnSaveButton());
        Until(() => MovieMenu.Instance != null, "the second tap did not sign up");
        Assert.Single(spare.Players.All);
        spare.Stop();
        boot.Start(device);   // the class's device from here on
    }

    // The start on a device, up to the title (the host's part), and the player's tap on start.
    void TitleThenStart(string device, string server = null)
    {
        Engine.Reset();
        Host.Run(server ?? boot.Server.HostName, boot.Resources, device, 1);
        MenuTitle title = null;
        Until(() => (title = Find<MenuTitle>()) != null && (bool)Get(title, "IsUpdate"), "the title did not come up");
        title.OnPushStart();
    }

    [Fact]
    public void OptionsTurnSoundOffAndOnAndAreSaved()
    {
        Tap(Find<MenuGlobal>().OnOtherButton);
        var other = WaitFor<OtherTopWindow>();
        Tap(other.OnOptionButton);
        var option = WaitFor<OptionWindow>();
        bool diceFull = Profile.GetUserDataPushDiceFullSetting();
        Tap(option.OnClickBgmButton);
        Tap(option.OnClickSeButton);
        Tap(option.OnClickDiceFullButton);
        Assert.False(Profile.GetUserDataBgmSetting());
        Assert.False(Profile.GetUserDataSeSetting());
        Assert.Equal(0f, SoundControl.SoundManager.Instance.BgmVolume);
        Assert.Equal(0f, SoundControl.SoundManager.Instance.SeVolume);
        Tap(other.OnBackButton);
        Run(30);
        var saved = PlayerPrefsUtils.GetObject<UserProfileData>("profileData");
        Assert.False(saved.GetUserDataBgmSetting());
        Assert.False(saved.GetUserDataSeSetting());
        Assert.Equal(!diceFull, saved.GetUserDataPushDiceFullSetting());

        Tap(other.OnOptionButton);
        option = WaitFor<OptionWindow>();
        Tap(option.OnClickBgmButton);
        Tap(option.OnClickSeButton);
        Assert.True(SoundControl.SoundManager.Instance.BgmVolume > 0f);
        Assert.True(SoundControl.SoundManager.Instance.SeVolume > 0f);

        // Google Play: signed out, the achievements button does nothing; the sign-in button signs in (the buttons turn to
        // sign-out and achievements), and again signs out.
        GameObject Button(string name) => (GameObject)Get(option, name);
        Assert.False(AchievementManager.IsActive());
        Assert.True(Button("m_LoginButton").activeSelf);
        Tap(option.OnClickShowAchievementButton);
        Tap(option.OnClickGooglePlayButton);
        Until(() => AchievementManager.IsActive(), "Google Play did not sign in", 300);
        Run(5);
        Assert.True(Button("m_LogoffButton").activeSelf && Button("m_AchievementButton").activeSelf && !Button("m_LoginButton").activeSelf);
        Tap(option.OnClickShowAchievementButton);
        Tap(option.OnClickGooglePlayButton);
        Assert.False(AchievementManager.IsActive());
        Assert.True(Button("m_LoginButton").activeSelf && !Button("m_AchievementButton").activeSelf);
        Tap(other.OnBackButton);
        Tap(other.OnCloseButton);
        Run(30);
        Assert.True(PlayerPrefsUtils.GetObject<UserProfileData>("profileData").GetUserDataBgmSetting());
    }
}
