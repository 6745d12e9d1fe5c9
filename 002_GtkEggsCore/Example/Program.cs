// Example of GtkEggs.Core: the hidden feature opens on the 100th press; Open() locks it again.
using System;
using System.IO;
using GtkEggs.Core;

public static class Program
{
    public static void Main()
    {
        UnityEngine.EngineLoop.Reset(Path.Combine(Path.GetTempPath(), "GtkEggsExample"));
        GtkEggsManager eggs = GtkEggsManager.Instance;
        for (int i = 1; i <= 100; i++)
        {
            eggs.TouchButtom();
            if (i >= 99)
            {
                Console.WriteLine("after " + i + " presses: opened=" + eggs.IsOpened);
            }
        }
        eggs.Open();
        Console.WriteLine("after Open(): opened=" + eggs.IsOpened);
        Console.WriteLine("ApplicationPath.dataPath: " + ApplicationPath.dataPath);
    }
}
