// Shared helper of the tests: the game booted by the host's Driver on a fresh temporary data dir.
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// The engine stand-in keeps one static world: tests that boot it must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
    public readonly Driver Driver = new Driver();
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "bralavio-test-" + Guid.NewGuid().ToString("N"));
    public readonly string Started;

    public Game() : this(new Dictionary<string, string>())
    {
    }

    public Game(IDictionary<string, string> settings)
    {
        Started = Driver.Start(DataDir, settings);
    }

    public string Do(string line)
    {
        return Driver.Do(line);
    }

    public void Dispose()
    {
        if (!Driver.HasQuit)
        {
            Driver.Do("quit");
        }
        try
        {
            Directory.Delete(DataDir, true);
        }
        catch (IOException)
        {
        }
    }
}
