// Stand-in for the game server's API: one handler per path (`NW*.SetRequestAPI`), grouped by area in Api.*.cs. Each
// answers the fields the client's NW* Response classes read, from the player's record; none rebuilds the real server's
// rules (no drop tables, no balancing). This file holds the shared parts: status numbers, dates, paying and granting.
using System.Globalization;

namespace GameServer;

public static partial class Api
{
    // NetWorkError.ErrorStatus numbers the client defines.
    public const int UiidReject = 1002, NoPayResult = 2090, InvalidRequest = 9700;
    // The friend statuses FriendAPI.FriendApiFailCallback names, numbered as NetWorkError.ErrorStatus numbers them.
    public const int FriendNotFind = 3000, AlreadyFriend = 3001, FriendNotFindApprove = 3002, FriendNotFindInHistory = 3003,
        FriendMax = 3004, TargetFriendMax = 3005;
    // FriendData.Wish states (the client's missing enum; same numbers needed there): button state toward one friend.
    public const int WishReady = 0, WishSend = 1, WishGift = 2, WishRed = 3, WishEnd = 4;
    public const int FriendCountMax = 50;

    static readonly object None = new { };
    static readonly int[] NoInts = Array.Empty<int>();
    static readonly object[] NoList = Array.Empty<object>();

    public static string Now() => Date(DateTime.Now);
    public static string Date(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

    public static void Register(Dictionary<string, Func<Call, object>> r)
    {
        Account(r);
        Board(r);
        Items(r);
        Decos(r);
        Cordes(r);
        Shops(r);
        Friends(r);
        Missions(r);
        Events(r);
    }

    /// <summary>Takes a price in the client's MenuDefs.PaymentType (0 coins, 1 gems: free ones first, 2 apples);
    /// false (and nothing taken) when the player has too little.</summary>
    static bool Pay(Player p, int type, int amount)
    {
        if (amount <= 0) return true;
        switch (type)
        {
            case 0 when p.Coins >= amount: p.Coins -= amount; return true;
            case 1 when p.Gems + p.PaymentGems >= amount:
                int free = Math.Min(p.Gems, amount);
                p.Gems -= free;
                p.PaymentGems -= amount - free;
                return true;
            case 2 when p.Apples >= amount: p.Apples -= amount; return true;
        }
        return false;
    }

    /// <summary>Gives n of item `id`, its kind taken from the id as the client's MenuUtility.GetItemType does.</summary>
    static void Give(Player p, int id, int n)
    {
        if (id < 100001) return;
        if (id == 100001) p.Coins += n;
        else if (id == 100002) p.Apples += n;
        else if (id == 100003) p.Gems += n;
        else if (id == 100061) p.FriendPoint += n;
        else if (id == 100004) p.SetMoves(p.Moves + n);
        else if (id <= 199999) p.AddItem(id, n);
        else if (id <= 399999 || id > 6999999) for (int i = 0; i < n; i++) p.AddDeco(id);
        else if (id <= 899999) p.AddCrystal(id, n);
        else if (!p.Corde.Contains(id)) p.Corde.Add(id);
    }

    /// <summary>Gives a reward in the client's GameDefs.RewardItemType numbering (missions, presents).</summary>
    static void GiveReward(Player p, int category, int id, int count)
    {
        switch (category)
        {
            case 1: p.Coins += count; break;
            case 2: p.Apples += count; break;
            case 3: p.Gems += count; break;
            case 4: p.SetMoves(p.Moves + count); break;
            case 5: p.AddCrystal(id, count); break;
            case 6: p.AddItem(id, count); break;
            case 7: for (int i = 0; i < Math.Max(1, count); i++) p.AddDeco(id); break;
            case 8: if (!p.Corde.Contains(id)) p.Corde.Add(id); break;
            case 10: if (!p.Areas.Contains((id, count))) p.Areas.Add((id, count)); break;        // world id, area level
            case 11: p.HappyPoint += count; break;
            case 12: p.GachaTickets += count; break;
            case 13: p.DiceTickets += count; break;
            case 14: p.FriendPoint += count; break;
            case 15: p.PaymentGems += count; break;
            case 16: if (!p.Worlds.Contains(count)) p.Worlds.Add(count); break;                  // the world is the value, as the client reads it
        }
    }

    /// <summary>The destinations an area opening adds (as the client's AreaAddDistination): the world's cities of each
    /// opened region up to area level `level`, until the region has three.</summary>
    static int[] AreaDestinations(Call c, int world, int level)
    {
        var goals = Goals(c.P, world);
        var added = c.Master.Rows("master_city").Where(x => Master.I(x, "WorldId") == world && Master.I(x, "RegionId") <= level).GroupBy(x => Master.I(x, "RegionId"))
            .SelectMany(g => g.Select(x => Master.I(x, "Id")).Where(id => !goals.Contains(id)).Take(Math.Max(0, 3 - g.Count(x => goals.Contains(Master.I(x, "Id")))))).ToArray();
        goals.AddRange(added);
        return added;
    }

    /// <summary>The notification counts of board/gamedata and board/turnend.</summary>
    static object Batch(Player p) => new
    {
        present = p.Presents.Count(x => x.is_open == 0),
        friend = p.RequestsIn.Count,
        gacha_free = NoList,
    };
}
