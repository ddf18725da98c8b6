// Stand-in for the game server's friend paths: requests between two players' records (sent, accepted, refused,
// cancelled), friend lists and profiles, likes, visits, and dice wishes.
namespace GameServer;

public static partial class Api
{
    /// <summary>FriendAPI.UserStatus: 0 not friends, 1 friends, 2 they asked me (waiting for my approval), 3 I asked them.</summary>
    static int FriendStatus(Player me, Player t) =>
        me.Friends.Contains(t.UserId) ? 1 : me.RequestsIn.Contains(t.UserId) ? 2 : me.RequestsOut.Contains(t.UserId) ? 3 : 0;

    static object FriendInfo(Player me, Player f) => new
    {
        user_id = f.UserId, user_name = f.UserName, user_level = f.Level, happy_point = f.HappyPoint, happy_point_max = f.HappyPointMax,
        kitty_coins_num = f.Coins, friend_point = f.FriendPoint, corde_set_id = f.CordeSetId, current_world_no = f.World,
        mutter = f.Mutter, update_date = f.UpdateDate, last_login = f.UpdateDate, good_count = f.GoodCount,
        wish = me.Wish.GetValueOrDefault(f.UserId, WishReady), is_new = false, interaction_count = 0,
    };

    /// <summary>friend/profile and friend/search: one player's profile as seen by another.</summary>
    static object Profile(Player me, Player t) => new
    {
        User_info = new[] { t.Info(own: false) }, fame = "", good_count = t.GoodCount, goodEnable = true,
        FriendStatus = FriendStatus(me, t), InteractionCount = 0, HappyPointList = new[] { t.HappyPoint },
        Corde = new[] { t.CordeInfo(setIdAsString: true) },
    };

    static int RestSend(Player p) => Math.Max(0, FriendCountMax - p.Wish.Values.Count(w => w == WishSend));

    static void Friends(Dictionary<string, Func<Call, object>> r)
    {
        Player Other(Call c) { var t = c.Players.ByUserId(c.Str("friend_user_id")); return t == c.P ? null : t; }

        r["friend/list"] = c =>
        {
            var p = c.P;
            var friends = p.Friends.Select(c.Players.ByUserId).Where(f => f != null).ToList();
            var ins = p.RequestsIn.Select(c.Players.ByUserId).Where(f => f != null).ToList();
            var outs = p.RequestsOut.Select(c.Players.ByUserId).Where(f => f != null).ToList();
            return new
            {
                Friends = friends.Select(f => FriendInfo(p, f)), Requests = ins.Select(f => FriendInfo(p, f)), Sends = outs.Select(f => FriendInfo(p, f)),
                Cordes = friends.Concat(ins).Concat(outs).Distinct().Select(f => f.CordeInfo(setIdAsString: true)),
                TodaySend = FriendCountMax - RestSend(p), TodaySendMax = FriendCountMax,
                FriendCount = friends.Count, FriendCountMax, TabNew = new[] { false, ins.Count > 0, false },
            };
        };
        r["friend/profile"] = c => c.Players.ByUserId(c.Str("friend_user_id")) is Player t ? Profile(c.P, t) : new Fail(FriendNotFind);
        r["friend/search"] = c => c.Players.ByDisplayId(c.Str("friend_user_id")) is Player t && t != c.P ? Profile(c.P, t) : new Fail(FriendNotFind);
        r["friend/request"] = c =>
        {
            var (p, t) = (c.P, Other(c));
            if (t == null) return new Fail(FriendNotFind);
            if (p.Friends.Contains(t.UserId)) return new Fail(AlreadyFriend);
            if (p.Friends.Count >= FriendCountMax) return new Fail(FriendMax);
            if (t.Friends.Count >= FriendCountMax) return new Fail(TargetFriendMax);
            p.RequestsOut.Add(t.UserId);
            t.RequestsIn.Add(p.UserId);
            return None;
        };
        r["friend/request/accept"] = c =>
        {
            var (p, t) = (c.P, Other(c));
            if (t == null || !p.RequestsIn.Contains(t.UserId)) return new Fail(FriendNotFindApprove);
            if (p.Friends.Count >= FriendCountMax) return new Fail(FriendMax);
            if (t.Friends.Count >= FriendCountMax) return new Fail(TargetFriendMax);
            p.RequestsIn.Remove(t.UserId); p.RequestsOut.Remove(t.UserId); t.RequestsIn.Remove(p.UserId); t.RequestsOut.Remove(p.UserId);
            p.Friends.Add(t.UserId);
            t.Friends.Add(p.UserId);
            return None;
        };
        r["friend/request/refusal"] = c =>
        {
            var (p, t) = (c.P, Other(c));
            if (t == null || !p.RequestsIn.Remove(t.UserId)) return new Fail(FriendNotFindApprove);
            t.RequestsOut.Remove(p.UserId);
            return None;
        };
        r["friend/request/cancel"] = c =>
        {
            var (p, t) = (c.P, Other(c));
            if (t == null || !p.RequestsOut.Remove(t.UserId)) return new Fail(FriendNotFindInHistory);
            t.RequestsIn.Remove(p.UserId);
            return None;
        };
        r["friend/removal"] = c =>
        {
            var (p, t) = (c.P, Other(c));
            if (t == null || !p.Friends.Remove(t.UserId)) return new Fail(FriendNotFind);
            t.Friends.Remove(p.UserId);
            p.Wish.Remove(t.UserId);
            t.Wish.Remove(p.UserId);
            return None;
        };

        // A like: the liked player's good count goes up, and both get a friend point.
        r["friend/good"] = c =>
        {
            var (p, t) = (c.P, Other(c));
            if (t == null) return new Fail(FriendNotFind);
            t.GoodCount++;
            t.FriendPoint++;
            p.FriendPoint++;
            return new { Friend_point = 1 };
        };
        r["friend/map"] = c =>
        {
            var t = Other(c);
            if (t == null) return new Fail(FriendNotFind);
            int at = t.Positions.TryGetValue(t.World, out int m) ? m : 0;
            // Her parts this visitor harvested that have not grown anything since.
            var harvested = c.P.HarvestedFrom.TryGetValue(t.UserId, out var h) ? t.Decos.Where(d => h.Contains(d.id) && Grown(c, d).amount == 0).Select(d => d.id).ToArray() : NoInts;
            return new { IsFriend = c.P.Friends.Contains(t.UserId) ? 1 : 0, FriendMapId = at, FriendInfo = t.Info(own: false), HarvestDecoIdList = harvested, DecoList = DecoList(t.Decos) };
        };

        // Dice wishes: I ask a friend (SEND for me, RED for them), they grant it (GIFT for me), I take one move.
        r["friend/wish/request"] = c =>
        {
            var (p, t) = (c.P, Other(c));
            if (t == null || !p.Friends.Contains(t.UserId)) return new Fail(FriendNotFind);
            p.Wish[t.UserId] = WishSend;
            t.Wish[p.UserId] = WishRed;
            return new { ButtonStatus = WishSend, RestSend = RestSend(p) };
        };
        r["friend/wish/accept"] = c =>
        {
            var (p, t) = (c.P, Other(c));
            if (t == null || p.Wish.GetValueOrDefault(t.UserId) != WishRed) return new Fail(FriendNotFindApprove);
            p.Wish[t.UserId] = WishEnd;
            t.Wish[p.UserId] = WishGift;
            return new { ButtonStatus = WishEnd, RestSend = RestSend(p), Reward = NoList, Present = NoList };
        };
        r["friend/wish/get/dice"] = c =>
        {
            var (p, t) = (c.P, Other(c));
            if (t == null || p.Wish.GetValueOrDefault(t.UserId) != WishGift) return new Fail(FriendNotFindApprove);
            p.Wish[t.UserId] = WishEnd;
            p.SetMoves(p.Moves + 1);
            return new { RestSend = RestSend(p), ButtonStatus = WishEnd, User_info = p.Info() };
        };
    }
}
