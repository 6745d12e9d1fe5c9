// Host standing in for the Unity player: `[--data DIR] [--set KEY=VALUE]...`, then one command a line from stdin.
using System;
using System.Collections.Generic;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "save");
        Dictionary<string, string> settings = new Dictionary<string, string>();
        for (int i = 0; i < args.Length; i++)
        {
            int eq = i + 1 < args.Length ? args[i + 1].IndexOf('=') : -1;
            if (args[i] == "--data" && i + 1 < args.Length)
            {
                data = Path.GetFullPath(args[++i]);
            }
            else if (args[i] == "--set" && eq > 0)
            {
                settings[args[i + 1].Substring(0, eq)] = args[++i].Substring(eq + 1);
            }
            else
            {
                Console.Error.WriteLine("usage: Player [--data DIR] [--set KEY=VALUE]...");
                return 2;
            }
        }
        Driver driver = new Driver();
        string said = driver.Start(data, settings);
        if (said.Length > 0)
        {
            Console.WriteLine(said);
        }
        Console.WriteLine("ready (data: " + data + "); commands: click PATH, press PATH, release PATH, drag PATH DX DY, type PATH TEXT, tap NAME, show [PATH], wait N, focus on|off, quit");
        while (!driver.HasQuit)
        {
            string line = Console.ReadLine();
            // When stdin ends, the host quits as though quit had been typed, so OnApplicationQuit
            // still reaches the objects.
            string answer = driver.Do(line ?? "quit");
            if (answer.Length > 0)
            {
                Console.WriteLine(answer);
            }
        }
        return 0;
    }
}
