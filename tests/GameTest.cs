using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the start does, from its own empty data folder.</summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Each test gets its own temporary data folder, which Dispose deletes.
    /// </summary>
    protected readonly string data = Directory.CreateTempSubdirectory("game-data").FullName;
    protected string cloud;

    protected GameTest()
    {
        // The cloud folder lies inside the data folder, so it is deleted with it; Restart keeps
        // this path, so cloud data survives a restart within one test.
        cloud = Path.Combine(data, "cloud");
        Restart(data);
    }

    /// <summary>A fresh start of the game and the stand-in, as a new process would be.</summary>
    protected void Restart(string dataFolder)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataFolder);
        Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", cloud);
        Engine.Reset();
        // Every settable static field of the game assembly goes back to zero or null, so no
        // singleton or cached value carries over from the last start. Const and readonly fields
        // are skipped because they cannot be set. Open generic types such as Singleton<T> are
        // skipped too, so this loop does not clear their statics.
        foreach (Type t in typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        // A fixed seed makes random draws repeat from run to run.
        UnityEngine.Random.InitState(1);
        Host.Start();
    }

    protected void Do(params string[] commands)
    {
        // Every command must succeed, and the command text is the failure message. The only
        // exception is "click QuitButton", which reports false when the game quits.
        foreach (string c in commands) Assert.True(Host.Execute(c) || c == "click QuitButton", c);
    }

    /// <summary>The line of the screen that starts with the given words, without them.</summary>
    protected string Shown(string item)
    {
        // The trailing colon or space stops "button Mission1" from matching "button Mission10".
        // The first matching line wins.
        string line = Host.Screen().Split('\n').FirstOrDefault(l => l.StartsWith(item + ":") || l.TrimEnd() == item || l.StartsWith(item + " "));
        // Gives null when the item is not on screen, and "" when it stands alone. For example,
        // "text Money: 500" gives "500".
        return line == null ? null : line.Substring(item.Length).TrimStart(':', ' ').TrimEnd();
    }

    protected bool Visible(string item) { return Shown(item) != null; }

    protected void StartMission(int n)
    {
        GameData.instance.gameGotRated = true;
        Do("click PlayButton", "click Mission" + n, "wait 3");
    }

    /// <summary>Plays mission n from the main menu: the car drives through both spots.</summary>
    protected void FinishMission(int n)
    {
        StartMission(n);
        // Eight seconds of gas covers both spots, since the first is reached by 3.5 s and the
        // second by 8 s.
        Do("down Gas", "wait 8");
        Assert.Equal("Completed", Shown("menu"));
    }

    public void Dispose()
    {
        Engine.Reset();
        // A folder that cannot be deleted does not fail a test whose asserts have already passed.
        try { Directory.Delete(data, true); } catch (IOException) { }
    }
}
