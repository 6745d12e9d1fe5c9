// Stand-in of the game's HTTP server: `--port N [--dir DIR] [--restore SECONDS]` (the time an arena try takes to
// come back), then it answers on http://127.0.0.1:N/ until stopped.
using System;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        int port = 0;
        string dir = null;
        int restore = 0;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port))
            {
                i++;
            }
            else if (args[i] == "--dir" && i + 1 < args.Length)
            {
                dir = args[++i];
            }
            else if (args[i] == "--restore" && i + 1 < args.Length && int.TryParse(args[i + 1], out restore) && restore > 0)
            {
                i++;
            }
            else
            {
                port = 0;
                break;
            }
        }
        if (port <= 0)
        {
            Console.Error.WriteLine("usage: GameServer --port N [--dir DIR] [--restore SECONDS]");
            return 2;
        }
        GameServer server = new GameServer(port, dir);
        if (restore > 0)
        {
            server.TriesRestoreSeconds = restore;
        }
        server.Start();
        Console.WriteLine("game server stand-in on " + server.Url + (dir == null ? " (in memory)" : " (kept in " + dir + ")") + "; Ctrl+C stops it");
        ManualResetEvent stop = new ManualResetEvent(false);
        Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
        stop.WaitOne();
        server.Stop();
        return 0;
    }
}
