// Stand-in for the game server's account paths: address, registration, login, profile, birthday, hand-over, payments
// (refused: nothing is paid here) and the debug cheats.
using System.Text.Json;

namespace GameServer;

public static partial class Api
{
    static void Account(Dictionary<string, Func<Call, object>> r)
    {
        r["location"] = c => new { Location = c.Server.Address };
        r["maintenance/check"] = c => new { IsRegisted = c.P != null };
        r["quick/sdk/quick/check/user"] = c => None;
        r["user/entry"] = c =>
        {
            var p = c.Players.Create(c.Str("uiid"), c.Str("user_name"), c.Ints("default_corde"), c.Int("mode"));
            // Moves: the level's Stamina in master_player_level (rows are levels 1, 2, ...), else the client's own default.
            if (c.Master.Rows("master_player_level").FirstOrDefault() is { ValueKind: JsonValueKind.Object } level && Master.I(level, "Stamina") > 0)
                p.Moves = p.MovesMax = Master.I(level, "Stamina");
            // A town to start (the stand-in has no tutorial gift table): three of each master_decoparts part, and apples for land.
            foreach (var deco in c.Master.Rows("master_decoparts")) for (int i = 0; i < 3; i++) p.AddDeco(Master.I(deco, "Id"));
            p.Apples = p.ApplesMax = 500;
            // The hair and faces offered at sign-up (master_corde UseInitReg) are all the player's, to switch later in the profile.
            foreach (var corde in c.Master.Rows("master_corde").Where(x => Master.I(x, "UseInitReg") == 1)) if (!p.Corde.Contains(Master.I(corde, "Id"))) p.Corde.Add(Master.I(corde, "Id"));
            var u = p.Info(own: false);
            u["current_coordi_no"] = p.CordeSetId - 1;          // NetworkRequestInitReg stores it as the wear index as is
            return new { User_info = u };
        };
        r["user/login"] = c => new { c.P.GoodCount, User_info = c.P.Info(), DateTime = Now(), Bonus30Diff = 0 };
        // A name another player already holds is refused (NameSettingWindow then clears its field).
        r["user/name/check"] = c => c.Players.All.Any(x => x != c.P && x.UserName == c.Str("user_name")) ? new Fail(InvalidRequest) : (object)new { Reason = "" };
        r["user/name/change"] = c => { c.P.UserName = c.Str("user_name"); return new { Reason = "" }; };
        r["user/mutter/change"] = c => { c.P.Mutter = c.Str("mutter"); return None; };
        r["tutorial/end"] = c => { c.P.TutorialEnd = 1; return None; };
        r["user/diamond/breakdown"] = c => new { FreeGem = c.P.Gems, PaymentGem = c.P.PaymentGems };
        r["gshop/birthday/set"] = c => { c.P.BirthYear = c.Int("year"); c.P.BirthMonth = c.Int("month"); return None; };
        r["gshop/birthday/check"] = c =>
        {
            var p = c.P;
            var now = DateTime.Now;
            int age = p.BirthYear > 0 ? now.Year - p.BirthYear - (now.Month < p.BirthMonth ? 1 : 0) : 0;
            return new { BirthYear = p.BirthYear, BirthdMonth = p.BirthMonth, Age = age, Total = p.MonthPay };
        };

        // Hand-over: the old device makes a code; the new device shows whose it is, then takes the account over.
        r["device/change/create/serial"] = c => new { Serial = c.P.Serial = Guid.NewGuid().ToString("N")[..8].ToUpperInvariant() };
        r["device/change/confirmation"] = c =>
        {
            var t = c.Players.ByDisplayId(c.Str("display_id"));
            // Not found: an empty user, which TransportTopWindow takes as "not found".
            return new { User_info = t != null && t.Serial == c.Str("serial_code") ? t.Info(own: false) : new Dictionary<string, object> { ["user_name"] = "", ["user_level"] = 0 } };
        };
        r["device/change/input/serial"] = c =>
        {
            var t = c.Players.ByDisplayId(c.Str("display_id"));
            if (t == null || t.Serial == null || t.Serial != c.Str("serial_code")) return new Fail(InvalidRequest);
            if (c.P != null && c.P != t) c.P.Uiid = null;
            t.Uiid = c.Str("uiid");
            t.Serial = null;
            return None;
        };
        r["clientChange.php"] = c => new { auth_code = c.P.AuthCode = Guid.NewGuid().ToString("N")[..12] };
        r["initChange.php"] = c =>
        {
            var t = c.Players.All.FirstOrDefault(x => x.AuthCode != null && x.AuthCode == c.Str("auth_code"));
            if (t == null) return new Fail(InvalidRequest);
            if (c.P != null && c.P != t) c.P.Uiid = null;
            t.Uiid = c.Str("uiid");
            t.AuthCode = null;
            return new { User_info = t.Info(own: false) };
        };
        r["profChange.php"] = c =>
        {
            if (int.TryParse(c.Str("current_world_no"), out int w) && w > 0) c.P.World = w;
            return new { User_info = c.P.Info() };
        };

        // Payments: no store or payment provider can confirm anything here, so every check answers "no payment".
        r["quick/sdk/check/quick/pay"] = c => new Fail(NoPayResult);
        r["purchase/android"] = c => new Fail(NoPayResult);
        r["purchase/au"] = c => new Fail(NoPayResult);
        r["debug/purchase"] = c => new Fail(NoPayResult);

        // Debug menu cheats (DebugMenu, GameMoneyShopWindow).
        r["kittygems/set"] = c => { c.P.Gems = c.Int("kitty_gems_num"); return new { User_info = c.P.Info() }; };
        r["debug/addcoin"] = c => { c.P.Coins += c.Int("coin"); return new { User_info = new { add_coin_num = c.Int("coin") } }; };
        r["debug/allharvest"] = c => None;
        r["debug/areaopen"] = c =>
        {
            var a = (c.Int("world_id"), c.Int("area_no"));
            if (!c.P.Areas.Contains(a)) c.P.Areas.Add(a);
            return None;
        };
    }
}
