// Stand-in for the game server's outfit (corde) and shop paths. Lineups and prices are the master data's own
// (master_shopitems, master_cordeshopitems, master_gamemoneyshopitems, master_gacha); the recommended and convenience
// packs, which have no table of their own, are master_shopitems' board items. Real-money items are never paid for. A gacha draw gives
// deco parts taken at random from master_decoparts (the stand-in has no drop table).
using System.Text.Json;

namespace GameServer;

public static partial class Api
{
    /// <summary>The outfit bonus of wear set `setId` (1..3), as the client's UserAvatarWearSetData.GetNormalBonus reckons it:
    /// the parts' master_corde DressingPoint summed, the last master_cordedresspoint row whose BorderValue it reaches, and
    /// that row's text id and value per bonus (in its slot order: blue/red, lucky, Lilizabeth, harvest, goal). No series bonus.</summary>
    static object Skill(Call c, int setId)
    {
        var set = setId is > 0 and < 4 ? c.P.CordeSets[setId] ?? NoInts : NoInts;
        int point = set.Where(id => id != 0).Sum(id => c.Master.Row("master_corde", id) is JsonElement m ? Master.I(m, "DressingPoint") : 0);
        var row = c.Master.Rows("master_cordedresspoint").LastOrDefault(x => Master.I(x, "BorderValue") <= point);
        int[] ids = Master.A(row, "CorrectTextId").Select(x => x.GetInt32()).ToArray(), values = Master.A(row, "ParameterCorrectValue").Select(x => x.GetInt32()).ToArray();
        var bonus = new Dictionary<string, int> { ["dress_point_id"] = Master.I(row, "Id") };
        foreach (var (slot, i) in new[] { ("blue_red_add", 0), ("luckey_add", 1), ("lilizabeth_sub", 2), ("deco_harvest", 3), ("goal_reward", 4) })
            (bonus[slot + "_id"], bonus[slot + "_value"]) = i < values.Length ? (ids.ElementAtOrDefault(i), values[i]) : (0, 0);
        return new { DressBonus = bonus, SeriesBonus = NoList };
    }

    static void Cordes(Dictionary<string, Func<Call, object>> r)
    {
        r["corde/having/list"] = c => new { HavingCorde = c.P.Corde };
        r["corde/get"] = c => new { Result = new[] { c.P.CordeInfo(setIdAsString: false) }, Skill = NoList };
        r["corde/set"] = c =>
        {
            for (int i = 0; i < 4; i++)
                if (c.Ints("corde_set" + i) is { Length: > 0 } set) c.P.CordeSets[i] = set;
            if (c.Int("corde_set_id") > 0) c.P.CordeSetId = c.Int("corde_set_id");
            return new { Skill = Skill(c, c.Int("corde_set_id")) };
        };
        r["corde/change"] = c => { if (c.Int("corde_set_id") > 0) c.P.CordeSetId = c.Int("corde_set_id"); return new { Skill = Skill(c, c.Int("corde_set_id")) }; };
        r["list"] = c =>     // NWAvatarChange ("/list"): [0] default wear, [1..] the wears
        {
            var sets = Master.A(c.Body, "corde_sets").Select(s => Master.A(s, "corde_set").Select(x => x.GetInt32()).ToArray()).ToArray();
            for (int i = 0; i < Math.Min(4, sets.Length); i++) c.P.CordeSets[i] = sets[i];
            return new { CordeList = c.P.CordeSets.Select(s => new { corde_set = s }) };
        };

        // Outfit shop (master_cordeshopitems: Id = part, or series of parts in master_corde, ShopId = shop entry).
        IEnumerable<int> Parts(Call c, JsonElement row) => Master.I(row, "Type") == 0
            ? new[] { Master.I(row, "Id") }
            : c.Master.Rows("master_corde").Where(x => Master.I(x, "SeriesId") == Master.I(row, "Id")).Select(x => Master.I(x, "Id"));
        r["corde/shop/list"] = c => new
        {
            List = c.Master.Rows("master_cordeshopitems").Select(x => new
            {
                corde_shop_id = Master.I(x, "ShopId"), item_id = Master.I(x, "Id"), description = "", item_type = Master.I(x, "Type"),
                priority = 0, price_type = Master.I(x, "PriceType"), price_value = Master.I(x, "Price"), limit_num = 0, sele_type = 0,
                sale_value = 0, exist_start_date = "", exist_end_date = "", week_day = "", month_day = "", open_time = "", close_time = "",
                biginner_hour = "", is_having = Parts(c, x).All(c.P.Corde.Contains), is_new = Master.I(x, "IsNew") != 0,
                is_sale = Master.I(x, "IsSale") != 0, is_limited = Master.I(x, "IsLimited") != 0,
            }),
        };
        r["corde/shop/buy"] = c =>
        {
            var p = c.P;
            var rows = c.Ints("corde_shop_ids").Select(id => c.Master.Row("master_cordeshopitems", id, "ShopId")).ToList();
            if (rows.Count == 0 || rows.Any(x => x == null)) return new Fail(InvalidRequest);
            var cost = rows.GroupBy(x => Master.I(x.Value, "PriceType")).ToDictionary(g => g.Key, g => g.Sum(x => Master.I(x.Value, "Price")));
            int coins = p.Coins, gems = p.Gems, paid = p.PaymentGems, apples = p.Apples;
            if (!cost.All(k => Pay(p, k.Key, k.Value)))
            {
                (p.Coins, p.Gems, p.PaymentGems, p.Apples) = (coins, gems, paid, apples);
                return new Fail(InvalidRequest);
            }
            foreach (var part in rows.SelectMany(x => Parts(c, x.Value)))
                if (!p.Corde.Contains(part)) p.Corde.Add(part);
            return None;
        };
    }

    const int PackSize = 3, UtilityLimit = 10;

    /// <summary>The crystals a master_shopitems row takes (NeedElemList): the shops' and the recycle shop's.</summary>
    static IEnumerable<(int id, int num)> Needs(JsonElement row) =>
        Master.A(row, "NeedElemList").Select(n => (Master.I(n, "Id"), Master.I(n, "Value"))).Where(n => n.Item1 > 0);

    static void Shops(Dictionary<string, Func<Call, object>> r)
    {
        // Board item shop and city shops: master_shopitems; a city's unlock rank from master_city ShopItems.
        // At a station (map_id names a station square): the city's own ShopItems, each at the rank that unlocks it; at an item
        // shop square: the board items that take no crystals and that no city keeps for a higher rank.
        r["shop/lineup"] = c =>
        {
            var goods = c.Master.Square(c.Int("world_id"), c.Int("map_id")) is JsonElement sq && c.Master.Row("master_city", Master.I(sq, "eventParamId")) is JsonElement city
                ? Master.A(city, "ShopItems").Where(s => c.Master.Row("master_shopitems", Master.I(s, "Id")) != null).Select(s => (x: c.Master.Row("master_shopitems", Master.I(s, "Id")).Value, rank: Master.I(s, "UnlockRank")))
                : c.Master.Rows("master_shopitems").Where(x => Master.I(x, "Id") < 200000 && !Needs(x).Any() && !c.Master.Rows("master_city").SelectMany(m => Master.A(m, "ShopItems"))
                    .Any(s => Master.I(s, "Id") == Master.I(x, "Id") && Master.I(s, "UnlockRank") > 1)).Select(x => (x, rank: 0));
            return new
            {
                Lineup = goods.Select(g => new
                {
                    shop_item_id = Master.I(g.x, "Id"), category = Master.I(g.x, "Category"), pay_type = Master.I(g.x, "PayType"),
                    pay_value = Master.I(g.x, "PayValue"), have_extra_price = Master.I(g.x, "HaveExtraPrice"), pay_type_ex = Master.I(g.x, "PayTypeEx"),
                    pay_value_ex = Master.I(g.x, "PayValueEx"), unlock_rank = g.rank, sale_limit = 0,
                    buy_count = c.P.Bought.GetValueOrDefault("shop/" + Master.I(g.x, "Id")), limited_time = 0,
                    need_crystal_list = Needs(g.x).Select(n => new { crystal_id = n.id, crystal_num = n.num }),
                }),
            };
        };
        r["shop/buy"] = c =>
        {
            var p = c.P;
            int id = c.Int("shop_item_id"), q = Math.Max(1, c.Int("quantity"));
            if (c.Master.Row("master_shopitems", id) is not JsonElement row) return new Fail(InvalidRequest);
            var needs = Needs(row).ToList();
            int coins = p.Coins, gems = p.Gems, paid = p.PaymentGems, apples = p.Apples;
            bool ok = needs.All(n => p.Crystals.GetValueOrDefault(n.id) >= n.num * q)
                && Pay(p, Master.I(row, "PayType"), Master.I(row, "PayValue") * q)
                && (Master.I(row, "HaveExtraPrice") == 0 || Pay(p, Master.I(row, "PayTypeEx"), Master.I(row, "PayValueEx") * q));
            if (!ok)
            {
                (p.Coins, p.Gems, p.PaymentGems, p.Apples) = (coins, gems, paid, apples);
                return new Fail(InvalidRequest);
            }
            foreach (var n in needs) p.AddCrystal(n.id, -n.num * q);
            int before = p.Decos.Count;
            Give(p, id, q);
            p.Bought["shop/" + id] = p.Bought.GetValueOrDefault("shop/" + id) + q;
            return new { User_info = p.Info(), Deco_list = p.Decos.Skip(before).Select(d => new { d.id, d.decoparts_id }) };
        };

        // Global shop: gem-priced coin/apple/gem packs from master_gamemoneyshopitems; cash packs go through the payment check.
        r["gshop/list"] = c => new
        {
            List = c.Master.Rows("master_gamemoneyshopitems").Select(x => new
            {
                shop_contents_id = Master.I(x, "Id"), icon_id = Master.I(x, "IconId"), platform = Master.I(x, "Platform"), sort = 0,
                category = Master.I(x, "Category"), payment_type = Master.I(x, "PaymentType"), price = Master.I(x, "Price"),
                base_value = Master.I(x, "BaseValue"), bonus_value = Master.I(x, "BonusValue"), sale_type = Master.I(x, "SaleType"),
                sale_value = Master.I(x, "SaleValue"), store_id = Master.S(x, "StoreId"), exist_start_date = Master.S(x, "ExistStartDate"),
                exist_end_date = Master.S(x, "ExistEndDate"), week_day = "", month_day = "", open_time = "", close_time = "",
                biginner_hour = 0, use_name_id = Master.I(x, "UseNameId"), buy_enable = true,
                buy_num = c.P.Bought.GetValueOrDefault("gshop/" + Master.I(x, "Id")),
                rest_buy = Math.Max(0, Master.I(x, "LimitNum") - c.P.Bought.GetValueOrDefault("gshop/" + Master.I(x, "Id"))),
                limit_num = Master.I(x, "LimitNum"),
            }),
            tab_sale = NoInts, tab_limit = NoInts,
        };
        r["gshop/buy/coin"] = c =>
        {
            var p = c.P;
            int id = c.Int("shop_contents_id");
            if (c.Master.Row("master_gamemoneyshopitems", id) is not JsonElement row) return new Fail(InvalidRequest);
            if (Master.I(row, "PaymentType") != 1) return new Fail(NoPayResult);          // cash: nothing is paid here
            if (!Pay(p, 1, Master.I(row, "Price"))) return new Fail(InvalidRequest);
            int n = Master.I(row, "BaseValue") + Master.I(row, "BonusValue");
            switch (Master.I(row, "Category")) { case 1: p.Coins += n; break; case 2: p.Apples += n; break; case 3: p.Gems += n; break; }
            p.Bought["gshop/" + id] = p.Bought.GetValueOrDefault("gshop/" + id) + 1;
            return None;
        };
        // Recommended packs and convenience items: the board items of master_shopitems sold for coins or gems (no crystals), a pack
        // of PackSize (category 6: GameDefs.RewardItemType.Board) at PackSize times the item's price, a convenience item by the
        // piece, up to UtilityLimit of each.
        IEnumerable<JsonElement> Offers(Call c) => c.Master.Rows("master_shopitems").Where(x => Master.I(x, "Category") == 2 && !Needs(x).Any() && Master.I(x, "PayValue") > 0);
        object Offer(Call c, JsonElement x, string shop, int count) => new
        {
            shop_contents_id = Master.I(x, "Id"), icon_id = Master.I(x, "Id"), set_id = Master.I(x, "Id"), priority = 0, sort = 0, category = 6,
            item_id = Master.I(x, "Id"), count, description = "", price_type = Master.I(x, "PayType"), price_value = Master.I(x, "PayValue") * count,
            limit_num = Limit(shop), limit_interval_date = "", sale_type = 0, sale_value = 0, exist_start_date = "", exist_end_date = "", week_day = "", month_day = "",
            open_time = "", close_time = "", biginner_hour = "", buy_enable = true, buy_num = c.P.Bought.GetValueOrDefault(shop + Master.I(x, "Id")),
            rest_buy = Limit(shop) - c.P.Bought.GetValueOrDefault(shop + Master.I(x, "Id")),
        };
        int Limit(string shop) => shop == "utility/" ? UtilityLimit : 0;
        object Buy(Call c, string shop, int size)
        {
            int id = c.Int("shop_contents_id"), n = Math.Max(1, c.Int("count"));
            if (Offers(c).Cast<JsonElement?>().FirstOrDefault(x => Master.I(x.Value, "Id") == id) is not JsonElement row) return new Fail(InvalidRequest);
            if (Limit(shop) > 0 && c.P.Bought.GetValueOrDefault(shop + id) + n > Limit(shop)) return new Fail(InvalidRequest);
            if (!Pay(c.P, Master.I(row, "PayType"), Master.I(row, "PayValue") * size * n)) return new Fail(InvalidRequest);
            GiveReward(c.P, 6, id, size * n);
            c.P.Bought[shop + id] = c.P.Bought.GetValueOrDefault(shop + id) + n;
            return None;
        }
        r["gshop/recommend/list"] = c => new
        {
            List = Offers(c).Select(x => Offer(c, x, "recommend/", PackSize)), tab_sale = NoInts, tab_limit = NoInts,
            SetContents = Offers(c).Select(x => new { set_id = Master.I(x, "Id"), category = 6, item_id = Master.I(x, "Id"), count = PackSize }),
        };
        r["gshop/utility/list"] = c => new { List = Offers(c).Select(x => Offer(c, x, "utility/", 1)), tab_sale = NoInts, tab_limit = NoInts };
        r["gshop/recommend/buy"] = c => Buy(c, "recommend/", PackSize);
        r["gshop/utility/buy"] = c => Buy(c, "utility/", 1);

        // Gacha (master_gacha: one lineup entry per button).
        JsonElement? Button(Call c) => c.Master.Row("master_gacha", c.Int("gacha_id")) is JsonElement g
            ? Master.A(g, "ButtonDataList").Cast<JsonElement?>().FirstOrDefault(b => Master.I(b.Value, "ButtonId") == c.Int("button"))
            : null;
        int[] Pool(Call c) => c.Master.Rows("master_decoparts").Select(x => Master.I(x, "Id")).ToArray();
        r["gacha/list"] = c => new
        {
            Banner = c.Master.Rows("banners").Where(b => Master.I(b, "place_id") == 5).Select(b => new { gacha_id = Master.I(b, "target_id"), image_path = Master.S(b, "image_path") }),
            List = c.Master.Rows("master_gacha").SelectMany(g => Master.A(g, "ButtonDataList").Select(b => new
            {
                gacha_id = Master.I(g, "Id"), button = Master.I(b, "ButtonId"), priority = 0, gacha_type = Master.I(g, "Type"),
                play_type = Master.I(b, "PlayType"), currency = Master.I(b, "CurrencyType"), price = Master.I(b, "Price"),
                daily_free = Master.I(b, "IsFree"), exist_start_date = Master.S(g, "StartDate"), exist_end_date = Master.S(g, "EndData"),
                week_day = "", month_day = "", open_time = "", close_time = "", biginner_hour = "", rest_free = 0,
            })),
            User_info = c.P.Info(),
        };
        r["gacha/detail"] = c =>
        {
            var rates = c.Master.Row("master_gacha", c.Int("gacha_id")) is JsonElement g ? Master.A(g, "RarityRateList").Select(Master.F).ToArray() : [];
            return new { Detail = new { Rate = Enumerable.Range(0, 6).ToDictionary(i => "rare" + i, i => i < rates.Length ? rates[i] : 0f), Lineup = Pool(c) } };
        };
        r["gacha/play"] = c =>
        {
            var p = c.P;
            var pool = Pool(c);
            if (Button(c) is not JsonElement b || pool.Length == 0) return new Fail(InvalidRequest);
            int price = Master.I(b, "Price");
            bool paid = Master.I(b, "CurrencyType") switch
            {
                0 => Pay(p, 1, price),
                1 => p.GachaTickets >= price && (p.GachaTickets -= price) >= 0,
                2 => p.FriendPoint >= price && (p.FriendPoint -= price) >= 0,
                _ => false,
            };
            if (!paid) return new Fail(InvalidRequest);
            var decos = Enumerable.Range(0, Master.I(b, "PlayType") == 2 ? 11 : 1).Select(_ => p.AddDeco(pool[Random.Shared.Next(pool.Length)])).ToList();
            var got = decos.Select(d => new { category = 8, item_id = d.decoparts_id, count = 1, is_new = 1 }).ToArray();   // 8: MenuDefs.ItemType.Building
            return new
            {
                Gacha_result = decos.Select(d => new { item_id = d.decoparts_id, category = 8 }), Deco_list = decos.Select(d => new { d.id, d.decoparts_id }),
                User_info = p.Info(), Reward = got, Present = NoList, All = got,
            };
        };
    }
}
