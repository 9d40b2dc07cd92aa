// Stand-in for Stan's Assets "iOS Native" iCloud: the cloud is the folder GAME_CLOUD_DIR
// (default: "cloud" in GAME_DATA_DIR) that keeps keyed data and saved games across runs.
// Answers come on a later frame, as the real service's do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class ISN_Singleton<T> where T : new()
{
    static T instance;
    public static T Instance { get { if (instance == null) instance = new T(); return instance; } }
}

public class ISN_Result
{
    public ISN_Result(bool succeeded) { IsSucceeded = succeeded; }
    public bool IsSucceeded { get; private set; }
}

public class iCloudData
{
    public iCloudData(string key, byte[] bytes) { this.key = key; bytesValue = bytes; }
    public string key { get; private set; }
    public byte[] bytesValue { get; private set; }
    public bool IsEmpty { get { return bytesValue == null || bytesValue.Length == 0; } }
}

public class iCloudManager : ISN_Singleton<iCloudManager>
{
    public static event Action<ISN_Result> OnCloudInitAction;
    public static event Action<iCloudData> OnCloudDataReceivedAction;

    internal static string Folder(string sub)
    {
        string dir = Environment.GetEnvironmentVariable("GAME_CLOUD_DIR");
        if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Application.persistentDataPath, "cloud");
        dir = Path.Combine(dir, sub);
        Directory.CreateDirectory(dir);
        return dir;
    }
    internal static void Reset() { OnCloudInitAction = null; OnCloudDataReceivedAction = null; ISN_GameSaves.Reset(); }

    /// <summary>
    /// Init always reports success here, on a later frame; the real iCloud init can report a failed
    /// result.
    /// </summary>
    public void init() { Engine.Later(() => OnCloudInitAction?.Invoke(new ISN_Result(true))); }
    public void requestDataForKey(string key)
    {
        string file = Path.Combine(Folder("data"), key);
        byte[] bytes = File.Exists(file) ? File.ReadAllBytes(file) : null;
        Engine.Later(() => OnCloudDataReceivedAction?.Invoke(new iCloudData(key, bytes)));
    }
    public void setData(string key, byte[] val) { File.WriteAllBytes(Path.Combine(Folder("data"), key), val ?? new byte[0]); }
}

public class GK_SaveResult : ISN_Result
{
    public GK_SaveResult(bool succeeded) : base(succeeded) { }
}

public class GK_SavedGame
{
    readonly string file;
    internal GK_SavedGame(string file) { this.file = file; Name = Path.GetFileName(file); }
    public string Name { get; private set; }
    public byte[] Data { get; private set; }
    public event Action<GK_SaveDataLoaded> ActionDataLoaded;
    public void LoadData()
    {
        Data = File.ReadAllBytes(file);
        Engine.Later(() => ActionDataLoaded?.Invoke(new GK_SaveDataLoaded(this)));
    }
}

public class GK_SaveDataLoaded
{
    internal GK_SaveDataLoaded(GK_SavedGame game) { SavedGame = game; }
    public GK_SavedGame SavedGame { get; private set; }
}

public class GK_FetchResult
{
    internal GK_FetchResult(List<GK_SavedGame> games) { SavedGames = games; }
    public List<GK_SavedGame> SavedGames { get; private set; }
}

public class ISN_GameSaves : ISN_Singleton<ISN_GameSaves>
{
    public static event Action<GK_FetchResult> ActionSavesFetched;
    public static event Action<GK_SaveResult> ActionGameSaved;
    internal static void Reset() { ActionSavesFetched = null; ActionGameSaved = null; }

    public void FetchSavedGames()
    {
        var games = Directory.GetFiles(iCloudManager.Folder("saves")).OrderBy(f => f).Select(f => new GK_SavedGame(f)).ToList();
        Engine.Later(() => ActionSavesFetched?.Invoke(new GK_FetchResult(games)));
    }
    public void SaveGame(byte[] data, string name)
    {
        // Saving always reports success here, while GameKit can report a failed save.
        File.WriteAllBytes(Path.Combine(iCloudManager.Folder("saves"), name), data);
        Engine.Later(() => ActionGameSaved?.Invoke(new GK_SaveResult(true)));
    }
}
