// A board turn, refilling moves, destinations, stations and the lucky, red, blue and petit squares, each from the
// running game (after the start reached the first board turn) as a player plays it: the roll button's press and release,
// the tap on a lit square (what GameCameraController sends), the header's buttons, the talk bubbles' and dialogs' own taps,
// against the server stand-in. The board is Resources/map_sample.json, a loop of 12 squares.
using System;
using System.Collections.Generic;
using System.Linq;
using MasterData;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Play;

[Collection("Engine")]
public class BoardTurnJobsTests : IClassFixture<Boot>
{
    readonly Boot boot;
    public BoardTurnJobsTests(Boot boot) => this.boot = boot;

    static UserProfileData Profile => UserDataManager.Instance.Profile;
    static UserBoardData Board => UserDataManager.Instance.Board;
    static GameSugorokuPartController.State State => GameSugorokuPartController.Instance.state;

    // Roll, tap the lit square, walk there, end the turn.
    [Fact]
    public void RollWalkAndEndTheTurn()
    {
        EnsureMoves();
        int moves = Profile.NumMove;
        int from = boot.Paths.Count;
        var to = Turn(Plain);

        Assert.Equal(to.Data.pos.x, Board.Position.x);
        Assert.Equal(to.Data.pos.y, Board.Position.y);
        Assert.Equal(to.Data.pos.x * 1000 + to.Data.pos.y, boot.P.Positions[1]);
        Assert.Equal(moves - 1, Profile.NumMove);
        Assert.Equal(Profile.NumMove, boot.P.Moves);
        var paths = boot.Paths.Skip(from).ToList();
        Assert.True(paths.IndexOf("dice/use -> 0") >= 0 && paths.IndexOf("dice/use -> 0") < paths.IndexOf("board/turnend -> 0"), string.Join(",", paths));
    }

    // Out of moves, the roll button offers a refill for gems; yes refills a full bar.
    [Fact]
    public void RefillMovesForGems()
    {
        while (Profile.NumMove > 0) Turn(Plain);
        int gems = Profile.m_Gem, max = Profile.m_MaxMove;

        Roll();
        var offer = WaitFor<MenuDialogTwoButtons>();
        Assert.Equal($"Refill your moves with Gems?\nGems: {gems} → {gems - UserProfileData.NUMMOVE_RECOVERY_GEMS}", ((UnityEngine.UI.Text)Get(offer, "m_DescriptionText")).text);
        offer.OnClickYes();
        Assert.True(Engine.RunUntil(() => boot.Paths.Contains("dice/recovery -> 0") && Profile.NumMove > 0, 600), "no refill");
        var done = WaitFor<MenuDialogDecide>();
        Assert.Equal($"Your moves were refilled.\nMoves: 0/{max} → {max}/{max}", ((UnityEngine.UI.Text)Get(done, "m_DescriptionText")).text);
        done.OnClickButtonOK();

        Assert.Equal(Profile.m_MaxMove, Profile.NumMove);
        Assert.Equal(gems - UserProfileData.NUMMOVE_RECOVERY_GEMS, Profile.m_Gem);
        Assert.Equal(Profile.NumMove, boot.P.Moves);
        Assert.Equal(Profile.m_Gem, boot.P.Gems);
    }

    // Moves that came back with time (one per 5 minutes) count at the next roll, on the record and in the profile.
    [Fact]
    public void MovesComeBackWithTime()
    {
        EnsureMoves();
        while (Profile.NumMove >= Profile.m_MaxMove) Turn(Plain);
        int moves = Profile.NumMove;
        boot.P.LastMovesUpdate = GameServer.Api.Date(DateTime.Now.AddSeconds(-2 * UserProfileData.NUMMOVE_RECOVERY_SECONDS - 10));   // the player was away ten minutes

        Turn(Plain);

        Assert.Equal(Math.Min(moves + 2, Profile.m_MaxMove) - 1, Profile.NumMove);
        Assert.Equal(Profile.NumMove, boot.P.Moves);
    }

    // The header's shuffle button, confirmed, draws other destinations for the area (5 gems within 4 hours).
    [Fact]
    public void ShuffleTheDestinations()
    {
        int gems = Profile.m_Gem;
        var region = Board.OnArea;
        var old = Board.GetDistinations(region);
        int from = boot.Paths.Count;

        UnityEngine.Object.FindObjectOfType<HeaderController>().OnDistinationShuffle();
        var shuffle = WaitFor<DistinationShuffleWindow>();
        Assert.EndsWith($"for {UserProfileData.SHUFFLE_PLAY_GEMS} gems?", ((UnityEngine.UI.Text)Get(shuffle, "m_ConfilmText")).text);
        shuffle.OnClickYes();
        WaitFor<MenuDialogDecide>(1200).OnClickButtonOK();   // the new destinations shown, the notice closes
        Run(30);
        Assert.Contains("goalcity/shuffle/2 -> 0", boot.Paths.Skip(from));

        var now = Board.GetDistinations(region);
        Assert.NotEqual(old.OrderBy(x => x), now.OrderBy(x => x));
        Assert.Equal(now.OrderBy(x => x), boot.P.Goals[1].OrderBy(x => x));
        Assert.Equal(gems - UserProfileData.SHUFFLE_PLAY_GEMS, Profile.m_Gem);
        Assert.Equal(Profile.m_Gem, boot.P.Gems);

        // The header's co-op notice -> multigoal/todayschedule -> MultiDestNoticeWindow: today's windows of the world
        // (Resources/multigoal_schedule.json: one every five minutes, closing a second before the next), each with its goal city.
        Find<HeaderController>().MultiEventNoticeCtrl.OnMultiNoticeButton();
        var notice = WaitFor<MultiDestNoticeWindow>();
        var today = ((MultiDestNoticeWindow.OpenParameter)Get(notice, "m_OpenParam")).TodaySchedule;
        Assert.Equal(Enumerable.Range(0, 288).Select(i => TimeSpan.FromMinutes(5 * i).ToString(@"hh\:mm\:ss")), today.Select(t => t.start_time));
        Assert.Equal(Enumerable.Range(0, 288).Select(i => TimeSpan.FromSeconds(300 * i + 298).ToString(@"hh\:mm\:ss")), today.Select(t => t.end_time));
        Assert.Equal(Enumerable.Range(0, 288).Select(i => new[] { "1100001", "1100005" }[i % 2]), today.Select(t => t.goal_city.Single().city_id));
        Close<MultiDestNoticeWindow>(w => w.OnCloseButton());
    }

    // Stopping on a destination city: arrival, its bonus (coins), the city's rank up, and a new destination.
    [Fact]
    public void ArriveAtADestinationCity()
    {
        EnsureMoves();
        var (to, _) = Reachable(p => p.childButton.gridType == GridType.Station && Board.IsDistinationCity(p.Data.eventParamId) && !Coop(p)).First();
        int city = to.Data.eventParamId, coins = boot.P.Coins, level = to.Data.GetUserRouteData().Level;
        bool first = !boot.P.CityRank.ContainsKey(city);
        var master = MasterDataManager.Instance.GetMasterCityData(city);
        int bonus = Coins(master.NormalBonusId) + (first ? Coins(master.FirstBonusId) : 0);
        Unlocked = null;
        // A co-op window opens while the player is on the board (multigoal_schedule.json: one every five minutes, closing a
        // second before the next opens). This turn ends in that second: it closes the last one on the client (board/turnend
        // NowMulti 0 -> multigoal/nowinformation); the next turn's end meets the next one open.
        Go(p => p == to);
        Along(() => State == GameSugorokuPartController.State.TurnEnd);
        var closed = Board.MultiSchedule.First(w => Gap(w) >= DateTime.Now);
        Wait(Gap(closed));
        Along(() => State == GameSugorokuPartController.State.WaitDice);
        Run(30);

        // The city ranks up on both sides, and the shop item its new rank unlocks is shown (CityUnlockItemWindow).
        Assert.Equal(level + 1, to.Data.GetUserRouteData().Level);
        Assert.Equal(level + 1, boot.P.CityRank[city]);
        Assert.Equal(master.ShopItems.Single(s => s.UnlockRank == level + 1).Id, Unlocked.Id);
        Assert.Equal(coins + bonus, boot.P.Coins);
        Assert.Equal(boot.P.Coins, Profile.m_Coin);
        Assert.False(Board.IsDistinationCity(city));
        Assert.Equal(3, Board.GetDistinations(Board.OnArea).Length);
        Assert.Equal(Board.GetDistinations(Board.OnArea).OrderBy(x => x), boot.P.Goals[1].OrderBy(x => x));

        // The co-op window closed; the next turn's end meets the next one open: the multi telop (MultiTargetOccured), the
        // new goal city shown (CityTargetMultiInfo, as todayschedule lists it), then the header's co-op notice.
        Assert.False(Board.IsNowOpenMultiDistination());
        Assert.False(Board.IsNowPlayableMultiDistination());
        Assert.False((bool)Get(Find<HeaderController>().MultiEventNoticeCtrl, "m_CanNotice"));
        Wait(Gap(closed).AddSeconds(1));
        var open = Board.MultiSchedule.Single(w => w.start_time == Gap(closed).AddSeconds(1).ToString("HH:mm:ss"));
        int telops = Telops();
        EnsureMoves();
        Go(Plain);
        Along(() => Telops() > telops);
        var info = WaitFor<TargetMultiCityInfoWindow>();
        int coop = Board.GetActiveMultiDistinationCityID().Single();
        Assert.Equal(open.goal_city.Single().city_id, coop.ToString());
        Assert.NotEqual(closed.goal_city.Single().city_id, coop.ToString());
        master = MasterDataManager.Instance.GetMasterCityData(coop);
        Assert.StartsWith(MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.CityName, master.NameId, true), ((UnityEngine.UI.Text)Get(info, "m_CityNameText")).text);
        Close<TargetMultiCityInfoWindow>(w => w.OnCloseButton());
        Until(() => State == GameSugorokuPartController.State.WaitDice, "the turn did not end");
        Assert.True(Board.IsNowPlayableMultiDistination());
        Assert.True((bool)Get(Find<HeaderController>().MultiEventNoticeCtrl, "m_CanNotice"));

        // The co-op destination of the open window (Board.MultiDistinations, from multigoal/nowinformation): stopping on it
        // -> multigoal/goal -> the arrival effect and MultiDestReward: the player's rank among this window's arrivals, and
        // the rank's reward (master_city_multibonus) times the window's bonus, on the record and in the profile.
        for (int i = 0; !Reachable(p => p.Data.eventParamId == coop).Any(); i++)
        {
            Assert.True(i < 8, "the co-op destination is out of reach");
            EnsureMoves();
            Turn(p => p.childButton.gridType != GridType.Station, p => true);
        }
        EnsureMoves();
        master = MasterDataManager.Instance.GetMasterCityData(coop);
        first = !boot.P.CityRank.ContainsKey(coop);
        coins = boot.P.Coins;
        bonus = Board.IsDistinationCity(coop) ? Coins(master.NormalBonusId) + (first ? Coins(master.FirstBonusId) : 0) : 0;
        Turn(p => p.Data.eventParamId == coop);

        Assert.Contains(boot.Paths, l => l == "multigoal/goal -> 0");
        Assert.Equal(1, Board.GetMultiDistinationCityData(coop).Ranking);      // the one player: first of this window
        Assert.False(Board.IsNowPlayableMultiDistination());
        var multi = MasterDataManager.Instance.GetMasterCityMultiBonusData(master.MultiBonusId).GetData(1);
        Assert.Equal(coins + bonus + multi.Where(x => x.ItemId == 100001).Sum(x => x.Value) * open.bonus, boot.P.Coins);
        Assert.Equal(boot.P.Coins, Profile.m_Coin);
    }

    /// <summary>When a co-op window's last second begins (none open until the next window).</summary>
    static DateTime Gap(NWMultiGoalTodaySchedule.TodaySchedule w) => DateTime.Today + TimeSpan.Parse(w.end_time) + TimeSpan.FromSeconds(1);
    /// <summary>The game held (no frame runs) until a time of day.</summary>
    static void Wait(DateTime until) => System.Threading.Thread.Sleep(until > DateTime.Now ? until - DateTime.Now : TimeSpan.Zero);
    /// <summary>How many multi telops the game has shown.</summary>
    static int Telops() => ((System.Collections.IList)Get(MenuSysManager.Instance.GetTelopManager(), "m_TelopDataList")).Cast<object>().Count(d => (TelopId)Get(d, "m_TelopId") == TelopId.MultiTargetOccured);

    /// <summary>The coins of a city bonus (master_citybonus).</summary>
    static int Coins(int bonusId) => MasterDataManager.Instance.GetMasterCityBonusData(bonusId).ItemList.Where(x => x.ItemId == 100001).Sum(x => x.Value);

    // The lucky card, the red and blue slots and the petit present: each prize lands on the record and in the
    // profile, and the square is spent (magenta) for the day.
    [Fact]
    public void LuckyRedBlueAndPetitSquares()
    {
        foreach (var type in new[] { GridType.Lucky, GridType.Red, GridType.Blue, GridType.Petit })
        {
            EnsureMoves();
            // A spent square comes back with the next arrival at a destination city (GridStationEvent resets them all).
            for (int i = 0; !Reachable(p => p.childButton.gridType == type).Any(); i++)
            {
                Assert.True(i < 6, type + " square out of reach");
                Turn(p => p.childButton.gridType == GridType.Station && Board.IsDistinationCity(p.Data.eventParamId) && !Coop(p), p => !Coop(p));
                EnsureMoves();
            }
            int coins = boot.P.Coins, items = boot.P.Items.Values.Sum(), moves = boot.P.Moves - 1, apples = boot.P.Apples;
            LuckyHit = null;
            var to = Turn(p => p.childButton.gridType == type);

            Assert.Equal(GridType.Magenta, to.childButton.gridType);
            Assert.True(Board.IsEventEndRouteData(to.Data.routeId), type + " square not spent");
            Assert.Equal(boot.P.Coins, Profile.m_Coin);
            Assert.Equal(boot.P.Moves, Profile.NumMove);
            if (type == GridType.Petit) Assert.Equal(coins + to.Data.eventParamValue, boot.P.Coins);
            else if (type == GridType.Lucky)
                switch (LuckyHit.effect_type)   // the hit card (master_luckeyevent): 2 coins, 3 apples, 4 a board item, 5 moves
                {
                    case 2: Assert.Equal(coins + LuckyHit.item_num, boot.P.Coins); break;
                    case 3: Assert.Equal(apples + LuckyHit.item_num, boot.P.Apples); break;
                    case 4: Assert.Equal(items + LuckyHit.item_num, boot.P.Items.Values.Sum()); break;
                    case 5: Assert.Equal(moves + LuckyHit.item_num, boot.P.Moves); break;
                }
            else Assert.NotEqual(coins, boot.P.Coins);
        }

        // The petit square, spent, pays nothing on a second stop (until an arrival at a destination resets it).
        Func<GridPanel, bool> spentPetit = p => p.Data.type == GridType.Petit && p.childButton.gridType == GridType.Magenta;
        for (int i = 0; i < 6 && !Reachable(spentPetit).Any(); i++)
        {
            EnsureMoves();
            Turn(p => p.childButton.gridType == GridType.Magenta && !spentPetit(p), p => !(p.childButton.gridType == GridType.Station && Board.IsDistinationCity(p.Data.eventParamId)) && !Coop(p));
        }
        EnsureMoves();
        int before = boot.P.Coins;
        Turn(spentPetit);
        Assert.Equal(before, boot.P.Coins);
        Assert.Equal(before, Profile.m_Coin);
    }

    /// <summary>With no moves left, refill for gems as RefillMovesForGems does.</summary>
    void EnsureMoves()
    {
        if (Profile.NumMove > 0) return;
        Roll();
        WaitFor<MenuDialogTwoButtons>().OnClickYes();
        Assert.True(Engine.RunUntil(() => Profile.NumMove > 0, 600), "no refill");
        WaitFor<MenuDialogDecide>().OnClickButtonOK();
    }
}
