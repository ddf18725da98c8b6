// Stand-in for the game server's player store: one small in-memory record per player (profile, currencies, moves,
// items, deco parts, outfits, friends, presents, missions), made by `user/entry` and changed by the requests.
namespace GameServer;

public sealed class Deco
{
    public int id, decoparts_id, world_id, region, reversal, position_x, position_y, level = 1, harvest_count_offset;
    public string last_harvest_date = Api.Now();
}

public sealed class Present
{
    public int present_id, category, item_id, count, text_id, present_type, is_open;
    public string message = "", send_date = Api.Now(), limit_date = Api.Date(DateTime.Now.AddDays(30));
}

public sealed class Mission
{
    public int mission_id, achieved, rewarded, current_value, base_value, indicate_new = 1, indicate_notice;
    public string reg_time = Api.Now();
}

public sealed class Effect
{
    public int use_type, item_id, remained_turn;
}

public sealed class Player
{
    public string Uiid, UserId, DisplayId, Password, UserName = "", Mutter = "", CreateDate = Api.Now(), UpdateDate = Api.Now();
    public string LastMovesUpdate = "", LastGoalShuffle = "", Serial, AuthCode;
    public string LoginBonusDate = "";                                    // the day the daily login bonus was last granted
    public int LoginBonusDays;                                             // its days granted, within the current sheet
    public Dictionary<int, string> EventBonusDate = new();                 // per event login-bonus sheet: the day last granted
    public Dictionary<int, int> EventBonusDays = new();                    // per event login-bonus sheet: its days granted
    public HashSet<int> PickupsSeen = new();                               // the login-bonus pickup banners reported seen
    public int Mode, Level = 1, Exp, HappyPoint, HappyPointMax, Coins, Apples, ApplesMax, Gems, PaymentGems;
    public int Moves, MovesMax, DiceTickets, FriendPoint, GachaTickets, TutorialNum, TutorialEnd;
    public int CordeSetId = 1, World = 1, GoodCount, BirthYear, BirthMonth, MonthPay;
    public int DestTurnCount, BlockWay, CheckPointId, CheckPointSolo, CheckPointLaps;
    public int LiliAppearTurn, LiliElapsedTurn, LiliPosition, LiliAppearance, LiliAppearCount;
    public Dictionary<int, int> Positions = new(), CityRank = new();      // per world: map id x*1000+y; per city: rank
    public Dictionary<int, List<int>> Goals = new();                        // per world: destination cities
    public List<int> Fields = new(), Developed = new(), Worlds = new() { 1 }, Corde = new();
    public List<int> PetitSpent = new();                                   // petit squares paid (world * 1000000 + map id) since the last arrival
    public List<int> RecycleLineup = new();                                // the recycle shop's lineup (master_shopitems ids)
    public string RecycleShuffleDate = "";                                 // the day RecycleShuffles counts
    public int RecycleShuffles;
    public string MultiGoal = "";                                          // the co-op window (day and start) whose goal was reached
    public List<(int world, int area)> Areas = new() { (1, 1) };
    public Dictionary<int, int> Items = new(), Crystals = new();
    public Dictionary<string, int> Bought = new();            // "shop/<id>", "gshop/<id>": how many were bought
    public List<Deco> Decos = new();
    public int[][] CordeSets = new int[4][];                 // [0] default wear, [1..3] wears 0..2 (server numbers are 1-based)
    public HashSet<string> Friends = new(), RequestsIn = new(), RequestsOut = new();
    public Dictionary<string, int> Wish = new();             // this player's wish button state toward each friend
    public Dictionary<string, int> Passed = new();           // how often this player's piece passed each other player's on the board
    public List<Present> Presents = new();
    public List<Mission> Missions = new();
    public List<Effect> Effects = new();
    public Dictionary<int, int> EventPoints = new();         // per limited event: its points (items 800000 + event id)
    public HashSet<string> Rewarded = new();                 // the once-only rewards paid: "event/point/<id>", "event/rank/<event>"
    public Dictionary<string, HashSet<int>> HarvestedFrom = new();   // per friend: her parts this player harvested
    public int WeekResultShown;                              // the week whose ranking result was sent
    public bool Reviewed;                                    // the app-review reward was paid
    public Dictionary<int, int> EkidenPoints = new();        // per relay (master_ekiden Id): the points this player cheered
    public string EkidenCheerDate = "";                      // the day of the last cheer
    public HashSet<int> EkidenStorySeen = new();             // the relays whose story and team notice were shown
    [System.Text.Json.Serialization.JsonInclude] int nextId;

    public int NextId() => ++nextId;

    /// <summary>The User_info object: every field any reply's UserInfo class reads (JsonUtility skips the others).</summary>
    public Dictionary<string, object> Info(bool own = true)
    {
        var u = new Dictionary<string, object>
        {
            ["user_id"] = UserId, ["mode"] = Mode, ["display_id"] = DisplayId, ["user_name"] = UserName,
            ["user_level"] = Level, ["exp_point"] = Exp, ["happy_point"] = HappyPoint, ["happy_point_max"] = HappyPointMax,
            ["kitty_coins_num"] = Coins, ["apples_num"] = Apples, ["apples_num_max"] = ApplesMax,
            ["kitty_gems_num"] = Gems, ["payment_gems_num"] = PaymentGems,
            ["movable_count_remain"] = Moves, ["movable_count_max"] = MovesMax, ["dice_ticket_num"] = DiceTickets,
            ["last_movable_count_update"] = LastMovesUpdate,
            ["last_goal_shuffle_date"] = LastGoalShuffle,
            ["current_coordi_no"] = CordeSetId, ["corde_set_id"] = CordeSetId, ["current_world_no"] = World,
            ["friend_point"] = FriendPoint, ["gacha_ticket"] = GachaTickets,
            ["tutorial_num"] = TutorialNum, ["tutorial_end"] = TutorialEnd,
            ["mutter"] = Mutter, ["create_date"] = CreateDate, ["update_date"] = UpdateDate,
        };
        if (own) u["password"] = Password;
        return u;
    }

    /// <summary>An outfit record as friend/profile/search/list send it: SetId 0 = default wear, n = wear n-1.</summary>
    public object CordeInfo(bool setIdAsString) => new
    {
        UserId,
        CordeList = Enumerable.Range(0, 4).Select(i => new { SetId = setIdAsString ? (object)i.ToString() : i, CordeSet = CordeSets[i] ?? new int[10] }),
    };

    /// <summary>Sets the moves left; the recovery clock starts when they drop below the maximum and stops when full.</summary>
    public void SetMoves(int moves)
    {
        Moves = Math.Max(0, moves);
        LastMovesUpdate = Moves >= MovesMax ? "" : LastMovesUpdate == "" ? Api.Now() : LastMovesUpdate;
    }

    /// <summary>The moves that came back with time: one per 300 s since the recovery clock started (the client's
    /// UserProfileData.NUMMOVE_RECOVERY_SECONDS), up to the maximum; the clock keeps the remainder.</summary>
    public void Regen()
    {
        if (Moves >= MovesMax || LastMovesUpdate == "") return;
        var since = DateTime.Parse(LastMovesUpdate, System.Globalization.CultureInfo.InvariantCulture);
        int n = (int)((DateTime.Now - since).TotalSeconds / 300);
        if (n <= 0) return;
        Moves = Math.Min(MovesMax, Moves + n);
        LastMovesUpdate = Moves >= MovesMax ? "" : Api.Date(since.AddSeconds(n * 300));
    }

    public void AddCrystal(int id, int n)
    {
        if (id > 800000) EventPoints[id - 800000] = Math.Max(0, EventPoints.GetValueOrDefault(id - 800000) + n);
        else Crystals[id] = Math.Max(0, Crystals.GetValueOrDefault(id) + n);
    }
    public void AddItem(int id, int n) => Items[id] = Math.Max(0, Items.GetValueOrDefault(id) + n);

    public Deco AddDeco(int partsId)
    {
        var d = new Deco { id = NextId(), decoparts_id = partsId };
        Decos.Add(d);
        return d;
    }
}

/// <summary>All players of this server run, found by the request's uiid or by a player's user id or display id.</summary>
public sealed class Store
{
    readonly List<Player> players = new();
    int made;
    public IReadOnlyList<Player> All => players;

    public Player ByUiid(string uiid) => string.IsNullOrEmpty(uiid) ? null : players.Find(p => p.Uiid == uiid);
    public Player ByUserId(string id) => players.Find(p => p.UserId == id);
    public Player ByDisplayId(string id) => players.Find(p => p.DisplayId == id);

    /// <summary>The file the records are kept in across runs (null: memory only).</summary>
    public string FilePath { get; private set; }
    static readonly System.Text.Json.JsonSerializerOptions FileFormat = new() { IncludeFields = true };

    /// <summary>Keeps the records in this file: reads those already there; Save writes them back.</summary>
    public void KeepIn(string path)
    {
        FilePath = path;
        if (File.Exists(path)) players.AddRange(System.Text.Json.JsonSerializer.Deserialize<List<Player>>(File.ReadAllText(path), FileFormat));
        made = players.Select(p => int.Parse(p.UserId) - 100000).DefaultIfEmpty(0).Max();
    }

    public void Save()
    {
        if (FilePath == null) return;
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(players, FileFormat));
    }

    /// <summary>`user/entry`: a new player at level 1, in world 1, with full moves (20, as the client's own new profile,
    /// unless the master data says otherwise) and some coins and gems; its position is its world's start square until it moves.</summary>
    public Player Create(string uiid, string name, int[] defaultCorde, int mode)
    {
        players.RemoveAll(p => p.Uiid == uiid);
        int n = ++made;
        var wear = defaultCorde is { Length: > 0 } ? defaultCorde : new int[10];
        var p = new Player
        {
            Uiid = uiid, UserId = (100000 + n).ToString(), DisplayId = (100000000 + n).ToString(), Password = Guid.NewGuid().ToString("N"),
            UserName = name ?? "", Mode = mode, Coins = 1000, Gems = 50, Moves = 20, MovesMax = 20,
        };
        for (int i = 0; i < 4; i++) p.CordeSets[i] = (int[])wear.Clone();
        p.Corde.AddRange(wear.Where(x => x > 0).Distinct());
        players.Add(p);
        return p;
    }
}
