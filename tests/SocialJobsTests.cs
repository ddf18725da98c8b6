// Friends, visits, profile, missions, limited events, present box, the Other menu and the debug menu, each
// from the running game (after the start reached the first board turn) through the menu's own handlers and the dialogs'
// own buttons, against the server stand-in. A second player is made through the server's own user/entry handler.
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

/// <summary>The returning player has world 2 open (its event is the relay).</summary>
public sealed class SocialBoot : ReturningBoot
{
    protected override void Prepare(GameServer.Player p) => p.Worlds.Add(2);
}

[Collection("Engine")]
public class SocialJobsTests : IClassFixture<SocialBoot>
{
    readonly SocialBoot boot;
    /// <summary>The game's own player.</summary>
    GameServer.Player Me => boot.P;
    public SocialJobsTests(SocialBoot boot)
    {
        this.boot = boot;
        // Whatever an earlier job left open is closed first, as a player would.
        if (MenuDialogManager.Instance.IsOpen) MenuDialogManager.Instance.CloseAllDialog(null);
        Engine.RunUntil(() => !MenuDialogManager.Instance.IsOpen, 600);
        Run(30);
    }

    // ---- helpers ----

    static UserProfileData Profile => UserDataManager.Instance.Profile;

    /// <summary>Another player, made through the server's own user/entry handler.</summary>
    GameServer.Player NewPlayer(string name)
    {
        string uiid = Guid.NewGuid().ToString("N");
        As(uiid, "user/entry", $"\"user_name\":\"{name}\"");
        return boot.Server.Players.ByUiid(uiid);
    }
    /// <summary>A request to the server as that player (its own client).</summary>
    void As(string uiid, string path, string fields)
    {
        boot.Server.Handle("/api/" + path, "{\"uiid\":\"" + uiid + "\"," + fields + "}");
    }
    void As(GameServer.Player p, string path, GameServer.Player friend) => As(p.Uiid, path, $"\"friend_user_id\":\"{friend.UserId}\"");

    /// <summary>The friend list's row of that player, once the tab's list has come from the server.</summary>
    static FriendItem Row(GameServer.Player p) => Wait(() => UnityEngine.Object.FindObjectsOfType(typeof(FriendItem)).Cast<FriendItem>()
        .SingleOrDefault(r => ((FriendItemData)Get(r, "m_ItemData")).FriendInfo.user_id == p.UserId), "no row for " + p.UserName);

    // ---- Friends ----

    [Fact]
    public void Friends()
    {
        var bob = NewPlayer("Bob");
        As(bob, "friend/request", Me);

        // Bob's request shows on the approval tab: accept it.
        Tap(Find<MenuGlobal>().OnFriendButton);
        var window = WaitFor<FriendWindowFullDialog>();
        window.OnTabButton((int)FriendWindowFullDialog.TabType.Approve);
        Run(10);
        Row(bob).OnApproveButton();
        Until(() => Me.Friends.Contains(bob.UserId) && bob.Friends.Contains(Me.UserId), "the request was not accepted");

        // Ask Bob for dice on the friend tab; Bob grants the wish.
        window.OnTabButton((int)FriendWindowFullDialog.TabType.Friend);
        Run(10);
        Row(bob).GetComponentInChildren<FriendWishButton>().OnClickButton();
        Yes();
        Until(() => Me.Wish.GetValueOrDefault(bob.UserId) == GameServer.Api.WishSend, "the wish was not sent");
        As(bob, "friend/wish/accept", Me);

        // Reopen the list: the wish is granted. With full moves the game refuses the dice and asks nothing of the server.
        window.OnCloseButton();
        Run(30);
        Tap(Find<MenuGlobal>().OnFriendButton);
        window = WaitFor<FriendWindowFullDialog>();
        Assert.True(Profile.NumMoveIsOverMax());
        Row(bob).GetComponentInChildren<FriendWishButton>().OnClickButton();
        var full = WaitFor<MenuDialogDecide>();
        Assert.Equal(("Your moves are full", "You can take a friend's dice once you have used some moves."),
            (TextOf(full, "m_TitleText"), TextOf(full, "m_DescriptionText")));
        full.OnClickButtonOK();
        Assert.Equal(GameServer.Api.WishGift, Me.Wish[bob.UserId]);

        // Turns played until the moves are below the maximum, Bob's dice are taken: one move more.
        window.OnCloseButton();
        Run(30);
        for (int turn = 0; Profile.NumMoveIsOverMax(); turn++)
        {
            Assert.True(turn <= 2 * Profile.m_MaxMove, "the moves stay at the maximum: " + Profile.NumMove);
            Turn(Plain);
        }
        Tap(Find<MenuGlobal>().OnFriendButton);
        window = WaitFor<FriendWindowFullDialog>();
        int moves = Me.Moves;
        Row(bob).GetComponentInChildren<FriendWishButton>().OnClickButton();
        Until(() => Me.Moves == moves + 1 && Profile.NumMove == Me.Moves, "the dice were not received");
        Assert.Equal(GameServer.Api.WishEnd, Me.Wish[bob.UserId]);

        // Bob's profile from his row: remove him (confirmed).
        Row(bob).OnItemButton();
        var profile = WaitFor<ProfileWindow>();
        profile.GetComponentInChildren<ProfileStatusDisplay>().OnClickButton();
        Yes();
        Until(() => !Me.Friends.Contains(bob.UserId) && !bob.Friends.Contains(Me.UserId), "Bob was not removed");
        profile.OnCloseButton();

        // Search Bob by his ID and send him a request from his profile; then cancel it on the request tab.
        window.OnTabButton((int)FriendWindowFullDialog.TabType.Search);
        Run(10);
        var search = window.GetComponentInChildren<FriendSearchTabParts>();
        // First an ID no one has: the search error notice, and the search is free again.
        search.GetComponentInChildren<UnityEngine.UI.Text>().text = "999999999";
        search.OnSendButton();
        Ok();
        Assert.False((bool)Get(search, "m_IsPlaying"));
        search.GetComponentInChildren<UnityEngine.UI.Text>().text = bob.DisplayId;
        search.OnSendButton();
        profile = WaitFor<ProfileWindow>();
        profile.GetComponentInChildren<ProfileStatusDisplay>().OnClickButton();
        Until(() => bob.RequestsIn.Contains(Me.UserId), "the request was not sent");
        WaitFor<MenuDialogDecide>().OnClickButtonOK();
        profile.OnCloseButton();
        window.OnTabButton((int)FriendWindowFullDialog.TabType.Request);
        Run(10);
        Row(bob).OnCancelButton();
        Yes();
        Until(() => !bob.RequestsIn.Contains(Me.UserId) && !Me.RequestsOut.Contains(bob.UserId), "the request was not cancelled");

        // Bob asks again: refuse him on the approval tab.
        As(bob, "friend/request", Me);
        window.OnTabButton((int)FriendWindowFullDialog.TabType.Friend);
        window.OnCloseButton();
        Run(30);
        Tap(Find<MenuGlobal>().OnFriendButton);
        window = WaitFor<FriendWindowFullDialog>();
        window.OnTabButton((int)FriendWindowFullDialog.TabType.Approve);
        Run(10);
        Row(bob).OnDenyButton();
        Yes();
        Until(() => !Me.RequestsIn.Contains(bob.UserId) && bob.RequestsOut.Count == 0 && !Me.Friends.Contains(bob.UserId), "the request was not refused");
        window.OnCloseButton();
        Run(30);
    }

    // ---- Profile ----

    [Fact]
    public void ProfileNameCommentAndTitle()
    {
        Me.HappyPoint += 7;     // the town's happy points (the record keeps their total)
        Tap(Find<StatusBar>().OnRenameButton);
        var profile = WaitFor<ProfileWindow>();

        // Rename: the field opens for typing; the name, cut to 12 characters, is checked, then changed.
        profile.OnRenameButton();
        var name = (UnityEngine.UI.InputField)Get(profile, "m_NameField");
        name.text = "RenamedPlayer123";
        profile.OnNameEditEnd();
        Until(() => Me.UserName == "RenamedPlaye" && Profile.m_UserName == "RenamedPlaye", "the name was not changed");

        // The one-line comment.
        profile.OnMutterChangeButton();
        ((UnityEngine.UI.InputField)Get(profile, "m_MessageField")).text = "Hello there";
        profile.OnMessageEditEnd();
        Until(() => Me.Mutter == "Hello there" && Profile.m_UserMessage == "Hello there", "the comment was not changed");

        // Happy points: the window shows a row per region, the total first (the record's, which the profile gave the
        // client), then each area's, adding up to the total.
        profile.OnHappyPointButton();
        var happy = WaitFor<HappyPointWindow>();
        var points = happy.GetComponentsInChildren<HappyPointDataDisplay>().OrderBy(r => r.Region)
            .Select(r => int.Parse(TextOf(r, "m_HappyPointText"))).ToArray();
        Assert.Equal((int)AreaDefs.Region.Num, points.Length);
        Assert.Equal((Me.HappyPoint, Me.HappyPoint), (points[0], Profile.m_HappyPoint[0]));
        Assert.Equal(points[0], points.Skip(1).Sum());
        happy.OnCloseButton();
        Run(30);

        // Honors: an earned title (found on its tab) is set as the player's title.
        profile.OnDegreeButton();
        var honors = WaitFor<HonorWindow>();
        HonorItem earned = null;
        foreach (var tab in new Action[] { honors.OnTabCity, honors.OnTabMap, honors.OnTabCollector, honors.OnTabMission, honors.OnTabContact, honors.OnTabOther })
        {
            tab();
            Run(5);
            earned = UnityEngine.Object.FindObjectsOfType(typeof(HonorItem)).Cast<HonorItem>().FirstOrDefault(i => ((HonorItemData)Get(i, "m_HonorData")).MasterData.Status == 2);
            if (earned != null) break;
        }
        int title = ((HonorItemData)Get(earned, "m_HonorData")).MasterData.NameId;
        earned.OnClickButton();
        WaitFor<HonorDescriptionWindow>().OnDecideButton();
        Until(() => Profile.m_Fame == title.ToString(), "the title was not set");
        honors.OnCloseButton();
        Until(() => ((UnityEngine.UI.Text)Get(profile, "m_DegreeText")).text == title.ToString(), "the profile does not show the title");
        profile.OnCloseButton();
        Run(30);
    }

    // ---- Missions ----

    [Fact]
    public void MissionRewardLevelsUp()
    {
        // The master's main missions (look at your own profile: 100 exp and 100 coins; reach level 1: 900 exp and a gacha
        // ticket), its daily one (three moves) and, with the event open, its event one (five gems) were given at sign-in.
        var mission = Assert.Single(Me.Missions, m => m.mission_id == 7000503);
        int level = Profile.m_UserLevel, coins = Me.Coins, tickets = Me.GachaTickets;

        Tap(Find<StatusBar>().OnRenameButton);
        WaitFor<ProfileWindow>().OnCloseButton();
        Run(30);

        // Signed in to Google Play from the options, the rank reached unlocks its achievement (master_googlereward).
        Tap(Find<MenuGlobal>().OnOtherButton);
        var other = WaitFor<OtherTopWindow>();
        Tap(other.OnOptionButton);
        Tap(WaitFor<OptionWindow>().OnClickGooglePlayButton);
        Until(() => AchievementManager.IsActive(), "Google Play did not sign in", 300);
        Tap(other.OnBackButton);
        Run(30);
        Tap(other.OnCloseButton);
        Until(() => Shown<OtherTopWindow>() == null, "the Other menu did not close");

        // The mission list checks the missions (the one is achieved), then its row's report claims the reward.
        Tap(Find<MenuGlobal>().OnMissionListButton);
        var window = WaitFor<MissionScrollWindow>();
        Until(() => mission.achieved == 1, "the mission was not achieved on the server");
        Assert.Equal(new[] { 7000503, 7000504 }, Rows().Select(r => r.m_MissionInfo.Id).OrderBy(x => x));
        Report(7000503);
        Assert.Equal(level + 1, Me.Level);
        Assert.Equal(coins + 100, Me.Coins);
        var report = WaitFor<MissionReportWindow>();
        Assert.Equal(("Coins", "100"), Reward(report, 0));

        // The report counts the exp up and shows the new level, then closes.
        report.OnNextButton();
        WaitFor<RankUpWindow>(900).OnCloseButton();
        Until(() => { if (Shown<MissionReportWindow>() != null) Tap(report.OnCloseButton); return Shown<MissionReportWindow>() == null; }, "the report did not close");
        Assert.Equal(level + 1, Profile.m_UserLevel);
        Assert.Equal(Me.Coins, Profile.m_Coin);
        Assert.True(UserDataManager.Instance.Mission.MissionGet(7000503).IsRewardReceived);
        Assert.Equal(100f, PlayGames.PlayGamesService.Achievements["achievement_rank_2"]);
        Assert.False(PlayGames.PlayGamesService.Achievements.ContainsKey("achievement_rank_5"));

        // The second: 900 exp make level 5, and a gacha ticket. (Level 5 would invite a review of the app only once every
        // area of the world is open.)
        int gems = Me.Gems;
        Report(7000504);
        Assert.Equal((5, tickets + 1), (Me.Level, Me.GachaTickets));
        report = WaitFor<MissionReportWindow>();
        Assert.Equal(("Gacha tickets", "1"), Reward(report, 0));
        report.OnNextButton();
        WaitFor<RankUpWindow>(900).OnCloseButton();
        Until(() => { if (Shown<MissionReportWindow>() != null) Tap(report.OnCloseButton); return Shown<MissionReportWindow>() == null; }, "the report did not close");
        Assert.Equal((5, tickets + 1), (Profile.m_UserLevel, Profile.m_Ticket));
        Assert.Equal(100f, PlayGames.PlayGamesService.Achievements["achievement_rank_5"]);

        // The daily and event tabs: one row each, claimed: three moves, five gems.
        int moves = Me.Moves;
        Until(() => { if (!(bool)Get(window, "m_IsChange")) Tap(() => window.OnClickTab((int)MissionDefs.Category.Daily));
            return (MissionDefs.Category)Get(window, "m_SelectCategory") == MissionDefs.Category.Daily && !(bool)Get(window, "m_IsChange"); }, "the daily tab did not open");
        Run(10);
        Report(7100001);
        Until(() => { foreach (var r in new[] { Shown<MissionReportWindow>() }) if (r != null) { r.OnNextButton(); Tap(r.OnCloseButton); } return Shown<MissionReportWindow>() == null; }, "the daily report did not close");
        Assert.Equal(moves + 3, Me.Moves);
        Until(() => { if (!(bool)Get(window, "m_IsChange")) Tap(() => window.OnClickTab((int)MissionDefs.Category.Event));
            return (MissionDefs.Category)Get(window, "m_SelectCategory") == MissionDefs.Category.Event && !(bool)Get(window, "m_IsChange"); }, "the event tab did not open");
        Run(10);
        Report(7300001);
        Until(() => { foreach (var r in new[] { Shown<MissionReportWindow>() }) if (r != null) { r.OnNextButton(); Tap(r.OnCloseButton); } return Shown<MissionReportWindow>() == null; }, "the event report did not close");
        Assert.Equal((gems + 5, gems + 5), (Me.Gems, Profile.m_Gem));
        Assert.All(new[] { 7100001, 7300001 }, id => Assert.Equal(1, Me.Missions.Single(m => m.mission_id == id).rewarded));
        window.OnClick_Button_Close();
        Run(30);
    }

    /// <summary>The mission rows of the tab shown now (its list's data: the blank layout has room for one cell only).</summary>
    static MissionScrollItemData[] Rows() => UnityEngine.Object.FindObjectsOfType(typeof(MissionScrollControler)).Cast<MissionScrollControler>()
        .Where(c => c.gameObject.activeInHierarchy).SelectMany(c => (System.Collections.Generic.List<MissionScrollItemData>)Get(c, "m_TableData")).ToArray();
    /// <summary>The report's reward row i: its name and count.</summary>
    static (string, string) Reward(MissionReportWindow report, int i)
    {
        var row = ((MissionReportWindow.GetItem[])Get(report, "m_ItemList"))[i];
        return (row.Name.text, row.Count.text);
    }
    /// <summary>Claims mission `id` from its row's report button, until the server has it rewarded.</summary>
    void Report(int id)
    {
        var row = UnityEngine.Object.FindObjectsOfType(typeof(MissionScrollItem)).Cast<MissionScrollItem>().Single(r => ((MissionScrollItemData)Get(r, "m_UseMissionData")).m_MissionInfo.Id == id);
        Tap(row.OnClick_MissionReport);
        Until(() => Me.Missions.Single(m => m.mission_id == id).rewarded == 1, "mission " + id + " was not rewarded");
    }

    // ---- Present box ----

    [Fact]
    public void PresentBoxReceive()
    {
        // Gifts sent to the box (besides any already there): 100 coins, then 30 and 20 gems.
        var coins = GameServer.Api.AddPresent(Me, 1, 0, 100, "coins");
        GameServer.Api.AddPresent(Me, 3, 0, 30, "gems");
        GameServer.Api.AddPresent(Me, 3, 0, 20, "gems");
        int waiting = Me.Presents.Count(x => x.is_open == 0), serverCoins = Me.Coins, serverGems = Me.Gems;

        Tap(Find<MenuGlobal>().OnPresentBoxButton);
        var box = WaitFor<PresentBoxFullWindow>();
        Assert.Equal(waiting, Gifts().Length);

        // One by one: the coins.
        var gift = Gifts().Single(g => ((PresentItemData)Get(g, "m_PresentData")).PresentId == coins.present_id);
        Assert.Equal("Coins x 100", TextOf(gift, "m_TitleText"));
        gift.OnClickButton();
        Until(() => coins.is_open == 1 && Gifts().Length == waiting - 1, "the coins were not received");
        Assert.Equal(serverCoins + 100, Me.Coins);
        Assert.Equal(Me.Coins, Profile.m_Coin);

        // All at once: the rest, credited when the result closes.
        box.OnAllGetButton();
        var result = WaitFor<PresentBoxAllReceiveWindow>();
        Assert.All(Me.Presents, x => Assert.Equal(1, x.is_open));
        Assert.True(Me.Gems >= serverGems + 50);
        result.OnCloseButton();
        Assert.Equal(Me.Gems, Profile.m_Gem);
        Assert.Equal(Me.Coins, Profile.m_Coin);
        Until(() => Gifts().Length == 0, "the list was not emptied");
        box.OnCloseButton();
        Run(30);
    }

    static PresentBoxItemDisplay[] Gifts() => UnityEngine.Object.FindObjectsOfType(typeof(PresentBoxItemDisplay)).Cast<PresentBoxItemDisplay>().ToArray();

    // ---- Limited-time events ----

    [Fact]
    public void LimitedEvent()
    {
        // World 1's event (master_limited_event 1, a ranking) is open now: sign-in took it from event/detail.
        Assert.True(Profile.GetIsNowLimitedEventOpen());
        Assert.Equal(1, Profile.GetNowEventDetailID());

        // Event points are the event's items (800001 for event 1): Dave opens 300 from his present box (his own device);
        // the player earns hers in her town: she puts her event part (50000010, one of the three a new player is given: 100
        // points every six seconds, up to 100) on the square (108, 130) and harvests it once its balloon shows.
        var dave = NewPlayer("Dave");
        As(dave.Uiid, "user/present/open", $"\"present_ids\":[{GameServer.Api.AddPresent(dave, 5, 800001, 300).present_id}]");
        ToDecoPhase();
        MenuManager.Instance.GetFooter<FooterController>().GetComponentsInChildren<DecoPartsItem>().Single(c => c.ItemData.UserDecoData.MasterId == 50000010).OnClickButton();
        var layout = WaitFor<LayoutMenuWindow>();
        TapSquare(108, 130);
        layout.OnPutButton();
        Until(() => Placed(50000010) != null && !FieldMapController.Instance.BuiltWait() && !(bool)Get(layout, "m_IsPlaying"), "the event part was not put");
        layout.OnCloseButton();
        Until(() => !MenuDialogManager.Instance.IsOpen);
        ToBoardPhase();
        TapBalloon(((GameObject)Get(FieldMapController.Instance.GetGridPanelDeco(Placed(50000010).UniqueId), "m_InfoBaroon")).GetComponent<DecoInfo>());
        Until(() => Me.EventPoints.GetValueOrDefault(1) == 100 && UserDataManager.Instance.Items.GetEventPointData(800001)?.Num == 100, "the harvest's points did not arrive");
        Assert.Equal((300, 100), (dave.EventPoints[1], Me.EventPoints[1]));

        // The event window: the player's points and rank (second), its banners' pictures from the server; the first point
        // reward (100 points: 300 coins) went to the present box, once.
        Tap(Find<LimitedEventNotice>().OnLimitedEventNoticeButton);
        var window = WaitFor<LimitedEventWindow>();
        Assert.Equal(100, (int)Get(window, "m_LimitedEventPoint"));
        Assert.Equal(2, Profile.GetNowEventRank());
        foreach (var image in new[] { "m_TopImage", "m_BannerImage" })
        {
            var picture = (UIRawImageDownload)Get(window, image);
            Until(() => picture.IsDone, image + " did not load");
            Assert.StartsWith(boot.Server.Address + "/banner/event_", (string)Get(picture, "m_TextureURL"));
        }
        Assert.Single(Me.Presents, x => x.category == 1 && x.count == 300 && x.is_open == 0);

        window.OnRewardButton();
        var rewards = WaitFor<LimitedEventRewardWindow>();
        var points = ((LimitedEventRewardWindow.OpenParameter)Get(rewards, "m_CustomParam")).PointRewardDataList;
        Assert.Equal(new[] { (100, true), (500, false) }, points.Select(x => (x.NeedPoint, x.Achieved)));
        rewards.OnCloseButton();
        Run(30);

        // The ranking: second of two; its reward (ranks 2-100: 30 gems) is claimed once, into the present box, as the
        // game's notice says; a second claim is refused.
        window.OnRankingButton();
        var ranking = WaitFor<LimitedEventRankingWindow>();
        var mine = (LimitedEventRankingWindow.OpenParameter)Get(ranking, "m_CustomParam");
        Assert.Equal((2, 100), (mine.UserRank, mine.EventPoint));
        int gems = Me.Gems;
        Until(() => !(bool)Get(ranking, "m_IsPlaying"), "the ranking did not load");
        ranking.OnRewardButton();
        var notice = WaitFor<MenuDialogDecide>();
        Assert.Equal("You received the ranking reward.\nIt was sent to your present box.", TextOf(notice, "m_DescriptionText"));
        notice.OnClickButtonOK();
        Run(30);
        var rankReward = Assert.Single(Me.Presents, x => x.category == 3 && x.count == 30 && x.is_open == 0);
        Until(() => Shown<MenuDialogDecide>() == null && !(bool)Get(ranking, "m_IsPlaying"), "the reward notice did not close");
        ranking.OnRewardButton();
        WaitFor<MenuDialogDecide>().OnClickButtonOK();     // the server's refusal, as the game shows it
        Run(30);
        Assert.Single(Me.Presents, x => x.category == 3 && x.count == 30 && x.is_open == 0);
        Assert.Equal((gems, gems), (Me.Gems, Profile.m_Gem));
        Assert.Contains("event/rank/1", Me.Rewarded);
        ranking.OnCloseButton();
        Run(30);

        window.OnDetailButton();
        var detail = WaitFor<LimitedEventDetailWindow>();
        Assert.EndsWith("event/1.html", (string)Get(detail, "m_url"));
        Assert.StartsWith(boot.Server.Address, (string)Get(detail, "m_url"));
        detail.OnCloseButton();
        Run(30);
        window.OnCloseButton();
        Until(() => Shown<LimitedEventWindow>() == null, "the event window did not close");

        // The rank reward, received from the present box: 30 gems, on the server and in the game.
        Tap(Find<MenuGlobal>().OnPresentBoxButton);
        var box = WaitFor<PresentBoxFullWindow>();
        Wait(() => Gifts().SingleOrDefault(g => ((PresentItemData)Get(g, "m_PresentData")).PresentId == rankReward.present_id), "the rank reward is not in the box").OnClickButton();
        Until(() => rankReward.is_open == 1 && Profile.m_Gem == Me.Gems && !(bool)Get(box, "m_IsPlaying"), "the rank reward was not received");
        Assert.Equal((gems + 30, gems + 30), (Me.Gems, Profile.m_Gem));
        Close<PresentBoxFullWindow>(w => w.OnCloseButton());
        Run(30);

        // World 2's event is the relay (master_limited_event 2, master_ekiden 1): the player goes there through the map
        // select, and the event window is the relay's. She runs for one of its two teams; her cheer (once a day) adds to
        // her team's points, on the server and in the window opened again, which then offers no second cheer.
        ToWorld(2);
        LimitedEventEkidenWindow Open()
        {
            Until(() => !(bool)Get(Find<LimitedEventNotice>(), "m_IsPlaying"));
            Tap(Find<LimitedEventNotice>().OnLimitedEventNoticeButton);
            return WaitFor<LimitedEventEkidenWindow>();
        }
        var relay = Open();
        Assert.Equal(2, Profile.GetNowEventDetailID());
        int team = Profile.m_Ekiden.teame_character, teamPoints = Profile.m_EkidenTeamPoint.Single(t => t.character_id == team).ekiden_point;
        Assert.Equal(int.Parse(Me.UserId) % 2 == 1 ? 300002 : 300003, team);
        relay.OnCheerButton();
        WaitFor<MenuDialogTwoButtons>().OnClickYes();
        Until(() => !MenuDialogManager.Instance.IsOpen, "the cheer did not close the windows");
        Until(() => Me.EkidenPoints.GetValueOrDefault(1) == 1, "the cheer did not reach the server");
        // The cheer's point windows: its points over her piece (the event's point, ItemGetDialog), their notice, then the
        // relay's window opens again by itself.
        var got = WaitFor<ItemGetDialog>();
        Assert.Equal((2, 1), ((int)Get(got, "m_ItemId"), (int)Get(got, "m_ItemValue")));
        Assert.Equal("Your team got 1 points.", TextOf(WaitFor<MenuDialogDecide>(), "m_DescriptionText"));
        Ok();
        relay = WaitFor<LimitedEventEkidenWindow>();
        Assert.Equal(1, (int)Get(relay, "m_EkidenPlayerPoint"));
        Assert.Equal(teamPoints + 1, Profile.m_EkidenTeamPoint.Single(t => t.character_id == team).ekiden_point);
        Assert.False(((LimitedEventEkidenInfoDisplay)Get(relay, "m_UserEventInfoDisplay")).m_CheerButton.activeSelf);
        // Its win rewards (event_rewards.json EkidenRewards: a first win pays 500 coins); no relay of the group has ended.
        relay.OnRewardButton();
        var wins = WaitFor<LimitedEventRewardWindow>();
        var won = (LimitedEventRewardWindow.OpenParameter)Get(wins, "m_CustomParam");
        Assert.Equal((0, 1, 500), (won.NowWinCount, won.WinRewardDataList.Single().NeedWinCount, won.WinRewardDataList.Single().ItemNum));
        wins.OnCloseButton();
        Run(30);
        relay.OnCloseButton();
        Until(() => Shown<LimitedEventEkidenWindow>() == null, "the relay window did not close");

        // Its two runners stand on world 2's board from the turn's end on, each on its first route's station; back in
        // world 1 there are none, and the event window is the ranking's again. The turn stops on a destination city: the
        // relay's goal points (master_ekiden GoalPoint 10) show over her piece, and the turn ends.
        var board = UserDataManager.Instance.Board;
        var goal = new List<int>();
        Go(p => p.childButton.gridType == MasterData.GridType.Station && board.IsDistinationCity(p.Data.eventParamId) && !Coop(p));
        Along(() => { if (Shown<ItemGetDialog>() is ItemGetDialog d) goal.Add((int)Get(d, "m_ItemValue")); return GameSugorokuPartController.Instance.state == GameSugorokuPartController.State.WaitDice; }, "the turn did not end");
        Run(30);
        Assert.Contains(10, goal);
        var runners = (List<EkidenCharacterPiece>)Get(EkidenCharacterController.Instance, "m_players");
        Assert.Equal(new[] { 1, 2 }, runners.Select(x => x.GetRouteId()));
        ToWorld(1);
        Assert.Empty((List<EkidenCharacterPiece>)Get(EkidenCharacterController.Instance, "m_players"));
        Tap(Find<LimitedEventNotice>().OnLimitedEventNoticeButton);
        WaitFor<LimitedEventWindow>().OnCloseButton();
        Until(() => Shown<LimitedEventWindow>() == null, "the event window did not close");
        Assert.Equal(1, Profile.GetNowEventDetailID());
    }

    // ---- Visit another player's town ----

    [Fact]
    public void VisitFriendsTown()
    {
        // Carol places her coin part (50000006, a coin every six seconds up to 10) on her square (108, 130), as her own device sends
        // it (deco/build), and becomes the player's friend.
        var carol = NewPlayer("Carol");
        var part = carol.Decos.First(d => d.decoparts_id == 50000006);
        As(carol.Uiid, "deco/build", $"\"id\":{part.id},\"map_id\":108130,\"world_id\":1,\"site\":[108130]");
        Assert.Equal(1, part.world_id);
        // and a second beside it, on (109, 130).
        var neighbour = carol.Decos.First(d => d.decoparts_id == 50000006 && d != part);
        As(carol.Uiid, "deco/build", $"\"id\":{neighbour.id},\"map_id\":109130,\"world_id\":1,\"site\":[109130]");
        As(carol, "friend/request", Me);
        As(Me, "friend/request/accept", carol);
        int likes = carol.GoodCount, points = Me.FriendPoint;

        // Carol's profile from the friend list: go to her town.
        Tap(Find<MenuGlobal>().OnFriendButton);
        WaitFor<FriendWindowFullDialog>();
        Row(carol).OnItemButton();
        WaitFor<ProfileWindow>().OnMoveToMapButton();
        Until(() => SceneManager.GetActiveScene().name == "OtherUserScene" && GameSceneController.Instance != null
            && !GameSceneController.Instance.IsNowMyMap && Find<FooterController>() != null, "Carol's town did not open", 3000);
        Run(60);
        Assert.Equal(carol.UserId, GameSceneController.Instance.GetNowUserData().Profile.m_UserID);

        // Like the town.
        Find<FooterController>().OnGood();
        Until(() => carol.GoodCount == likes + 1, "the like did not reach the server");
        Assert.True(Me.FriendPoint > points);

        // Her part's balloon shows what it grew: the player touches it, and the harvest (friend/harvest) is the player's;
        // her part starts growing again, and her town lists it as harvested by the player. The neighbour's balloon, drawn
        // overlapping it, is not harvested.
        var map = FieldMapController.Instance;
        var info = ((GameObject)Get(map.GetGridPanelDeco(part.id), "m_InfoBaroon")).GetComponent<DecoInfo>();
        var beside = ((GameObject)Get(map.GetGridPanelDeco(neighbour.id), "m_InfoBaroon")).transform;
        Until(() => GameSceneController.Instance.GetNowUserData().GetDecopartsData(part.id).NowResource > 0 && info.transform.localScale.x >= 1f
            && beside.localScale.x >= 1f, "her parts' balloons did not show", 9000);
        int coins = Me.Coins;
        string grown = part.last_harvest_date, neighbourGrown = neighbour.last_harvest_date;
        TapBalloon(info);
        Until(() => Me.Coins > coins, "the harvest did not reach the player");
        Assert.NotEqual(grown, part.last_harvest_date);
        Assert.Contains(part.id, Me.HarvestedFrom[carol.UserId]);
        Assert.Equal(new[] { part.id }, GameSceneController.Instance.GetNowUserData().HarvestedDecoID);
        Assert.Equal(neighbourGrown, neighbour.last_harvest_date);
        Assert.DoesNotContain(neighbour.id, Me.HarvestedFrom[carol.UserId]);

        // Home again.
        Find<FooterController>().OnReturnMyMap();
        Until(() => Host.AtFirstTurn && GameSceneController.Instance.IsNowMyMap, "the player's own town did not come back", 20000);
        Assert.Equal(Me.Coins, Profile.m_Coin);    // the harvested coins, as the player's own town loads them
    }

    // ---- Info and Other menu ----

    [Fact]
    public void OtherMenu()
    {
        // The news page (a web view of the notice address); closing it frees the global menu's buttons again.
        Tap(Find<MenuGlobal>().OnNewsButton);
        var news = WaitFor<NewsWindow>();
        Assert.EndsWith("information/news/view?non_menu_view=1", (string)Get(news, "m_url"));
        Tap(news.OnCloseButton);
        Until(() => !MenuDialogManager.Instance.IsFindDialog(MenuDialogId.News), "the news did not close");

        Tap(Find<MenuGlobal>().OnOtherButton);
        var other = WaitFor<OtherTopWindow>();

        // The gems, paid and free, as the server counts them.
        Tap(other.OnDiamondDetailButton);
        var gems = WaitFor<DiamondDetailWindow>();
        Assert.Contains(Me.PaymentGems.ToString(), ((UnityEngine.UI.Text)Get(gems, "m_GemText")).text);
        Assert.Contains(Me.Gems.ToString(), ((UnityEngine.UI.Text)Get(gems, "m_FreeGemText")).text);
        Tap(other.OnBackButton);
        Until(() => Shown<DiamondDetailWindow>() == null, "the gem window did not close");

        // Help, then the terms from the etc. page: web pages.
        Tap(other.OnHelpButton);
        Assert.EndsWith("help.html", (string)Get(WaitFor<WebViewDisplayWindow>(), "m_url"));
        Tap(other.OnBackButton);
        Until(() => Shown<WebViewDisplayWindow>() == null, "the help page did not close");
        Tap(other.OnEtcButton);
        Tap(WaitFor<OtherEtcWindow>().OnAgreementButton);
        Assert.EndsWith("bylaw.html", (string)Get(WaitFor<WebViewDisplayWindow>(), "m_url"));
        Tap(Find<WebViewDisplayWindow>().OnCloseButton);
        Run(30);
        Tap(Find<OtherEtcWindow>().OnPrivacyPolicyButton);
        Assert.Equal("https://example.com/privacy.html", (string)Get(WaitFor<WebViewDisplayWindow>(), "m_url"));
        Tap(Find<WebViewDisplayWindow>().OnCloseButton);
        Run(30);
        Tap(other.OnBackButton);
        Run(30);
        Tap(other.OnCloseButton);
        Until(() => Shown<OtherTopWindow>() == null, "the Other menu did not close");
    }

    // ---- Debug menu ----

    [Fact]
    public void DebugMenuCheats()
    {
        Find<UIDebug>().OnButtonOpenDebug();
        var root = (Transform)Get(Find<DebugMenu>(), "m_Root");
        Assert.True(root.gameObject.activeInHierarchy);

        // Currency: type the gems; going back sends them to the server.
        Link("货币");
        Inputs()[2].onEndEdit.Invoke("1234");
        Assert.Equal(1234, Profile.m_Gem);
        Link("返回");
        Until(() => Me.Gems == 1234, "the gems were not set on the server");

        // Player info: one move less, then Save keeps the profile in PlayerPrefs.
        Link("玩家信息");
        int moves = Profile.NumMove;
        Links("▼")[2].onClick.Invoke();
        Assert.Equal(moves - 1, Profile.NumMove);
        Link("返回");
        Link("Save");
        Assert.Equal(moves - 1, PlayerPrefsUtils.GetObject<UserProfileData>("profileData").NumMove);
        Link("Exit");
        Assert.False(root.gameObject.activeInHierarchy);
    }

    static UnityEngine.UI.Button[] Links(string label) => UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.UI.Text)).Cast<UnityEngine.UI.Text>()
        .Where(t => t.text == label && t.GetComponent<UnityEngine.UI.Button>() is { enabled: true }).Select(t => t.GetComponent<UnityEngine.UI.Button>()).ToArray();
    static void Link(string label) { Links(label).Single().onClick.Invoke(); Run(2); }
    static UnityEngine.UI.InputField[] Inputs() => UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.UI.InputField)).Cast<UnityEngine.UI.InputField>().ToArray();
}
