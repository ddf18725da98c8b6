// Stand-in for the game's server, as a program: `GameServer [--port N] [--resources DIR]` (or env GAMESERVER_PORT,
// GAMESERVER_RESOURCES; default port 18080) listens on http://127.0.0.1:N/ until stopped (Ctrl+C or SIGTERM).
namespace GameServer;

public static class Program
{
    public static int Main(string[] args)
    {
        using var server = Server.StartFromSettings(args);
        server.Log = line => Console.WriteLine("[GameServer] " + line);
        Console.WriteLine($"[GameServer] stand-in listening on {server.Address}/ (data: {server.Master.Dir ?? "none"})");
        var stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.Set();
        stop.Wait();
        return 0;
    }
}
