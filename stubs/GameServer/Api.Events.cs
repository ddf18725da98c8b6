// Stand-in for the game server's present box, missions (targets and rewards as master_mission gives them), and the
// timed offers: login bonuses, ad bonuses, banners, limited events, ekiden, reviews. The limited event is the one the
// master data has open now for the player's play world; the login bonuses a plain daily sheet and the sheets of
// Resources/login_bonus.json; banners and event rewards come from Resources/banners.json and event_rewards.json; the relay
// (ekiden), while the current event is one, from master_ekiden*.json. No ad bonus runs: those answer "none".
using System.Globalization;
using System.Text.Json;

namespace GameServer;

public static partial class Api
{
    const int PresentPage = 20;

    static object PresentEntry(Player p, Present x) => new
    {
        user_id = int.Parse(p.UserId), x.present_id, x.is_open, x.item_id, x.category, x.message, x.text_id, x.present_type, x.count,
        // status: PresentItemData.Status, 1 = can be received (no holding limit is kept here).
        x.limit_date, x.send_date, max = 0, have = 0, status = x.is_open == 0 ? 1 : 0,
    };

    const int DailyBonus = 1, BonusDays = 7, ReviewId = 1;
    static string Today() => DateTime.Now.ToString("yyyy-MM-dd");
    /// <summary>Day n of the daily sheet: 100 x n coins (GameDefs.RewardItemType.Coin).</summary>
    static BonusContent BonusDay(int day) => new(day, DailyBonus, day, 1, 100001, 100 * day, "Login bonus: day " + day);
    /// <summary>An event sheet's row of login_bonus.json (none for the daily sheet).</summary>
    static JsonElement Sheet(Call c, int id) => c.Master.Rows("login_bonus", "Sheets").FirstOrDefault(x => Master.I(x, "login_bonus_id") == id);
    /// <summary>A sheet's days: the daily sheet's, or an event sheet's Days (category, item_id, count).</summary>
    static List<BonusContent> SheetDays(Call c, int id) => id == DailyBonus ? Enumerable.Range(1, BonusDays).Select(BonusDay).ToList()
        : Master.A(Sheet(c, id), "Days").Select((d, i) => new BonusContent(id * 100 + i + 1, id, i + 1, Master.I(d, "category"), Master.I(d, "item_id"),
            Master.I(d, "count"), "Login bonus: day " + (i + 1))).ToList();
    /// <summary>The sheet to grant now: the daily sheet if not yet today, else the first event sheet not yet today with days
    /// left; -1 for none.</summary>
    static int DueSheet(Call c)
    {
        var p = c.P;
        if (p.LoginBonusDate != Today()) return DailyBonus;
        return c.Master.Rows("login_bonus", "Sheets").Select(x => Master.I(x, "login_bonus_id")).Where(id => p.EventBonusDate.GetValueOrDefault(id) != Today()
            && p.EventBonusDays.GetValueOrDefault(id) < SheetDays(c, id).Count).DefaultIfEmpty(-1).First();
    }
    record BonusContent(int master_id, int login_bonus_id, int login_day, int category, int item_id, int count, string message);

    static object MissionEntry(Mission m) => new
    {
        m.mission_id, m.achieved, m.rewarded, m.current_value, m.base_value, m.reg_time, m.indicate_new, m.indicate_notice,
    };

    /// <summary>Puts a gift in a player's present box (rewards "sent to the present box"; a test may put gifts there too).</summary>
    public static Present AddPresent(Player p, int category, int itemId, int count, string message = "")
    {
        var x = new Present { present_id = p.NextId(), category = category, item_id = itemId, count = count, message = message };
        p.Presents.Add(x);
        return x;
    }

    static void Missions(Dictionary<string, Func<Call, object>> r)
    {
        r["user/present/list"] = c =>
        {
            var open = c.P.Presents.Where(x => x.is_open == 0).ToList();
            int page = Math.Max(1, c.Int("page")), pages = Math.Max(1, (open.Count + PresentPage - 1) / PresentPage);
            return new { PresentList = open.Skip((page - 1) * PresentPage).Take(PresentPage).Select(x => PresentEntry(c.P, x)), Page = page, PageAll = pages };
        };
        r["user/present/open"] = c =>
        {
            var opened = c.P.Presents.Where(x => x.is_open == 0 && c.Ints("present_ids").Contains(x.present_id)).ToList();
            foreach (var x in opened)
            {
                GiveReward(c.P, x.category, x.item_id, x.count);
                x.is_open = 1;
            }
            return new { Open = opened.Select(x => PresentEntry(c.P, x)) };
        };
        r["user/present/delete"] = c => { c.P.Presents.RemoveAll(x => x.present_id == c.Int("id")); return None; };

        r["mission/list"] = c => new { MissionList = c.P.Missions.Select(MissionEntry) };
        r["mission/register"] = c =>
        {
            var p = c.P;
            p.Missions.RemoveAll(m => m.mission_id == c.Int("mission_id"));
            var m = new Mission { mission_id = c.Int("mission_id"), base_value = c.Int("base_value"), current_value = c.Int("base_value") };
            p.Missions.Add(m);
            return new { Mission = MissionEntry(m) };
        };
        r["mission/update"] = c =>
        {
            var changed = new List<Mission>();
            foreach (var e in Master.A(c.Body, "mission_info"))
                if (c.P.Missions.Find(m => m.mission_id == Master.I(e, "mission_id")) is Mission m)
                {
                    m.current_value = Master.I(e, "current_value");
                    int target = c.Master.Row("master_mission", m.mission_id) is JsonElement t ? Master.I(t, "TargetValue") : 0;
                    if (target > 0 && m.current_value >= target) m.achieved = 1;
                    m.indicate_new = 0;
                    changed.Add(m);
                }
            return new { MissionList = changed.Select(MissionEntry) };
        };
        r["mission/reward"] = c =>
        {
            var p = c.P;
            var m = p.Missions.Find(x => x.mission_id == c.Int("mission_id"));
            if (m == null || m.rewarded != 0) return new Fail(InvalidRequest);
            m.rewarded = 1;
            var row = c.Master.Row("master_mission", m.mission_id);
            int exp = row is JsonElement e ? Master.I(e, "RewardExp") : 0;
            var rewards = row is JsonElement e2
                ? Master.A(e2, "RewardOpenList").Select(x => new { category = Master.I(x, "Type"), item_id = Master.I(x, "TableId"), count = Master.I(x, "Value") }).Where(x => x.category != 0).ToArray()
                : [];
            p.Exp += exp;
            foreach (var x in rewards) GiveReward(p, x.category, x.item_id, x.count);
            // Level up as the client's MissionManager does: while the next master_player_level row's Exp is reached,
            // a level, that row's Stamina as the move maximum, and that many moves more (up to twice the maximum).
            var levels = c.Master.Rows("master_player_level");
            while (p.Level < 99 && p.Level < levels.Count && Master.I(levels[p.Level], "Exp") <= p.Exp)
            {
                p.MovesMax = Master.I(levels[p.Level++], "Stamina");
                p.SetMoves(Math.Min(p.Moves + p.MovesMax, p.MovesMax * 2));
            }
            // An area opening (10: world, level) and a world change (16: the world) go in AreaOpen and WorldChange, as the client reads them.
            return new
            {
                UserProfile = new { exp_point = exp }, Reward = rewards.Where(x => x.category is not (10 or 16)), Present = NoList,
                AreaOpen = rewards.Where(x => x.category == 10).Select(x => new { reward_type = 10, reward_id = x.item_id, reward_value = x.count }),
                NewGoalCity = rewards.Where(x => x.category == 10).SelectMany(x => AreaDestinations(c, x.item_id, x.count)).ToArray(),
                WorldChange = rewards.Where(x => x.category == 16).Select(x => x.count).FirstOrDefault(),
            };
        };
        r["mission/delete"] = c => { c.P.Missions.RemoveAll(m => c.Ints("mission_ids").Contains(m.mission_id)); return None; };
        // A mission tab seen (MissionManager.ResetNoticeViaChangeMissionTab): its missions' notices are cleared, not the
        // missions (Main covers Character, as the client sends it).
        r["mission/categoryreset"] = c =>
        {
            int category = int.TryParse(c.Str("category"), out int k) ? k : -1;
            foreach (var m in c.P.Missions.Where(m => c.Master.Row("master_mission", m.mission_id) is JsonElement e && (Master.I(e, "Category") == category || category == 0 && Master.I(e, "Category") == 2)))
                m.indicate_notice = 0;
            return None;
        };
        // The app-review invite: one review (id 1) offers 10 gems (what the client adds) until they were paid, once.
        object Review(Player p) => new { Result = new[] { new { review_id = ReviewId, flag = !p.Reviewed, is_get = p.Reviewed } } };
        r["review/check"] = c => Review(c.P);
        r["review/reward"] = c =>
        {
            if (c.Int("review_id") != ReviewId || c.P.Reviewed) return new Fail(InvalidRequest);
            c.P.Reviewed = true;
            c.P.Gems += 10;
            return Review(c.P);
        };
    }

    static bool Within(string from, string to) =>
        (!DateTime.TryParse(from, CultureInfo.InvariantCulture, out var a) || a <= DateTime.Now) && (!DateTime.TryParse(to, CultureInfo.InvariantCulture, out var b) || DateTime.Now <= b);

    const int EventPage = 20;

    /// <summary>The current limited event: the first row of master_limited_event_detail that is open (EventStatus 1), whose
    /// span holds now (a date left empty has no bound) and whose event targets the player's play world (master_limited_event
    /// TargetWorldId); none (a default row, event 0) when no row is.</summary>
    static JsonElement CurrentEvent(Call c) => c.Master.Rows("master_limited_event_detail").FirstOrDefault(e => Master.I(e, "EventStatus") == 1
        && Within(Master.S(e, "DetailSpanStart"), Master.S(e, "DetailSpanEnd")) && Master.I(LimitedEvent(c, Master.I(e, "LimitedEventId")), "TargetWorldId") == c.P.World);
    static JsonElement LimitedEvent(Call c, int id) => c.Master.Rows("master_limited_event").FirstOrDefault(e => Master.I(e, "Id") == id);

    /// <summary>The relay running for the player: while his current event is a relay (EventCategory 4, EkidenRanking), the
    /// first master_ekiden row whose span holds now; null otherwise.</summary>
    static JsonElement? Relay(Call c) => Master.I(LimitedEvent(c, Master.I(CurrentEvent(c), "LimitedEventId")), "EventCategory") != 4 ? null
        : c.Master.Rows("master_ekiden").Cast<JsonElement?>().FirstOrDefault(e => Within(Master.S(e.Value, "SpanStart"), Master.S(e.Value, "SpanEnd")));
    /// <summary>A player's team in relay `e`: TeamCharacterId1 for odd user ids, else TeamCharacterId2.</summary>
    static int Team(JsonElement e, Player p) => Master.I(e, int.Parse(p.UserId) % 2 == 1 ? "TeamCharacterId1" : "TeamCharacterId2");
    /// <summary>A team's points in relay `e`: the cheers of its players.</summary>
    static int TeamPoints(Call c, JsonElement e, int team) => c.Players.All.Where(p => Team(e, p) == team).Sum(p => p.EkidenPoints.GetValueOrDefault(Master.I(e, "Id")));
    /// <summary>The relay's runners on the board (board/gamedata, turn end): each master_ekiden_character row of the running
    /// relay on its first route; none when no relay runs.</summary>
    public static object Runners(Call c) => Relay(c) is JsonElement e ? c.Master.Rows("master_ekiden_character").Where(x => Master.I(x, "EkidenId") == Master.I(e, "Id"))
        .Select(x => new { character_id = Master.I(x, "CharacterId").ToString(), route_id = Master.I(x, "InitRrouteId").ToString() }) : NoList;

    /// <summary>The players with points in event `ev`, most first (ties: the earlier player first).</summary>
    static List<Player> Ranked(Call c, int ev) => c.Players.All.Where(p => p.EventPoints.GetValueOrDefault(ev) > 0).OrderByDescending(p => p.EventPoints[ev]).ToList();

    /// <summary>A player's rank in event `ev` (1 = most points); 0 without points.</summary>
    static int EventRank(Call c, Player p, int ev) => Ranked(c, ev).IndexOf(p) + 1;

    /// <summary>Sends the point rewards of event `ev` that the player's points reach to the present box, each once.</summary>
    static void PayPointRewards(Call c, Player p, int ev)
    {
        foreach (var x in c.Master.Rows("event_rewards", "PointRewards"))
            if (Master.I(x, "event_id") == ev && p.EventPoints.GetValueOrDefault(ev) >= Master.I(x, "target_value") && p.Rewarded.Add("event/point/" + Master.I(x, "mission_id")))
                AddPresent(p, Master.I(x, "reward_type1"), Master.I(x, "reward_id1"), Master.I(x, "reward_value1"), "Event point reward");
    }

    static void Events(Dictionary<string, Func<Call, object>> r)
    {
        // Login bonus: one plain daily sheet (id 1, seven days of coins, starting over after the seventh) and the event sheets
        // of Resources/login_bonus.json (Sheets: one day a calendar day, ending after their last day), each granted once a day
        // by loginbonus/get into the present box, one sheet at a time. Id -1 is "no sheet now" (NetworkRequestLoginBonusCheck
        // treats any id >= 0 as one); the pickup banners (Pickups) are offered until loginbonus/pickup/view reports them seen.
        object Info(Call c, int id) => new
        {
            login_bonus_id = id, sort = 0, titletext_id = id, title_logo = "", chara_id = 0, message_text_ids = NoInts,
            end_message_text_id = "", is_loop = id == DailyBonus ? 1 : 0, limit_text = "", exist_start_date = "", exist_end_date = "", install_check_date = "",
            is_buck_ground = 0, is_filtering_user = 0, color_id = Master.I(Sheet(c, id), "color_id"), sheet_type = Master.I(Sheet(c, id), "sheet_type"),
        };
        r["loginbonus/check"] = c =>
        {
            int id = DueSheet(c);
            return new
            {
                LoginBonus = Info(c, id), Contents = id < 0 ? [] : SheetDays(c, id),
                Pickup = c.Master.Rows("login_bonus", "Pickups").Where(x => !c.P.PickupsSeen.Contains(Master.I(x, "login_bonus_id"))),
            };
        };
        r["loginbonus/get"] = c =>
        {
            var p = c.P;
            int id = c.Int("login_bonus_id");
            if (id < 0 || id != DueSheet(c)) return new Fail(InvalidRequest);
            var days = SheetDays(c, id);
            int day = id == DailyBonus ? p.LoginBonusDays % BonusDays + 1 : p.EventBonusDays.GetValueOrDefault(id) + 1;
            if (id == DailyBonus) (p.LoginBonusDays, p.LoginBonusDate) = (day, Today());
            else (p.EventBonusDays[id], p.EventBonusDate[id]) = (day, Today());
            var today = days[day - 1];
            AddPresent(p, today.category, today.item_id, today.count, today.message);
            return new
            {
                LoginBonus = Info(c, id),
                Contents = new[] { today },
                FriendBonus = new
                {
                    user_id = int.Parse(p.UserId), kitty_coins_num = 0, apples_num = 0, good_count = 0, contact_count = 0, friend_point = 0,
                    harvest_friend_count = 0, update_date = Now(), create_date = p.CreateDate, delete_flag = 0,
                },
                LastDay = day == days.Count ? 1 : 0,
            };
        };
        r["loginbonus/pickup/view"] = c =>
        {
            c.P.PickupsSeen.UnionWith(c.Ints("login_bonus_ids").Concat(c.Ints("not_view_ever")));
            return None;
        };
        r["cmbonus/check"] = c => new { CMID = NoInts, isGet = NoInts, Contents = NoList };
        r["cmbonus/get"] = c => new { Contents = NoList };
        // Banners: the rows of Resources/banners.json for the place asked (NWBannerGet.BANNER_ID); the server serves their pictures.
        r["banner/get"] = c => new { Banner = c.Master.Rows("banners").Where(b => Master.I(b, "place_id") == c.Int("place_id")) };

        // Limited events (the current one: CurrentEvent). A player's points in event n are the items 800000 + n it earns.
        r["event/detail"] = c =>
        {
            var d = CurrentEvent(c);
            int ev = Master.I(d, "LimitedEventId"), rank = EventRank(c, c.P, ev);
            PayPointRewards(c, c.P, ev);
            return new
            {
                EventDetail = new
                {
                    event_detail_id = Master.I(d, "LimitedEventDetailId"), event_id = ev, event_span_id = Master.I(d, "DetailSpan"),
                    event_status = Master.I(d, "EventStatus"), span_start_date = Master.S(d, "DetailSpanStart"), span_end_date = Master.S(d, "DetailSpanEnd"),
                },
                Rank = rank, Before = rank, Point = c.P.EventPoints.GetValueOrDefault(ev),
            };
        };
        // Point rewards (event_rewards.json PointRewards): each paid once, into the present box, when the player's points reach it.
        r["event/point_reward_list"] = c =>
        {
            int ev = c.Int("event_id");
            PayPointRewards(c, c.P, ev);
            return new
            {
                List = c.Master.Rows("event_rewards", "PointRewards").Where(x => Master.I(x, "event_id") == ev).Select(x => new
                {
                    mission_id = Master.I(x, "mission_id"), achieved = c.P.Rewarded.Contains("event/point/" + Master.I(x, "mission_id")) ? 1 : 0,
                    target_value = Master.I(x, "target_value"), reward_type1 = Master.I(x, "reward_type1"), reward_id1 = Master.I(x, "reward_id1"),
                    reward_value1 = Master.I(x, "reward_value1"),
                }),
            };
        };
        // The ranking: every player with points in the event, most points first, 20 to a page.
        r["event/rank"] = c =>
        {
            int ev = c.Int("event_id");
            var ranked = Ranked(c, ev);
            int pages = Math.Max(1, (ranked.Count + EventPage - 1) / EventPage), page = Math.Clamp(c.Int("page"), 1, pages);
            return new
            {
                List = ranked.Skip((page - 1) * EventPage).Take(EventPage).Select((p, i) => new { user_id = int.Parse(p.UserId), user_name = p.UserName, rank = (page - 1) * EventPage + i + 1, point = p.EventPoints[ev] }),
                Page = page, Count = EventPage, PageAll = pages, IsReward = c.P.Rewarded.Contains("event/rank/" + ev), EkidenResults = new { WinCount = 0, LoseCount = "0" },
            };
        };
        // Rank rewards (event_rewards.json RankRewards): the tier of the player's rank, paid once, into the present box.
        r["event/reward_list"] = c => new { List = c.Master.Rows("event_rewards", "RankRewards").Where(x => Master.I(x, "event_id") == c.Int("event_id")) };
        r["event/reward"] = c =>
        {
            int ev = c.Int("event_id"), rank = EventRank(c, c.P, ev);
            var tier = c.Master.Rows("event_rewards", "RankRewards").Cast<JsonElement?>().FirstOrDefault(x => Master.I(x.Value, "event_id") == ev
                && Master.I(x.Value, "start_rank") <= rank && rank <= Master.I(x.Value, "end_rank"));
            if (rank == 0 || tier is not JsonElement t || !c.P.Rewarded.Add("event/rank/" + ev)) return new Fail(InvalidRequest);
            foreach (var x in Master.A(t, "Items")) AddPresent(c.P, Master.I(x, "category"), Master.I(x, "item_id"), Master.I(x, "count"), "Event rank reward");
            return new
            {
                Reward = Master.A(t, "Items").Select(x => new
                {
                    master_id = Master.I(t, "master_id"), event_id = ev, start_rank = Master.I(t, "start_rank"), end_rank = Master.I(t, "end_rank"),
                    category = Master.I(x, "category"), item_id = Master.I(x, "item_id"), count = Master.I(x, "count"),
                }),
            };
        };
        // The relay (ekiden): the first master_ekiden row whose span holds now. A player runs for TeamCharacterId1 (odd user
        // ids) or TeamCharacterId2; a team's points are its players' cheers. "story_view":"1" records the team notice as shown.
        r["ekiden/detail"] = c =>
        {
            if (Relay(c) is not JsonElement e) return new { Ekiden = new { ekiden_id = 0 }, TeamPoint = NoList };
            int id = Master.I(e, "Id");
            if (c.Str("story_view") == "1") c.P.EkidenStorySeen.Add(id);
            return new
            {
                Ekiden = new
                {
                    ekiden_id = id, teame_character = Team(e, c.P), ekiden_point = c.P.EkidenPoints.GetValueOrDefault(id), last_cheer_date = c.P.EkidenCheerDate,
                    enabled_today_cheer = c.P.EkidenCheerDate != Today(), ekiden_group = Master.I(e, "EkidenGroup"), is_interval = false,
                    interval_start = Master.S(e, "IntervalStart"), span_start = Master.S(e, "SpanStart"), span_end = Master.S(e, "SpanEnd"),
                    story_view = c.P.EkidenStorySeen.Contains(id),
                },
                TeamPoint = new[] { "TeamCharacterId1", "TeamCharacterId2" }.Select(t => new { character_id = Master.I(e, t), ekiden_point = TeamPoints(c, e, Master.I(e, t)) }),
            };
        };
        // A cheer, once a day: the player's decorations in his world of his team's character (each its EkidenBonus, or 1), at
        // least 1 point, added to the player's and so his team's points.
        r["ekiden/cheer"] = c =>
        {
            if (Relay(c) is not JsonElement e || Master.I(e, "Id") != c.Int("ekiden_id") || c.P.EkidenCheerDate == Today()) return new Fail(InvalidRequest);
            int team = Team(e, c.P), point = Math.Max(1, c.P.Decos.Where(d => d.world_id == c.P.World).Select(d => c.Master.Rows("master_decoparts")
                .FirstOrDefault(x => Master.I(x, "Id") == d.decoparts_id)).Where(x => x.ValueKind == JsonValueKind.Object && Master.I(x, "CharacterID") == team)
                .Sum(x => Math.Max(1, Master.I(x, "EkidenBonus"))));
            c.P.EkidenPoints[Master.I(e, "Id")] = c.P.EkidenPoints.GetValueOrDefault(Master.I(e, "Id")) + point;
            c.P.EkidenCheerDate = Today();
            return new { Point = point };
        };
        // The group's finished relays the player's team won (had at least the other's points) or lost; the rewards from
        // event_rewards.json EkidenRewards.
        r["ekiden/reward_list"] = c =>
        {
            var done = c.Master.Rows("master_ekiden").Where(e => Master.I(e, "EkidenGroup") == c.Int("ekiden_group")
                && DateTime.TryParse(Master.S(e, "SpanEnd"), CultureInfo.InvariantCulture, out var end) && end < DateTime.Now).ToList();
            int won = done.Count(e => TeamPoints(c, e, Team(e, c.P)) >= TeamPoints(c, e, Master.I(e, "TeamCharacterId1") + Master.I(e, "TeamCharacterId2") - Team(e, c.P)));
            return new
            {
                WinCount = won, LoseCount = done.Count - won,
                RewardList = c.Master.Rows("event_rewards", "EkidenRewards").Where(x => Master.I(x, "ekiden_group") == c.Int("ekiden_group")),
            };
        };
    }
}
