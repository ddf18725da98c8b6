// Stand-in for the game server's board paths: game data, moves, turn end, destinations, board events (lucky cards,
// slots and Lilizabeth deal the master data's own cards), check points. The prizes the client shows as the server's
// (the hit lucky card, the red reel's cell, a city's arrival bonus, a petit square's item, Lilizabeth's item as an effect) go on the record too, since
// the client takes coins and moves back from the record at turn end.
using System.Text.Json;

namespace GameServer;

public static partial class Api
{
    /// <summary>The player's square in a world: where its last turn ended, else the world's start (master_world DefaultPos).</summary>
    static int Position(Call c, int world) =>
        c.P.Positions.TryGetValue(world, out int m) ? m : c.Master.Row("master_world", world) is JsonElement w ? Master.I(w, "DefaultPos") : 0;

    static List<int> Goals(Player p, int world) => p.Goals.TryGetValue(world, out var g) ? g : p.Goals[world] = new List<int>();

    /// <summary>Cards or reel cells dealt in a random order, and a random winning index.</summary>
    static (T[] list, int hit) Deal<T>(IEnumerable<T> items)
    {
        var list = items.OrderBy(_ => Random.Shared.Next()).ToArray();
        return (list, list.Length == 0 ? -1 : Random.Shared.Next(list.Length));
    }

    const int BlueSquare = 9, PetitSquare = 13, CheckPointSquare = 14;   // MasterData.GridType.Blue, .Petit, .CheckPoint

    /// <summary>A city's bonus (master_citybonus row named by the city's field) as reward items.</summary>
    static RewardItem[] CityBonus(Call c, JsonElement? city, string field) =>
        city is JsonElement e && c.Master.Row("master_citybonus", Master.I(e, field)) is JsonElement b
            ? Master.A(b, "ItemList").Where(x => Master.I(x, "ItemId") > 0).Select(x => new RewardItem(Master.I(x, "ItemId"), 0, Master.I(x, "Value"))).ToArray() : [];
    record RewardItem(int reward_item_id, int reward_item_type, int reward_item_num);

    static object Effects(Player p) => p.Effects.Select(e => new { e.use_type, e.item_id, e.remained_turn });

    /// <summary>Content of a check point (master_check_point_contents of the point's group).</summary>
    static JsonElement? CheckPointContents(Call c, int checkPointId)
    {
        int group = c.Master.Row("master_check_point", checkPointId) is JsonElement cp ? Master.I(cp, "CheckPointGroup") : 0;
        return c.Master.Rows("master_check_point_contents").Cast<JsonElement?>().FirstOrDefault(r => Master.I(r.Value, "CheckPointGroup") == group);
    }

    /// <summary>Today's co-op windows of a world (none where master_world does not enable co-op goals).</summary>
    static IEnumerable<JsonElement> Windows(Call c, int world) => c.Master.Row("master_world", world) is JsonElement w && Master.I(w, "IsEnableMultiGoal") != 0
        ? c.Master.Rows("multigoal_schedule").Where(x => Master.I(x, "WorldId") == world) : Enumerable.Empty<JsonElement>();
    static JsonElement? Window(Call c) => Windows(c, c.Int("world_id") > 0 ? c.Int("world_id") : c.P.World).Cast<JsonElement?>()
        .FirstOrDefault(x => string.CompareOrdinal(Master.S(x.Value, "StartTime"), DateTime.Now.ToString("HH:mm:ss")) <= 0 && string.CompareOrdinal(DateTime.Now.ToString("HH:mm:ss"), Master.S(x.Value, "EndTime")) <= 0);
    static string WindowKey(JsonElement w) => Today() + " " + Master.S(w, "StartTime");
    static object Schedule(Call c, JsonElement w) => new
    {
        bonus = Master.I(w, "Bonus"), start_time = Master.S(w, "StartTime"), end_time = Master.S(w, "EndTime"),
        goal_city = Master.A(w, "GoalCities").Select(x => new
        {
            city_id = x.GetInt32().ToString(),
            bonus_list = Enumerable.Range(1, 4).Select(rank => new { start_rank = rank, end_rank = rank, reward = MultiReward(c, x.GetInt32(), rank) }),
        }),
    };
    /// <summary>A co-op goal city's reward for an arrival rank (1..4, later ranks as the 4th), in RewardItemType numbering.</summary>
    static MultiRewardItem[] MultiReward(Call c, int city, int rank) =>
        c.Master.Row("master_city", city) is JsonElement m && c.Master.Row("master_city_multibonus", Master.I(m, "MultiBonusId")) is JsonElement b
            ? Master.A(b, new[] { "Item1st", "Item2nd", "Item3rd", "Item4th" }[Math.Clamp(rank, 1, 4) - 1]).Where(x => Master.I(x, "ItemId") > 0)
                .Select(x => new MultiRewardItem(RewardType(Master.I(x, "ItemId")), Master.I(x, "ItemId"), Master.I(x, "Value"), false)).ToArray() : [];
    record MultiRewardItem(int reward_item_type, int reward_item_id, int reward_item_num, bool is_present);
    /// <summary>An item id's GameDefs.RewardItemType, as the client's MenuUtility.GetRewardItemType reads ids.</summary>
    static int RewardType(int id) => id switch { 100001 => 1, 100002 => 2, 100003 => 3, 100004 => 4, <= 199999 => 6, <= 399999 => 7, <= 899999 => 5, _ => 8 };

    /// <summary>A player's point in weekly ranking `id` (1 happy points, 2 city arrivals, 3 check point deliveries).</summary>
    static int WeekPoint(Master m, Player x, int id) => id switch
    {
        1 => x.HappyPoint, 2 => x.CityRank.Sum(k => k.Value - (m.Row("master_city", k.Key) is JsonElement r ? Master.I(r, "Rank") : 0)), _ => x.CheckPointSolo,
    };

    /// <summary>The weekly result of the arrival (2) and delivery (3) rankings the player has points in, with their rank
    /// among all players; sent once a week (the stand-in keeps no past weeks: this week's standing is last week's result).</summary>
    static object[] WeekResults(Call c)
    {
        int week = System.Globalization.ISOWeek.GetWeekOfYear(DateTime.Now);
        if (c.P.WeekResultShown == week) return NoList;
        var rows = new[] { 2, 3 }.Where(id => WeekPoint(c.Master, c.P, id) > 0)
            .Select(id => (object)new { ranking_id = id, week_id = week, rank = c.Players.All.Count(x => WeekPoint(c.Master, x, id) > WeekPoint(c.Master, c.P, id)) + 1 }).ToArray();
        if (rows.Length > 0) c.P.WeekResultShown = week;
        return rows;
    }

    static void Board(Dictionary<string, Func<Call, object>> r)
    {
        r["board/gamedata"] = c =>
        {
            var p = c.P;
            if (c.Int("world_id") > 0) p.World = c.Int("world_id");
            // A new player's check point: the world's first receiving point (the first square of its map naming one).
            if (p.CheckPointId == 0)
                p.CheckPointId = c.Master.Rows(c.Master.Row("master_world", p.World) is JsonElement mw ? Master.S(mw, "GridFileName") : "", "RouteDatas")
                    .Where(x => Master.I(x, "type") == CheckPointSquare).Select(x => c.Master.Row("master_check_point", Master.I(x, "eventParamId")))
                    .Where(x => x is JsonElement e && Master.I(e, "CheckPointType") == 2)
                    .Select(x => Master.I(x.Value, "Id")).FirstOrDefault();
            // A new player's destinations: the world's cities marked InitDist (the client counts on the server for them).
            if (Goals(p, p.World).Count == 0)
                Goals(p, p.World).AddRange(c.Master.Rows("master_city").Where(x => Master.I(x, "WorldId") == p.World && Master.I(x, "InitDist") != 0).Select(x => Master.I(x, "Id")));
            return new
            {
                UserMapId = Position(c, p.World), DestTurnCount = p.DestTurnCount, User_info = p.Info(),
                GoalCityList = Goals(p, p.World), DevelopmentMapList = p.Developed, Batch = Batch(p),
                CityRank = p.CityRank.Select(x => new { city_id = x.Key, rank = x.Value }), WhiteMapIdList = NoInts,
                Lilizabeth = new
                {
                    appearance_turn = p.LiliAppearTurn, elapsed_turn = p.LiliElapsedTurn, position_map_id = p.LiliPosition,
                    appearance = p.LiliAppearance, appearance_count = p.LiliAppearCount,
                },
                CheckPointId = p.CheckPointId, SoloDeliveryCount = p.CheckPointSolo, CheckPointLaps = p.CheckPointLaps,
                Ranking = WeekPoint(c.Master, p, 2) + WeekPoint(c.Master, p, 3) > 0, RankingResult = WeekResults(c), WorldList = p.Worlds, EkidenCharaList = Runners(c),
            };
        };
        r["user/field/list"] = c => new { FieldList = c.P.Fields };
        r["areaopen/list"] = c => new { AreaOpenList = c.P.Areas.Select(a => new { world_id = a.world, area_no = a.area }) };
        r["boarditem/effect"] = c => new { Effect_info = Effects(c.P), BlockWay = c.P.BlockWay };
        r["board/blockway/set"] = c => { c.P.BlockWay = c.Int("map_id"); return None; };

        // Moves: a roll uses one; a recovery adds what the client's own UserProfileData adds (ticket: 20, gems: the max for 20 gems).
        r["dice/use"] = c =>
        {
            c.P.SetMoves(c.P.Moves - 1);
            return new { User_info = c.P.Info() };
        };
        r["dice/recovery"] = c =>
        {
            var p = c.P;
            if (c.Int("is_diamond") != 0)
            {
                if (!Pay(p, 1, 20)) return new Fail(InvalidRequest);
                p.SetMoves(p.Moves + p.MovesMax);
            }
            else
            {
                if (p.DiceTickets <= 0) return new Fail(InvalidRequest);
                p.DiceTickets--;
                p.SetMoves(p.Moves + 20);
            }
            return new { User_info = p.Info() };
        };
        r["user/recovery"] = c => { c.P.SetMoves(Math.Max(c.P.Moves, c.P.MovesMax)); return new { User_info = c.P.Info() }; };

        // Turn end: the square the player stopped on (dice_map_id, the client's Board.MovedPosition) and a new destination.
        r["board/turnend"] = c =>
        {
            var p = c.P;
            int world = c.Int("world_id") > 0 ? c.Int("world_id") : p.World;
            int at = c.Int("dice_map_id") > 0 ? c.Int("dice_map_id") : c.Int("bonus_map_id");
            if (at > 0) p.Positions[world] = at;
            // A petit square pays on its first stop only, until an arrival at a destination resets it (as the client's ResetAllEventEnd).
            if (c.Master.Square(world, at) is JsonElement sq && Master.I(sq, "type") == PetitSquare && !p.PetitSpent.Contains(world * 1000000 + at))
            {
                Give(p, Master.I(sq, "eventParamId"), Master.I(sq, "eventParamValue"));
                p.PetitSpent.Add(world * 1000000 + at);
            }
            // goal_id: the square (map id) of the new destination's station; the record keeps its city.
            int goal = c.Master.Square(world, c.Int("goal_id")) is JsonElement g ? Master.I(g, "eventParamId") : 0;
            if (goal > 0 && !Goals(p, world).Contains(goal)) Goals(p, world).Add(goal);
            p.DestTurnCount++;
            foreach (var e in p.Effects) e.remained_turn--;
            p.Effects.RemoveAll(e => e.remained_turn <= 0);
            return new { p.GoodCount, NowMulti = Window(c) != null ? 1 : 0, Effect_info = Effects(p), User_info = p.Info(), Batch = Batch(p), EkidenCharaList = Runners(c) };
        };

        // Friends' pieces on the board: the player's friends who have a square in this world.
        r["board/npclist"] = c => new
        {
            NpcList = c.P.Friends.Select(c.Players.ByUserId).Where(f => f != null && f.Positions.ContainsKey(c.Int("world_id"))).Select(f => new
            {
                user_id = f.UserId, map_id = f.Positions[c.Int("world_id")], cordeSet = f.CordeSets[Math.Clamp(f.CordeSetId, 0, 3)],
                is_friend = 1, passed_count = c.P.Passed.GetValueOrDefault(f.UserId), passed = c.P.Passed.GetValueOrDefault(f.UserId) >= 5 ? 1 : 0, create_date = f.CreateDate,
            }),
        };
        // Passing pieces: friend points as the client's PlayerPiece gives them (20 a friend, 5 another player), for the
        // first five passes of each.
        r["board/npcpass"] = c =>
        {
            foreach (var id in Master.A(c.Body, "npc_user_id").Select(x => x.ToString()).Distinct())
            {
                int n = c.P.Passed.GetValueOrDefault(id);
                if (n < 5) c.P.FriendPoint += c.P.Friends.Contains(id) ? 20 : 5;
                c.P.Passed[id] = n + 1;
            }
            return None;
        };

        // Destinations: arriving (goal 1) ranks the city up and takes it off the list; shuffling draws other cities of the region.
        r["city/information"] = c =>
        {
            var p = c.P;
            int city = c.Int("city_id");
            var row = c.Master.Row("master_city", city);
            int rank = p.CityRank.GetValueOrDefault(city);
            var none = new { early_bonus = NoList, first_bonus = NoList, normal_bonus = NoList };
            var next = new { early_bonus = NoList, first_bonus = NoList, normal_bonus = CityBonus(c, row, "NormalBonusId") };
            if (c.Int("goal") != 1) return new { GoalReward = none, NextGoalReward = next, EarlyBonusTurn = 0, UnlockLineup = new { shop_item_id = 0 } };
            // Arriving pays the normal bonus (and the first one on a first arrival) and ranks the city up from its master Rank
            // (the client's route level starts there too); the city's shop item that the new rank unlocks is named.
            bool first = !p.CityRank.ContainsKey(city);
            if (first && row is JsonElement r0) rank = Master.I(r0, "Rank");
            var reward = new { early_bonus = NoList, first_bonus = first ? CityBonus(c, row, "FirstBonusId") : [], normal_bonus = CityBonus(c, row, "NormalBonusId") };
            foreach (var b in reward.first_bonus.Concat(reward.normal_bonus)) Give(p, b.reward_item_id, b.reward_item_num);
            p.CityRank[city] = rank + 1;
            int unlock = row is JsonElement r1 ? Master.A(r1, "ShopItems").Where(s => Master.I(s, "UnlockRank") == rank + 1).Select(s => Master.I(s, "Id")).FirstOrDefault() : 0;
            Goals(p, p.World).Remove(city);
            p.DestTurnCount = 0;
            p.PetitSpent.Clear();
            return new { GoalReward = reward, NextGoalReward = next, EarlyBonusTurn = 0, UnlockLineup = new { shop_item_id = unlock } };
        };
        r["goalcity/set"] = c => { var g = Goals(c.P, c.Int("world_id")); if (!g.Contains(c.Int("map_id"))) g.Add(c.Int("map_id")); return None; };
        r["goalcity/shuffle"] = c =>
        {
            var g = Goals(c.P, c.P.World);
            g.RemoveAll(c.Ints("remove_list").Contains);
            g.AddRange(c.Ints("new_goal_list").Where(x => !g.Contains(x)));
            return None;
        };
        r["goalcity/shuffle/2"] = c =>
        {
            var p = c.P;
            int world = c.Int("world_id");
            // Free 4 hours after the last shuffle (the client counts from sign-in when there was none), else 5 gems.
            if ((p.LastGoalShuffle == "" || DateTime.Parse(p.LastGoalShuffle, System.Globalization.CultureInfo.InvariantCulture) > DateTime.Now.AddHours(-4)) && !Pay(p, 1, 5)) return new Fail(InvalidRequest);
            var g = Goals(p, world);
            var region = c.Master.Rows("master_city").Where(x => Master.I(x, "WorldId") == world && Master.I(x, "RegionId") == c.Int("region")).Select(x => Master.I(x, "Id")).ToList();
            // As many cities as the area had destinations, the others first, in random order.
            var cities = region.OrderBy(id => g.Contains(id)).ThenBy(_ => Random.Shared.Next()).Take(Math.Max(1, g.Count(region.Contains))).ToArray();
            if (cities.Length > 0) g.RemoveAll(region.Contains);
            g.AddRange(cities);
            p.LastGoalShuffle = Now();
            return new { NewGoalCityList = cities };
        };
        // Co-op destinations, in worlds whose master_world has IsEnableMultiGoal: today's windows (multigoal_schedule rows of
        // the world, times of day), the goal cities of the open one with their rank rewards (master_city_multibonus of the
        // city's MultiBonusId); reaching one ranks the player among this window's arrivals and credits the rank's reward
        // times the window's bonus.
        r["multigoal/nowinformation"] = c => new { IsGoal = Window(c) is JsonElement w && c.P.MultiGoal == WindowKey(w) ? 1 : 0, NowInfo = Window(c) is JsonElement o ? Schedule(c, o) : null };
        r["multigoal/todayschedule"] = c => new { TodaySchedule = Windows(c, c.Int("world_id")).Select(w => Schedule(c, w)) };
        r["multigoal/goal"] = c =>
        {
            var p = c.P;
            int city = c.Master.Square(c.Int("world_id"), c.Int("map_id")) is JsonElement sq ? Master.I(sq, "eventParamId") : 0;
            if (Window(c) is not JsonElement w || !Master.A(w, "GoalCities").Any(x => x.GetInt32() == city) || p.MultiGoal == WindowKey(w)) return new Fail(InvalidRequest);
            p.MultiGoal = WindowKey(w);
            int rank = c.Players.All.Count(x => x.MultiGoal == p.MultiGoal), bonus = Math.Max(1, Master.I(w, "Bonus"));
            var reward = MultiReward(c, city, rank).Select(x => new { category = x.reward_item_type, item_id = x.reward_item_id, count = x.reward_item_num * bonus }).ToArray();
            foreach (var x in reward) GiveReward(p, x.category, x.item_id, x.count);
            return new { Rank = rank, Reward = reward, Present = NoList, Bonus = bonus };
        };

        // Board events: the master data's cards / reel cells, in random order, one of them hit.
        r["board/luckeyevent/play"] = c =>
        {
            var (cards, hit) = Deal(c.Master.Rows("master_luckeyevent").Select(x => new
            {
                effect_type = Master.I(x, "EventId"), item_id = Master.I(x, "RangeMin"), item_num = Master.I(x, "ValueMin"),
            }));
            // The hit card's item (2 coins, 3 apples, 5 moves, 1 and 4 the card's own item), as LuckeyEventWindow gives it.
            if (hit >= 0)
            {
                var card = cards[hit];
                int item = card.effect_type switch { 2 => 100001, 3 => 100002, 5 => 100004, 1 or 4 => card.item_id, _ => 0 };
                Give(c.P, item, card.item_num);
                if (card.effect_type == 13) c.P.PetitSpent.Clear();   // the card that makes petit presents ready again
            }
            return new { Hit_key = hit, Card_list = cards };
        };
        r["boardroulette/play"] = c =>
        {
            // The square's reel: a blue square's from master_roulette_blue, else the red one's; the row its eventParamId names, else the first.
            var sq = c.Master.Square(c.Int("world_id"), c.Int("map_id"));
            var rows = c.Master.Rows(sq is JsonElement q && Master.I(q, "type") == BlueSquare ? "master_roulette_blue" : "master_roulette_red");
            var reel = rows.Select(x => (JsonElement?)x).FirstOrDefault(x => sq is JsonElement q2 && Master.I(x.Value, "Id") == Master.I(q2, "eventParamId")) ?? rows.Select(x => (JsonElement?)x).FirstOrDefault();
            var cells = reel is JsonElement e ? Master.A(e, "ReelElemList").Select(x => new { reward_type = Master.I(x, "Type"), reward_num = Master.I(x, "Value") }).ToArray() : [];
            int hit = cells.Length == 0 ? -1 : Random.Shared.Next(cells.Length);
            if (hit >= 0) c.P.Coins = Math.Max(0, c.P.Coins + cells[hit].reward_num);   // the cell's coins, as SlotWindow adds them
            return new { Hit_key = hit, Reel_list = cells };
        };
        r["board/lilizabethevent/play"] = c =>
        {
            var (cards, hit) = Deal(c.Master.Rows("master_roulette_lilizabeth")
                .Where(x => Master.I(x, "ActiveRankMin") <= c.P.Level && (Master.I(x, "ActiveRankMax") == 0 || c.P.Level <= Master.I(x, "ActiveRankMax")))
                .Select(x => new { effect_type = Master.I(x, "Id"), item_id = Master.I(x, "BoardItemId"), item_num = 1 }));
            // Her item works on the board for its master DurationTime turns, as Lilizabeth's (BoardItemManager.ItemUserType 2).
            if (hit >= 0) StartEffect(c, c.P, 2, cards[hit].item_id);
            return new { Hit_key = hit, Card_list = cards };
        };
        r["lilizabeth/appear"] = c =>
        {
            var p = c.P;
            (p.LiliAppearance, p.LiliPosition, p.LiliElapsedTurn, p.LiliAppearTurn) = (1, c.Int("map_id"), 0, 0);
            p.LiliAppearCount++;
            return None;
        };
        r["lilizabeth/move"] = c => { c.P.LiliPosition = c.Int("map_id"); c.P.LiliElapsedTurn++; return None; };
        r["lilizabeth/return"] = c => { c.P.LiliAppearance = 0; c.P.LiliPosition = 0; return None; };
        r["board/kittypins/use"] = c => { c.P.AddItem(100023, -c.Int("use_count")); return None; };

        // Check points: receive the point's crystals, deliver crystals to it.
        r["checkpoint/receiveinformation"] = c =>
        {
            var p = c.P;
            p.CheckPointId = c.Int("checkpoint_id");
            var contents = CheckPointContents(c, p.CheckPointId);
            int n = contents is JsonElement k ? Master.I(k, "ReceiveValue") : 0;
            if (contents is JsonElement k2) p.AddCrystal(Master.I(k2, "DeliveryItemId"), n);
            return new { ContentsId = contents is JsonElement k3 ? Master.I(k3, "Id") : 0, ReceiveNum = n, Laps = p.CheckPointLaps, RewardUp = 0 };
        };
        r["checkpoint/deliveryinformation"] = c => new
        {
            ContentsId = CheckPointContents(c, c.P.CheckPointId) is JsonElement k ? Master.I(k, "Id") : 0,
            AllDeliveryCount = c.Players.All.Sum(x => x.CheckPointSolo), SoloDeliveryCount = c.P.CheckPointSolo,
        };
        r["checkpoint/delivery"] = c =>
        {
            var p = c.P;
            int crystal = c.Master.Row("master_check_point_contents", c.Int("contents_id")) is JsonElement k ? Master.I(k, "DeliveryItemId") : 0;
            int n = c.Int("delivery_count");
            if (p.Crystals.GetValueOrDefault(crystal) < n) return new Fail(InvalidRequest);
            p.AddCrystal(crystal, -n);
            p.CheckPointSolo += n;
            return new { CrystalId = crystal, CrystalNum = p.Crystals.GetValueOrDefault(crystal) };
        };
        // The weekly end-content rankings (ranking_id 1 happy points, 2 arrivals, 3 check point deliveries) over all
        // players, 20 a page; the stand-in keeps no past weeks, so last week's ranking is this week's.
        r["ranking/list"] = c =>
        {
            Func<Player, int> point = x => WeekPoint(c.Master, x, c.Int("ranking_id"));
            var ranked = c.Players.All.OrderByDescending(point).Select((x, i) => new { user_id = int.Parse(x.UserId), user_name = x.UserName, rank = i + 1, point = point(x) }).ToList();
            var me = ranked.Single(x => x.user_id == int.Parse(c.P.UserId));
            int page = Math.Max(1, c.Int("page"));
            return new { UserRankData = new { me.rank, me.point }, List = ranked.Skip((page - 1) * 20).Take(20), Page = page, Count = ranked.Count, PageAll = Math.Max(1, (ranked.Count + 19) / 20) };
        };
        r["field/development"] = c =>
        {
            // The block's price (master_fielddevelopment, named by the square's eventParamId): gems when is_gem, its item for
            // type 1, else coins.
            var dev = c.Master.Land(c.Int("world_id"), c.Int("map_id")) is JsonElement land ? c.Master.Row("master_fielddevelopment", Master.I(land, "eventParamId"), "ParamId") : null;
            if (dev is not JsonElement d || c.P.Developed.Contains(c.Int("map_id"))) return new Fail(InvalidRequest);
            if (c.Int("is_gem") != 0 ? !Pay(c.P, 1, Master.I(d, "PriceGem"))
                : Master.I(d, "Type") == 1 ? c.P.Items.GetValueOrDefault(Master.I(d, "NeedItemId")) < Master.I(d, "NeedItemNum")
                : !Pay(c.P, 0, Master.I(d, "Price"))) return new Fail(InvalidRequest);
            if (c.Int("is_gem") == 0 && Master.I(d, "Type") == 1) c.P.AddItem(Master.I(d, "NeedItemId"), -Master.I(d, "NeedItemNum"));
            c.P.Developed.Add(c.Int("map_id"));
            return new { User_info = c.P.Info() };
        };
    }
}
