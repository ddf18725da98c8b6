// The start: the server stand-in in-process on 127.0.0.1 and the game run by the host (Host.cs) through the title and
// sign-in into GameScene, until the first board turn waits for the dice. Port: --port N, else env GAMESERVER_PORT, else a
// free port. PlayerPrefs and the server's player records are kept in run/ under the repository, so a second run signs
// the same player in again.
using System;
using System.IO;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string repo = FindRepo();
            string data = Path.Combine(repo, "run");
            int i = Array.IndexOf(args, "--port");
            int port = int.TryParse(i >= 0 && i + 1 < args.Length ? args[i + 1] : Environment.GetEnvironmentVariable("GAMESERVER_PORT"), out int p) ? p : 0;

            using var server = GameServer.Server.Start(port, Path.Combine(repo, "Resources"), data);
            server.Log = line => Console.WriteLine("[GameServer] " + line);
            Console.WriteLine("[GameServer] stand-in listening on " + server.Address + "/");
            bool ok = Host.Run(server.HostName, Path.Combine(repo, "Resources"), data, 20000);
            Console.WriteLine(ok ? "[Host] done: at the first board turn" : "[Host] did not reach the first board turn");
            server.Stop();
            return ok ? 0 : 1;
        }

        /// <summary>The repository: the folder holding Resources/ and src/, from the current folder (else the program's) up.</summary>
        public static string FindRepo()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Resources")) && Directory.Exists(Path.Combine(d.FullName, "src"))) return d.FullName;
            return Directory.GetCurrentDirectory();
        }
    }
}
