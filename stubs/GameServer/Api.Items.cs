// Stand-in for the game server's item and decoration paths: board items, crystals, sales (the coin price master_shopitems
// gives the thing, else 1 coin a piece; a deco part half its price), the recycle shop (the shop items that take crystals), and the player's deco parts (placing,
// harvesting, strengthening).
using System.Globalization;
using System.Text.Json;

namespace GameServer;

public static partial class Api
{
    /// <summary>What one of a thing sells for: its coin price in master_shopitems (by item id; apples are 100002), else 1 coin.</summary>
    static int SalePrice(Call c, int id) =>
        c.Master.Row("master_shopitems", id) is JsonElement r && Master.I(r, "PayType") == 0 && Master.I(r, "PayValue") > 0 ? Master.I(r, "PayValue") : 1;

    const int RecycleLineupSize = 2, RecycleShuffles = 3, RecycleShuffleCost = 100, RecycleShuffleEnd = 3100;   // 3100: NetWorkError SERVER_ERROR_RECYCLE_SHUFFLE_END

    /// <summary>A lasting item becomes an effect of `useType` (BoardItemManager.ItemUserType) for its master DurationTime
    /// turns (counted down at each turn end).</summary>
    static void StartEffect(Call c, Player p, int useType, int id)
    {
        int turns = c.Master.Row("master_boarditems", id) is JsonElement m ? Master.I(m, "DurationTime") : 0;
        if (turns > 0)
        {
            p.Effects.RemoveAll(e => e.item_id == id);
            p.Effects.Add(new Effect { use_type = useType, item_id = id, remained_turn = turns });
        }
    }

    static void Items(Dictionary<string, Func<Call, object>> r)
    {
        r["item/list"] = c => new { ItemList = c.P.Items.Where(x => x.Value > 0).Select(x => new { item_id = x.Key, item_num = x.Value }) };
        r["crystal/list"] = c => new { CrystalList = c.P.Crystals.Where(x => x.Value > 0).Select(x => new { crystal_id = x.Key, crystal_num = x.Value }) };
        r["boarditem/use"] = c =>
        {
            var p = c.P;
            int id = c.Int("item_id");
            p.AddItem(id, -1);
            StartEffect(c, p, 1, id);   // BoardItemManager.ItemUserType.player
            return new { Effect_info = Effects(p) };
        };
        r["boarditem/trade"] = c =>
        {
            var p = c.P;
            int id = c.Int("item_id"), get = c.Int("trade_item_id");
            if (p.Items.GetValueOrDefault(id) <= 0) return new Fail(InvalidRequest);
            p.AddItem(id, -1);
            p.AddItem(get, 1);
            return new { ItemList = new[] { id, get }.Select(x => new { item_id = x, item_num = p.Items.GetValueOrDefault(x) }) };
        };
        // Ripening: as the client's ResetHarvestTimeDecopartsData (100053: every part; another id: the parts that grow it),
        // each placed part of the world not yet full has its harvest clock set back by a full load ((max / amount + 1) batches).
        r["deco/ripen"] = c =>
        {
            int id = c.Int("item_id");
            c.P.AddItem(id, -1);
            foreach (var d in c.P.Decos.Where(d => d.world_id == c.Int("world_id")))
                if (c.Master.Row("master_decoparts", d.decoparts_id) is JsonElement m && Master.I(m, "NormalHarvestAmount") > 0 && (id == 100053 || Master.I(m, "NormalHarvestItemId") == id)
                    && Grown(c, d).amount < Master.I(m, "NormalHarvestMaxValue"))
                    d.last_harvest_date = Date(DateTime.Parse(d.last_harvest_date, CultureInfo.InvariantCulture)
                        .AddSeconds(-(Master.I(m, "NormalHarvestMaxValue") / Master.I(m, "NormalHarvestAmount") + 1) * Master.I(m, "NormalHarvestAddingSpeed_s")));
            return None;
        };
        r["sale/price"] = c => new { Price = SalePrice(c, c.Int("category") == 2 ? 100002 : c.Int("item_id")) };
        r["sale/crystal"] = c =>
        {
            var p = c.P;
            int id = c.Int("crystal_id"), n = c.Int("count");
            if (n <= 0 || p.Crystals.GetValueOrDefault(id) < n) return new Fail(InvalidRequest);
            p.AddCrystal(id, -n);
            p.Coins += n * SalePrice(c, id);
            return new { User_info = p.Info(), Price = n * SalePrice(c, id), CrystalId = id, CrystalNum = p.Crystals.GetValueOrDefault(id) };
        };
        r["sale/apple"] = c =>
        {
            var p = c.P;
            int n = c.Int("count");
            if (n <= 0 || p.Apples < n) return new Fail(InvalidRequest);
            p.Apples -= n;
            p.Coins += n * SalePrice(c, 100002);
            return new { User_info = p.Info(), Price = n * SalePrice(c, 100002) };
        };
        // Recycle shop: a lineup of RecycleLineupSize of the master_shopitems rows that take crystals (NeedElemList), one of the
        // item each, kept on the record; a shuffle (RecycleShuffles a day, RecycleShuffleCost coins each) draws another: the
        // rows not shown first, in random order.
        r["recycle/lineup"] = c =>
        {
            var p = c.P;
            if (p.RecycleShuffleDate != Today()) (p.RecycleShuffleDate, p.RecycleShuffles) = (Today(), 0);
            var rows = c.Master.Rows("master_shopitems").Where(x => Needs(x).Any()).Select(x => Master.I(x, "Id")).ToList();
            if (c.Int("shuffle") != 0)
            {
                if (p.RecycleShuffles >= RecycleShuffles) return new Fail(RecycleShuffleEnd);
                if (!Pay(p, 0, RecycleShuffleCost)) return new Fail(InvalidRequest);
                p.RecycleShuffles++;
            }
            if (p.RecycleLineup.Count == 0 || c.Int("shuffle") != 0)
            {
                var shown = p.RecycleLineup;
                p.RecycleLineup = rows.OrderBy(shown.Contains).ThenBy(_ => Random.Shared.Next()).Take(RecycleLineupSize).ToList();
            }
            return new
            {
                ShuffleCount = RecycleShuffles - p.RecycleShuffles, ShuffleCostType = 0, ShuffleCost = RecycleShuffleCost, User_info = p.Info(),
                Lineup = p.RecycleLineup.Select(id => c.Master.Row("master_shopitems", id)).Where(x => x != null).Select(x => x.Value).Select((x, i) => new
                {
                    lineup_column_id = i, recycle_id = Master.I(x, "Id"), trade_count = p.Bought.GetValueOrDefault("recycle/" + Master.I(x, "Id")),
                    crystal_id = Master.I(x, "Id"), crystal_num = 1, pay_type = Master.I(x, "PayType"), pay_value = Master.I(x, "PayValue"), limit_num = 0,
                    need_crystal_list = Needs(x).Select(n => new { crystal_id = n.id, crystal_num = n.num }),
                }),
            };
        };
        r["recycle/trade"] = c =>
        {
            var p = c.P;
            int id = c.Int("recycle_id");
            if (c.Master.Row("master_shopitems", id) is not JsonElement row || !Needs(row).Any()) return new Fail(InvalidRequest);
            if (!Needs(row).All(n => p.Crystals.GetValueOrDefault(n.id) >= n.num) || !Pay(p, Master.I(row, "PayType"), Master.I(row, "PayValue")))
                return new Fail(InvalidRequest);
            foreach (var n in Needs(row)) p.AddCrystal(n.id, -n.num);
            Give(p, id, 1);
            p.Bought["recycle/" + id] = p.Bought.GetValueOrDefault("recycle/" + id) + 1;
            return new { User_info = p.Info() };
        };
    }

    /// <summary>What a deco part has grown since its last harvest, as the client's UserDecopartsData.NowResource reckons
    /// it from master_decoparts (without the outfit bonus): whole batches of NormalHarvestAmount every
    /// NormalHarvestAddingSpeed_s seconds, up to NormalHarvestMaxValue, both scaled by the part's level.</summary>
    static (int item, int amount) Grown(Call c, Deco d)
    {
        if (c.Master.Row("master_decoparts", d.decoparts_id) is not JsonElement m) return (0, 0);
        long max = Master.I(m, "NormalHarvestMaxValue"), lot = Master.I(m, "NormalHarvestAmount"), speed = Master.I(m, "NormalHarvestAddingSpeed_s");
        max += (long)(max * (float)Math.Pow(d.level - 1, 2) * 0.2f);
        speed -= (long)(speed * (d.level - 1) * 0.026f);
        if (max == 0 || lot == 0 || speed <= 0) return (0, 0);
        long pass = Math.Max(0, (long)(DateTime.Now - DateTime.Parse(d.last_harvest_date, CultureInfo.InvariantCulture)).TotalSeconds);
        if (pass * lot > max * speed) pass = max * speed / lot;
        return (Master.I(m, "NormalHarvestItemId"), (int)(pass / speed * lot));
    }

    static object DecoList(IEnumerable<Deco> decos) => decos.Select(d => new
    {
        d.id, d.decoparts_id, d.world_id, d.region, d.reversal, d.position_x, d.position_y, d.level, d.harvest_count_offset, d.last_harvest_date,
    });

    static void Decos(Dictionary<string, Func<Call, object>> r)
    {
        Deco Find(Call c, string key = "id") => c.P.Decos.Find(d => d.id == c.Int(key));
        object Place(Call c)
        {
            var d = Find(c);
            if (d == null) return new Fail(InvalidRequest);
            int map = c.Int("map_id"), world = c.Int("world_id");
            // The squares not yet owned are bought with apples at their rank's price (master_fieldrank), as the client reckons the cost.
            var buy = c.Ints("site").Where(m => !c.P.Fields.Contains(m)).ToList();
            int price = buy.Sum(m => c.Master.Land(world, m) is JsonElement l && c.Master.Row("master_fieldrank", Master.I(l, "FieldRank"), "Rank") is JsonElement r ? Master.I(r, "Price") : 0);
            if (!Pay(c.P, 2, price)) return new Fail(InvalidRequest);
            c.P.Fields.AddRange(buy);
            (d.world_id, d.reversal, d.position_x, d.position_y) = (world, c.Int("reversal"), map / 1000, map % 1000);
            d.region = c.Master.Land(world, map) is JsonElement land ? Master.I(land, "Region") : 0;
            return new { User_info = c.P.Info() };
        }

        r["user/deco/list"] = c => new { DecoList = DecoList(c.P.Decos) };
        r["deco/build"] = Place;
        r["deco/movement"] = Place;
        r["deco/reverse"] = c => { if (Find(c) is Deco d) d.reversal = c.Int("reversal"); return None; };
        r["deco/removal"] = c => { if (Find(c) is Deco d) (d.world_id, d.position_x, d.position_y, d.reversal) = (0, 0, 0, 0); return new { User_info = c.P.Info() }; };
        r["deco/removal/region"] = c =>
        {
            foreach (var d in c.P.Decos.Where(d => d.world_id == c.Int("world_id") && d.region == c.Int("region")))
                (d.world_id, d.position_x, d.position_y, d.reversal) = (0, 0, 0, 0);
            c.P.AddItem(100204, -1);
            return new { User_info = c.P.Info() };
        };
        r["deco/harvest"] = c =>
        {
            foreach (var d in c.P.Decos.Where(d => c.Ints("id_list").Contains(d.id)))
            {
                var (item, amount) = Grown(c, d);
                Give(c.P, item, amount);
                d.last_harvest_date = Now();
            }
            return new { User_info = c.P.Info() };
        };
        // A visitor harvests a friend's placed parts: what each has grown goes to the visitor, the part starts growing again,
        // and it is listed as harvested by this visitor (friend/map's HarvestDecoIdList) until it has grown again.
        r["friend/harvest"] = c =>
        {
            var f = c.Players.ByUserId(c.Str("friend_user_id"));
            if (f == null || f == c.P) return new Fail(FriendNotFind);
            var done = c.P.HarvestedFrom.TryGetValue(f.UserId, out var h) ? h : c.P.HarvestedFrom[f.UserId] = new();
            var got = f.Decos.Where(d => d.world_id != 0 && c.Ints("id_list").Contains(d.id) && Grown(c, d).amount > 0).ToList();
            foreach (var d in got)
            {
                var (item, amount) = Grown(c, d);
                Give(c.P, item, amount);
                d.last_harvest_date = Now();
                done.Add(d.id);
            }
            return new { User_info = f.Info(own: false), HarvestDecoIdList = got.Select(d => d.id).ToArray() };
        };
        r["deco/strengthen"] = c =>
        {
            var p = c.P;
            Deco d = Find(c, "base_id"), m = Find(c, "material_id");
            if (d == null || m == null || m == d) return new Fail(InvalidRequest);
            // The apples, as the client reckons them (DecoPartsUtility.GetNeedAppleNumForStrengthen): rarity² × level × 7 / the material's level.
            JsonElement? row = c.Master.Row("master_decoparts", d.decoparts_id);
            int rarity = row is JsonElement rarityRow ? Master.I(rarityRow, "Rarity") : 0;
            if (!Pay(p, 2, (int)Math.Round(rarity * rarity * d.level * 7f / m.level))) return new Fail(InvalidRequest);
            p.Decos.Remove(m);
            int before = d.level;
            d.level = Math.Min(d.level + m.level, row is JsonElement levelRow ? Master.I(levelRow, "MaxLevel") : int.MaxValue);
            // Deco.level is the level it had: the client adds the material's level itself (DecoPartsStrengthenCheckWindow).
            return new { User_info = p.Info(), Deco = new { d.id, level = before } };
        };
        r["deco/sale"] = c =>
        {
            var p = c.P;
            var sold = p.Decos.Where(d => c.Ints("id_list").Contains(d.id)).ToList();
            if (c.Int("preview") == 0)
            {
                p.Decos.RemoveAll(sold.Contains);
                p.Coins += sold.Sum(d => SalePrice(c, d.decoparts_id) / 2);
            }
            // A part sells for half its shop price, as the client's deco detail (DecoDataDisplay) shows it; none without one.
            return new { User_info = p.Info(), SaleDecoList = sold.Select(d => new { d.id, price = SalePrice(c, d.decoparts_id) / 2 }) };
        };
    }
}
