// Shared helper of the tests: the game booted by the host's Driver on a fresh temporary data dir.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using Xunit;

// The engine stand-in keeps one static world: tests that boot it must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
    // One folder for the whole run: the game caches its data path at the first read
    // (GtkEggs.Core.ApplicationPath), so each start empties it instead of taking a new one.
    public static readonly string DataDir = Path.Combine(Path.GetTempPath(), "bralavio-test-" + Environment.ProcessId);
    public readonly Driver Driver = new Driver();
    public readonly string Started;

    static Game()
    {
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => Wipe();
    }

    public Game() : this(new Dictionary<string, string>(), false)
    {
    }

    // keepSave: start again on the save the last game left (a second start of the same player).
    public Game(IDictionary<string, string> settings, bool keepSave)
    {
        if (!keepSave)
        {
            Wipe();
        }
        Started = Driver.Start(DataDir, settings);
    }

    public string Do(string line)
    {
        return Driver.Do(line);
    }

    // Start and log in; a new account creates its role (the man, named name) on the way.
    public void LogIn(string name)
    {
        Do("click satrtGameBtn");
        if (Do("show").Contains("CreateRoleWindow"))
        {
            Do("tap nan");
            Do("type nameInput " + name);
            Do("click createRoleBtn");
        }
        Do("wait 200");
    }

    // The first row of a table the local server keeps (player, goods, ...).
    public static JsonData Saved(string table)
    {
        JsonData rows = JsonMapper.ToObject(File.ReadAllText(Path.Combine(DataDir, table + ".txt")));
        return rows.IsArray ? rows[0] : rows;
    }

    // Sets fields of the saved player row (a game started with keepSave then plays on that save).
    public static void SetPlayer(params (string field, int value)[] fields)
    {
        SetPlayer(DataDir, fields);
    }

    // The same on another player's data folder.
    public static void SetPlayer(string dataDir, params (string field, int value)[] fields)
    {
        string path = Path.Combine(dataDir, "player.txt");
        JsonData rows = JsonMapper.ToObject(File.ReadAllText(path));
        JsonData row = rows.IsArray ? rows[0] : rows;
        foreach ((string field, int value) in fields)
        {
            row[field] = value;
        }
        File.WriteAllText(path, rows.ToJson());
    }

    // A new player named name, logged in again on a save with the given fields (level, newstep, ...).
    public static Game LoggedIn(string name, IDictionary<string, string> settings, params (string field, int value)[] fields)
    {
        using (Game first = new Game(settings, false))
        {
            first.LogIn(name);
        }
        SetPlayer(fields);
        Game game = new Game(settings, true);
        game.LogIn(name);
        return game;
    }

    public void Dispose()
    {
        if (!Driver.HasQuit)
        {
            Driver.Do("quit");
        }
    }

    static void Wipe()
    {
        try
        {
            Directory.Delete(DataDir, true);
        }
        catch (IOException)
        {
        }
    }
}
