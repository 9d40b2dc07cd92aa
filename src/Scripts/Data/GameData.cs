/*
 * A singleton that holds player progress and settings and mirrors them into PlayerPrefs. Awake
 * loads the persisted values, starts a ten-minute repeating check that tops coins up once a day,
 * and passes the no-ads flag to the loading screen. Money and coin changes are written at once,
 * while Save writes the rest together. The mutating methods end in GameDataChanged so that
 * listeners can refresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WelbeVel.Serialize;
using WelbeVel;

public class GameData : Singleton<GameData>{
    [Header("GamePlay")]
    public CarPlayer[] cars;
    public int currentCarNumber = 0;
    public string highScorePrefix;

    [Header("Controls")]
    public int invertControls;
    public bool vibration;

    [Header("Account")]
    public int totalmoney;
    public Action gameDataChanged; // Called when any value is changed

    public bool noAds;

    private long freeCoinsDate;
    private long randomCoinDate;
    private int rateMeCount;
    public bool gameGotRated;
    public bool freePlay;

    public int lastMission;
    public int lastLevel;
    public int buttonID;

    private int _totalCoints = 5;
    public int totalCoins {
        get {
            return _totalCoints;
        }
        set {
            // Negative values clamp to 0. Each assignment persists the value under the key
            // totalCoints and notifies listeners, including the assignment that Load makes.
            _totalCoints = Mathf.Max(value, 0);
            PlayerPrefs.SetInt("totalCoints", _totalCoints);
            GameDataChanged();
        }
    }

	[Header("Names")]
	public string mainMenuSceneName = "MainMenu";
	public string gameSceneName = "ParkingGame";
    public string bonusLevelName = "BonusLevel";

    public List<int> purchasedCars = new List<int>();
    public void SetCar(int value) {
        currentCarNumber = value;
        GameDataChanged();
    }

    public void AddMoney(int value) {
        totalmoney += value;
        totalmoney = Mathf.Max(totalmoney, 0);
        PlayerPrefs.SetInt("totalmoney", totalmoney);
        GameDataChanged();
    }
    public void GameDataChanged() {
        if (gameDataChanged != null) {
            gameDataChanged();
        }
    }
    protected override void Awake() {
        base.Awake();
        Load();
        // The check runs at once and then every 600 seconds, so during a session a daily top-up
        // can arrive up to ten minutes late.
        InvokeRepeating("GetFreeCoints", 0, 600);
        LoadingScreen.instance.EnableAd = !noAds;
    }

    private void GetFreeCoints() {
        // ToFileTime counts 100 ns ticks, the same unit as TimeSpan ticks, so the sum lands one
        // day later. A missing date loads as 0, so the first check grants. The grant only raises
        // coins to 3; a player holding 3 or more gets nothing, but the timer still resets.
        if(freeCoinsDate + (24 * TimeSpan.TicksPerHour) < DateTime.Now.ToFileTime()) {
            freeCoinsDate = DateTime.Now.ToFileTime();
            PlayerPrefs.SetString("freeCoinsDate", freeCoinsDate.ToString());
            if(totalCoins < 3) {
                totalCoins = 3;
            }
        }
    }

    public bool LastTimeFreeCoin() {
        // Free coins come at most once an hour, and none are offered once the balance reaches 80.
        if (randomCoinDate + (TimeSpan.TicksPerHour) < DateTime.Now.ToFileTime() && totalCoins < 80) {
            return true;
        }
        return false;
    }

    public void AddFreeCoin(int amount) {
        randomCoinDate = DateTime.Now.ToFileTime();
        PlayerPrefs.SetString("randomCoinDate", randomCoinDate.ToString());
        totalCoins += amount;
    }

    public void Load() {
        // A null deserialization result falls back to an empty list.
        purchasedCars = SerializeToString.XmlDeserializeFromString<List<int>>(PlayerPrefs.GetString("PurchasedCars")) ?? new List<int>();
        currentCarNumber = PlayerPrefs.GetInt("currentCarNumber", 0);
        invertControls = PlayerPrefs.GetInt("invertControls", 0);
        totalmoney = PlayerPrefs.GetInt("totalmoney", 0);
        noAds = PlayerPrefs.GetInt("noAds", 0) == 1 ? true : false;
        totalCoins = PlayerPrefs.GetInt("totalCoints", 5);
        // TryParse leaves 0 on failure, which lets both time checks pass immediately.
        long.TryParse(PlayerPrefs.GetString("freeCoinsDate", string.Empty), out freeCoinsDate);
        long.TryParse(PlayerPrefs.GetString("randomCoinDate", string.Empty), out randomCoinDate);
        // Vibration is stored as a bool string and defaults to on.
        bool.TryParse(PlayerPrefs.GetString("vibration", bool.TrueString), out vibration);
        gameGotRated = PlayerPrefs.GetInt("gameGotRated", 0) == 1 ? true : false;
        GameDataChanged();
    }
    public void Save() {
        PlayerPrefs.SetString("PurchasedCars", SerializeToString.XmlSerializeToString(purchasedCars));
        PlayerPrefs.SetInt("currentCarNumber", currentCarNumber);
        PlayerPrefs.SetInt("invertControls", invertControls);
        PlayerPrefs.SetInt("totalmoney", totalmoney);
        // Convert.ToInt32 writes 1 or 0, which matches the == 1 test in Load. The two coin dates
        // are not written here; they are saved whenever they change.
        PlayerPrefs.SetInt("noAds", Convert.ToInt32(noAds));
        PlayerPrefs.SetInt("totalCoints", totalCoins);
        PlayerPrefs.SetString("vibration", vibration.ToString());
        PlayerPrefs.SetInt("gameGotRated", Convert.ToInt32(gameGotRated));
        GameDataChanged();
    }

    public bool GetBonusLevel(int butID) {
        // Completed bonus levels are stored per button id as 1 under levelbonus plus the id; any
        // other value reads as not completed.
        bool result = PlayerPrefs.GetInt(string.Format("levelbonus{0}", butID),0) == 1 ? true : false;
        Debug.LogError("im loading this: " + butID + " result: " + result);
        return result;
    }
    public void SaveCompletedBonuslevel(int butID) {
        PlayerPrefs.SetInt(string.Format("levelbonus{0}", butID), 1);
        Debug.LogError("im saving this: " + butID);
    }
}
