/*
 * Tests play through the game's menus and levels with the GameTest command helpers. They set
 * GameData, PlayerPrefs or car fields directly to skip long play. Restart(data) boots a fresh game
 * over the same data folder to prove what was saved. Several tests also build loose GameObjects
 * and step single frames to check individual components.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of the game, run through the start's scenes as a player would.
public class JobTests : GameTest
{
    /// <summary>
    /// Captures everything written to the console during the action. finally restores the previous
    /// writer even when an assertion inside fails, so later tests still print normally.
    /// </summary>
    static string Printed(Action action)
    {
        TextWriter old = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try { action(); }
        finally { Console.SetOut(old); }
        return text.ToString();
    }

    void CompleteLevelZero(int missions)
    {
        // Missions are indexed from 0, so a count of 4 completes missions 1 to 4 of the first
        // level and leaves mission 5 as the next one.
        for (int i = 0; i < missions; i++) LevelManager.instance.CompleteMission(0, i, 10, 50);
    }

    [Fact]
    public void EscapeShowsTheQuitMenuAndQuitSavesTheGame()
    {
        Do("wait 3", "click PlayButton");
        Assert.Equal("Missions", Shown("text MenuTitle"));
        Do("click MissionsBack");
        Assert.Equal("Main", Shown("menu"));
        Assert.False(Visible("button QuitButton"));
        Do("key Escape");
        Assert.True(Visible("button QuitButton"));
        GameData.instance.totalmoney = 700;
        // Quitting makes Host.Execute report false. The money set just before must then already be
        // in PlayerPrefs, which proves that quitting saved it.
        Assert.False(Host.Execute("click QuitButton"));
        Assert.Equal(700, PlayerPrefs.GetInt("totalmoney", 0));
    }

    [Fact]
    public void MissionSelectOpensOnlyUnlockedMissions()
    {
        Do("wait 3", "click PlayButton");
        // An empty button state means clickable and "off" means locked, so on a fresh save only
        // the first mission is open.
        Assert.Equal("", Shown("button Mission1"));
        for (int i = 2; i <= 12; i++) Assert.Equal("off", Shown("button Mission" + i));
        Assert.Equal("3", Shown("text Stars1"));
        for (int i = 1; i <= 4; i++) Assert.Equal("off", Shown("button Bonus" + i));
        // Clicking a locked mission must not leave the menu scene.
        Do("click Mission2");
        Assert.Equal("MainMenu", Engine.SceneName);
        Do("click MissionsBack", "click PlayButton");
        // Exactly one StartMission line from a single click guards against a mission being started
        // twice.
        Assert.Single(Printed(() => Do("click Mission1")).Split('\n'), l => l.StartsWith("StartMission"));
        Do("wait 1");
        Assert.Equal("ParkingGame", Engine.SceneName);
    }

    [Fact]
    public void FailingOffersACoinRewindOrAnAdRewind()
    {
        Do("wait 3");
        StartMission(1);
        Do("wait 62");
        Assert.Equal("Failed", Shown("menu"));
        Assert.Equal("Out Of Time!", Shown("text FailText"));
        // The car never moved, so the first waypoint has no time and shows dashes.
        Assert.Equal("Waypoint: 1: --:--:--", Shown("text Waypoint1"));
        Assert.True(Visible("button Rewind"));
        // The starting coins pay for a rewind, so the ad rewind is hidden while the coin rewind is
        // offered.
        Assert.False(Visible("button WatchAdRewind"));

        // With no coins, failing again must offer only the ad rewind.
        GameData.instance.totalCoins = 0;
        Do("click FailedReplay", "wait 65");
        Assert.False(Visible("button Rewind"));
        Do("click WatchAdRewind", "wait 1.5");
        Assert.Equal("-", Shown("menu"));
        Assert.Equal("0", Shown("text Rewinds"));
        // The ad rewind resumes play with time back on the clock, while the shown rewind count
        // stays at 0.
        Assert.True(GameHud.instance.timerUI.time > 4);
    }

    [Fact]
    public void AfterTheFifthMissionComesTheBonusLevelThenTheSixth()
    {
        Do("wait 3");
        CompleteLevelZero(4);
        FinishMission(5);
        Do("click CompletedReplay", "wait 1");
        Assert.Equal("ParkingGame", Engine.SceneName);
        // A replay keeps the same mission, and its zero-based index 4 is the fifth mission.
        Assert.Equal(4, LevelManager.instance.currentMissions);
        Do("wait 2", "down Gas", "wait 8", "click NextMission", "wait 1");
        // Finishing the fifth mission leads into the first bonus level, not mission 6; the mission
        // index stays at 4 while it runs.
        Assert.Equal("BonusLevel", Engine.SceneName);
        Assert.Equal(0, GameData.instance.buttonID);
        Assert.Equal(4, LevelManager.instance.currentMissions);
        // 31 seconds is enough to end the bonus level, and its Next button then moves the index on
        // to 5, the sixth mission.
        Do("wait 31", "click BonusNext", "wait 1");
        Assert.Equal("ParkingGame", Engine.SceneName);
        Assert.Equal(5, LevelManager.instance.currentMissions);
        Do("click PauseButton", "click PauseMainMenu", "wait 1");
        Assert.Equal("MainMenu", Engine.SceneName);
    }

    [Fact]
    public void ControlsSteerTheCarAndTurboSpeedsItUp()
    {
        Do("wait 3");
        StartMission(1);
        CarPlayer car = GameManager.instance.currentCar;
        // Steering left while moving forward turns the car so that it drifts toward negative x.
        // Full left input reads close to -1.
        Do("down Gas", "down SteerLeft", "wait 1");
        Assert.True(car.transform.position.x < 0, car.transform.position.ToString());
        Assert.True(car.axisCarController.inputSteer < -0.9f);
        // Control scheme 1 swaps the buttons for the steering wheel, and dragging it right must
        // give a positive steer.
        GameHud.instance.SwitchControls(1);
        Do("up SteerLeft", "drag SteeringWheel 100 -100", "wait 0.1");
        Assert.True(car.axisCarController.inputSteer > 0);

        Do("down Turbo", "wait 0.3");
        Assert.True(car.carRigidbody.velocity.magnitude > 15);
        // The first five characters of the shown line are skipped before parsing; a fill below 1
        // shows that the turbo used up boost.
        Assert.True(float.Parse(Shown("image BoostFill").Substring(5)) < 1);
        Do("up Turbo", "click CameraButton");
        Assert.Equal(1, car.currentCamera);
        float y = car.transform.position.y;
        // Resetting the car lifts it above where it stood.
        Do("click ResetButton");
        Assert.True(car.transform.position.y > y);
    }

    [Fact]
    public void GarageBuysTheTruckAndUpgradesItsEngine()
    {
        // Five stored engine upgrades for the Hatch make its upgrade button show "off".
        PlayerPrefs.SetInt("engineUpgradesHatch", 5);
        Do("wait 3", "click GarageButton");
        Assert.Equal("Hatch", Shown("text CarName"));
        Assert.Equal("off", Shown("button EngineUpgrade"));
        Assert.Equal("$0", Shown("text Price"));
        Assert.True(Visible("button SelectedCar"));
        Do("click NextCar");
        Assert.Equal("Truck", Shown("text CarName"));
        Assert.Equal("$1,000", Shown("text Price"));
        Do("click BuyCar");
        // A fresh save has no money, so buying the 1,000 truck opens the NoFunds menu.
        Assert.Equal("NoFunds", Shown("menu"));

        Do("click NoFundsOk");
        GameData.instance.AddMoney(1100);
        Do("click NextCar", "click BuyCar");
        Assert.Equal("Do you want to spend $1000", Shown("text BuyText"));
        Do("click BuyYes");
        // Worked through: 1,100 added minus the truck's 1,000 leaves 100.
        Assert.Equal("100", Shown("text Money"));
        Assert.True(Visible("button SelectedCar"));
        Assert.Equal(1, GameData.instance.currentCarNumber);
        Assert.Equal("$100", Shown("text EnginePrice"));
        Do("click EngineUpgrade", "click UpgradeYes");
        // Each upgrade raises the next price: the first costs $100 and leaves 0 money, and the
        // next costs $200.
        Assert.Equal("$200", Shown("text EnginePrice"));
        Assert.Equal("0", Shown("text Money"));
        GameData.instance.AddMoney(150);
        Do("click EngineUpgrade");
        // 150 is below the $200 price, so the no-money dialog opens instead of the confirmation.
        Assert.True(Visible("button NoMoneyClose"));

        Do("click NoMoneyClose", "click GarageBack");
        StartMission(1);
        Assert.Equal("Truck(Clone)", GameManager.instance.currentCar.name);
        Transform trailer = GameObject.Find("Trailer(Clone)").transform;
        // The one upgrade bought shows up as the car's torque of 102 in the mission.
        Assert.Equal(102, GameManager.instance.currentCar.drivetrain.maxTorque);
        // The private damage flag is read by reflection, because starting with the trailer must
        // not count as damage.
        Assert.False((bool)typeof(CarPlayer).GetField("gotDamage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(GameManager.instance.currentCar));
        Vector3 hitch = trailer.position - GameManager.instance.currentCar.transform.position;
        Do("down Gas", "wait 2");
        Assert.True(trailer.position.z > 5);
        // The trailer keeps exactly the same offset from the truck while driving, so it moves as
        // if rigidly hitched.
        Assert.Equal(hitch, trailer.position - GameManager.instance.currentCar.transform.position);
    }

    [Fact]
    public void MissionCoinAndInGameAdsReward()
    {
        // The mission coin asks for a video ad; the text is compared exactly as the game shows it.
        Do("wait 3", "click PlayButton", "click MissionCoin1");
        Assert.Equal("Wacht video ad to earn this rewind", Shown("text YesNoText"));
        Do("click Yes", "wait 2.5");
        // Watching the ad raises the starting 5 coins to 6, and that mission coin is then gone.
        Assert.Equal("6", Shown("text Coins"));
        Assert.False(Visible("button MissionCoin1"));
        Assert.False(AdmobAd.Instance().bannerShown);

        FinishMission(1);
        // The banner ad appears only once a mission has been finished.
        Assert.True(AdmobAd.Instance().bannerShown);
        int money = GameData.instance.totalmoney;
        Do("click DoubleReward", "wait 0.2");
        Assert.Equal(money + 500, GameData.instance.totalmoney);
        // Doubling adds a second 500, so the reward line reads 1,000.
        Assert.Equal("1,000", Shown("text Reward"));

        Do("click CompletedReplay", "wait 3");
        GameManager.instance.currentCar.currentNitro = 0.2f;
        Do("down Turbo", "wait 0.5");
        // Draining nitro from 0.2 with the turbo brings up the ad offer for a refill.
        Assert.True(Visible("button NitroAd"));
        Do("up Turbo", "click NitroAd", "wait 0.2");
        // The ad refills nitro to its maximum and hides the offer; emptying it again below brings
        // the offer back.
        Assert.Equal(GameManager.instance.currentCar.maxNitro, GameManager.instance.currentCar.currentNitro);
        Assert.False(Visible("button NitroAd"));
        GameManager.instance.currentCar.currentNitro = 0.2f;
        Do("down Turbo", "wait 0.5");
        Assert.True(Visible("button NitroAd"));
    }

    [Fact]
    public void ASettingsVisitUnlocksTinkererToClaim()
    {
        // Merely visiting settings unlocks the Tinkerer achievement, which then waits to be
        // claimed.
        Do("wait 3", "click SettingsButton", "click SettingsBack", "click AchievementsButton", "wait 0.2");
        Assert.Equal("Tinkerer", Shown("text AchievementName"));
        Assert.Equal("100", Shown("text AchievementReward"));
        Assert.True(Visible("button Claim"));
        Do("click AchievementsBack");
        // The main menu counts unclaimed achievements, and the count disappears once none are
        // left.
        Assert.Equal("1", Shown("text ClaimCount"));
        Do("click AchievementsButton", "wait 0.2", "click Claim", "wait 0.2");
        Assert.Equal("100", Shown("text Money"));
        Assert.True(Visible("button Claimed"));
        Assert.False(Visible("button Claim"));
        Do("click AchievementsBack");
        Assert.False(Visible("text ClaimCount"));

        double percent = 0;
        // The test waits before reading percent, so the callback may arrive after the call
        // returns.
        Social.LoadAchievements(list => percent = list.Single(a => a.id == "achievement_settings").percentCompleted);
        Do("wait 0.1");
        Assert.Equal(100, percent);
    }

    [Fact]
    public void SettingsAreKeptAndReachTheMixerAndTheControls()
    {
        Do("wait 3", "click SettingsButton", "slide MusicVolume 0.5", "slide SoundVolume 0.2", "click Controls", "click Vibration", "click SettingsBack");
        // A restart over the same data folder acts as a new launch, so everything checked below
        // must come from saved settings.
        Restart(data);
        Do("wait 3", "click SettingsButton");
        Assert.Equal("0.5", Shown("slider MusicVolume"));
        Assert.Equal("0.2", Shown("slider SoundVolume"));
        Assert.Equal("off", Shown("toggle Vibration"));
        AudioManager.instance.masterMixer.GetFloat("Music", out float music);
        // A music slider value of 0.5 reaches the mixer's Music parameter as -40.
        Assert.Equal(-40, music);
        Do("click SettingsBack");
        StartMission(1);
        // The toggled Controls setting brings up the steering wheel instead of the pedal buttons.
        Assert.True(Visible("button SteeringWheel"));
        Assert.False(Visible("button Gas"));
    }

    [Fact]
    public void ProgressIsKeptByANewStart()
    {
        // The Tinkerer claim pays 100 first.
        Do("wait 3", "click SettingsButton", "click SettingsBack", "click AchievementsButton", "wait 0.2", "click Claim", "click AchievementsBack");
        GameData.instance.AddMoney(2000);
        GameData.instance.totalCoins = 9;
        // Money traced through: 100 + 2000 = 2100, the truck takes 1000, and one engine upgrade
        // takes 100, leaving the 1,000 checked after the restart.
        Do("click GarageButton", "click NextCar", "click BuyCar", "click BuyYes", "click EngineUpgrade", "click UpgradeYes", "click GarageBack");
        CompleteLevelZero(3);
        GameData.instance.SaveCompletedBonuslevel(0);

        Restart(data);
        Do("wait 3");
        Assert.Equal("1,000", Shown("text Money"));
        Assert.Equal("9", Shown("text Coins"));
        Do("click GarageButton");
        Assert.Equal("Truck", Shown("text CarName"));
        Assert.Equal("$200", Shown("text EnginePrice"));
        Do("click GarageBack", "click PlayButton");
        // Three completed missions unlock mission 4.
        Assert.Equal("", Shown("button Mission4"));
        Assert.True(GameData.instance.GetBonusLevel(0));
        Assert.True(AchievementsManager.instance.achievements.Single(a => a.GlobalID == "settings").rewardClaimed);
    }

    [Fact]
    public void FreePlayOpensAfterFiveMissionsWithoutTimerOrObjectives()
    {
        Do("wait 3");
        // Free play starts locked. It is checked again after five missions and a restart, so the
        // unlock has to come from saved progress.
        Assert.Equal("off", Shown("button FreeplayButton"));
        CompleteLevelZero(5);
        Restart(data);
        Do("wait 3");
        Assert.Equal("", Shown("button FreeplayButton"));
        Assert.False(Visible("text FreeplayLockText"));
        Do("click FreeplayButton", "wait 1");
        Assert.Equal("ParkingGame", Engine.SceneName);
        Assert.False(Visible("text Time"));
        Assert.False(Visible("text ObjectiveCounter"));
        CarPlayer car = GameManager.instance.currentCar;
        // Free play spawns the car at FreeSpawn, and the clock and objectives are not shown.
        Assert.Equal(GameObject.Find("FreeSpawn").transform.position, car.transform.position);
        car.currentNitro = 0;
        Do("wait 1");
        // In free play nitro refills on its own, passing 1 within a second from empty.
        Assert.True(car.currentNitro > 1);
    }

    [Fact]
    public void BonusLevelPaysForItsStarsOnce()
    {
        Do("wait 3");
        CompleteLevelZero(5);
        Do("click PlayButton");
        Assert.Equal("", Shown("button Bonus1"));
        Do("click Bonus1", "wait 1");
        Assert.Equal("BonusLevel", Engine.SceneName);
        Do("down Gas", "wait 31");
        Assert.Equal("$30", Shown("text BonusCoins"));
        // The bonus level's payout has already reached the saved money by the time the bonus
        // result is shown.
        Assert.Equal(150, GameData.instance.totalmoney);
        GameHud.instance.ResetUI();
        // ResetUI must point the HUD at the bonus level's car, not at a mission car.
        Assert.Same(BonusLevelManager.instance.currentCar, GameHud.instance.currentCar);
        Do("click BonusMenu", "wait 1", "click PlayButton");
        Assert.Equal("MainMenu", Engine.SceneName);
        // After being played once, the bonus level locks again, so its stars pay only once.
        Assert.Equal("off", Shown("button Bonus1"));
    }

    [Fact]
    public void DailyRewardAndFreeCoins()
    {
        Do("wait 3", "click DailyRewardButton");
        Assert.Equal("500", Shown("text Money"));
        // The daily reward is written to PlayerPrefs immediately, not only on quit.
        Assert.Equal(500, PlayerPrefs.GetInt("totalmoney", 0));
        Assert.Equal("off", Shown("button DailyDay"));
        Do("click PlayButton");
        Assert.True(Visible("button MissionCoin1"));

        // Taking away all five starting coins must hide the mission coin after a restart.
        GameData.instance.AddFreeCoin(-5);
        Restart(data);
        Do("wait 3");
        Assert.Equal("0", Shown("text Coins"));
        Do("click PlayButton");
        Assert.False(Shown("button MissionCoin1") != null);

        // A last free-coin date 25 hours back, stored as a file-time string, makes the next start
        // grant 3 coins, taking 0 to 3.
        PlayerPrefs.SetString("freeCoinsDate", DateTime.Now.AddHours(-25).ToFileTime().ToString());
        Restart(data);
        Do("wait 3");
        Assert.Equal("3", Shown("text Coins"));
    }

    [Fact]
    public void StuntCourseActsOnTheCarAndToggles()
    {
        Do("wait 3");
        GameData.instance.freePlay = true;
        // With freePlay set, loading ParkingGame directly opens the stunt course.
        LoadingScreen.instance.Load("ParkingGame");
        Do("wait 1", "click ToggleJumpers", "down Gas");
        Rigidbody car = GameManager.instance.currentCar.carRigidbody;
        // Frames are stepped until the car reaches z 100 or leaves x 0, or 600 frames pass,
        // whichever comes first.
        for (int i = 0; i < 600 && car.transform.position.z < 100 && car.transform.position.x == 0; i++) Engine.Frame(Host.FrameTime);
        // Driving through the course's objects earns 100 money.
        Assert.Equal(100, GameData.instance.totalmoney);
        Assert.True(GameObject.Find("GateLights").activeSelf);
        Assert.Null(GameObject.Find("GateBarrier"));
        Assert.NotNull(GameObject.Find("WallPiece1").GetComponent<Rigidbody>());
        Assert.True(UnityEngine.Object.FindObjectOfType<DestructCone>().destroyed);
        Assert.True(UnityEngine.Object.FindObjectOfType<DestructRoadsign>().destroyed);
        Assert.True(GameObject.Find("Floor2").GetComponent<MirrorReflectionCustom>().enabled);
        Assert.False(GameObject.Find("Floor1").GetComponent<MirrorReflectionCustom>().enabled);
        Assert.True(GameObject.Find("FloorMesh").GetComponent<MeshRenderer>().enabled);
        // Further frames run until something moves the car sideways; it ends up exactly at x 30.
        for (int i = 0; i < 600 && car.transform.position.x == 0; i++) Engine.Frame(Host.FrameTime);
        Assert.Equal(30, car.transform.position.x);
        car.transform.rotation = Quaternion.Euler(0, 358, 0);
        // The car is set down on the booster at rest, pointing 2 degrees off straight ahead. A
        // single frame must push it above 20.
        car.transform.position = GameObject.Find("Booster").transform.position;
        car.velocity = Vector3.zero;
        Engine.Frame(Host.FrameTime);
        Assert.True(car.velocity.magnitude > 20, "boosted to " + car.velocity.magnitude);
        // A body tagged Car_Coll is placed half a metre to the side of the hammer, and the car
        // must be thrown along x within one frame.
        var hit = new GameObject("HammerHit") { tag = "Car_Coll" };
        hit.AddComponent<Rigidbody>().useGravity = false;
        hit.AddComponent<BoxCollider>();
        hit.transform.position = GameObject.Find("Hammer").transform.position + new Vector3(0.5f, 0, 0);
        car.velocity = Vector3.zero;
        Engine.Frame(Host.FrameTime);
        Assert.True(car.velocity.x > 20, "bounced to " + car.velocity);
        UnityEngine.Object.Destroy(hit);

        Do("click ToggleBoosters", "click ToggleTurbines", "click ToggleHammers");
        Transform head = GameObject.Find("HammerHead").transform;
        Quaternion turn = head.rotation;
        Do("wait 0.5");
        // While hammers are toggled off, the hammer head keeps its rotation; toggling them on
        // again makes it turn.
        Assert.Equal(turn, head.rotation);
        Do("click ToggleHammers", "wait 0.5");
        Assert.NotEqual(turn, head.rotation);

        Do("up Gas", "down Brake", "wait 2");
        // The stopped car is laid on its roof facing yaw 90. After 2.5 seconds it must be back
        // upright, still facing about 90.
        car.transform.rotation = Quaternion.Euler(0, 90, 180);
        Do("wait 2.5");
        Assert.True(Vector3.Dot(car.transform.up, Vector3.down) < 0.75f);
        Assert.InRange(car.transform.eulerAngles.y, 89, 91);

        Do("up Brake", "wait 6", "click ToggleJumpers");
        car.transform.rotation = Quaternion.identity;
        // Jumpers are toggled back on, and the car is set still on one; over 300 frames its upward
        // speed must peak above 10.
        car.transform.position = GameObject.Find("Jumper").transform.position;
        car.velocity = Vector3.zero;
        float top = 0;
        for (int i = 0; i < 300; i++) { Engine.Frame(Host.FrameTime); top = Math.Max(top, car.velocity.y); }
        Assert.True(top > 10, "launched at " + top);
    }

    [Fact]
    public void SocialButtonsAndRatingPrompts()
    {
        Do("wait 3");
        // The Facebook button prints the URL it opens, and opening it unlocks the Sharer
        // achievement.
        Assert.Contains("open url: https://www.facebook.com/", Printed(() => Do("click FacebookButton")));
        Do("click AchievementsButton");
        Assert.Equal("Sharer", Shown("text AchievementName"));
        Do("click AchievementsBack");
        Assert.Contains("details?id=com.welbevel.carparking", Printed(() => Do("click RateButton")));
        Assert.True(GameData.instance.gameGotRated);

        // A stored rateMe of 4 makes the next start open the RateMe menu.
        PlayerPrefs.SetInt("rateMe", 4);
        Restart(data);
        Do("wait 3");
        Assert.Equal("RateMe", Shown("menu"));
        Do("click RateNo");
        // With rateMe at 3, finishing a mission shows the rating prompt.
        PlayerPrefs.SetInt("rateMe", 3);
        StartMission(1);
        Do("down Gas", "wait 8");
        Assert.Equal("Enjoying the game? Please leave us a rating!", Shown("text RateText"));
    }

    [Fact]
    public void EditorToolsGenerateAndArrange()
    {
        Do("wait 3");
        GameObject tree = new GameObject("Tree") { tag = "Tree" };
        tree.AddComponent<MeshRenderer>();
        tree.transform.position = new Vector3(4, 0, 2);
        GameObject prefab = Engine.Prefab(() => new GameObject("Rock"));
        ObjectGenerator generator = Engine.Prefab(() => new GameObject("Generator").AddComponent<ObjectGenerator>());
        generator.tagPrefabs.Add(new ObjectGenerator.TagPrefab { tag = "Tree", isPrimaryObject = true, prefabs = { prefab } });
        // Each Tree-tagged object gets a prefab copy at its position under
        // GeneratedPrimaryPrefabs, and the tree's own renderer is switched off.
        generator.Generate(true);
        Transform generated = GameObject.Find("GeneratedPrimaryPrefabs").transform;
        Assert.Equal(1, generated.childCount);
        Assert.Equal(tree.transform.position, generated.GetChild(0).position);
        Assert.False(tree.GetComponent<MeshRenderer>().enabled);

        GameObject row = new GameObject("Row");
        for (int i = 0; i < 3; i++) new GameObject("Item").transform.SetParent(row.transform);
        row.AddComponent<Arranger>();
        Engine.Frame(Host.FrameTime);
        // Children are spaced 5 apart along z, so the third (index 2) sits at 10; after one frame
        // the Arranger removes itself.
        Assert.Equal(new Vector3(0, 0, 10), row.transform.GetChild(2).localPosition);
        Assert.Null(row.GetComponent<Arranger>());
    }

    [Fact]
    public void MotionComponentsMoveFrameByFrame()
    {
        Do("wait 3");
        var wobble = new GameObject("Wobble").AddComponent<WobbleUI>();
        wobble.scale = new Vector3(0, 2, 0);
        var bouncy = new GameObject("Bouncy").AddComponent<BouncyButtons>();
        var rotate = new GameObject("Rotate").AddComponent<RotateUI>();
        var text = new GameObject("Popup").AddComponent<Text>();
        text.gameObject.AddComponent<ShowText>().Message = text;
        var spotFinder = new GameObject("Finder").AddComponent<SpotFinder>();
        spotFinder.UI_Element = (RectTransform)new GameObject("Arrow").AddComponent<RectTransform>();
        spotFinder.worldObject = new GameObject("Target").transform;
        spotFinder.worldObject.position = new Vector3(10, 0, 0);
        // A pointer-down event is sent to RotateUI.
        ExecuteEventsDown(rotate.gameObject);
        Do("wait 0.6");
        Assert.NotEqual(0, wobble.transform.localPosition.y);
        Assert.True(bouncy.transform.localScale.x > 1);
        // After 0.6 seconds it has turned to 25 degrees about x. The finder arrow points at a
        // target on the +x side with a z angle of 270.
        Assert.Equal(25, rotate.transform.eulerAngles.x, 1);
        Assert.Equal(270, spotFinder.UI_Element.eulerAngles.z, 1);
        Do("wait 1.5");
        // ShowText hides its text object after about 2.1 seconds.
        Assert.False(text.gameObject.activeSelf);

        var switchMenu = new GameObject("Switch").AddComponent<SwitchMenu>();
        switchMenu.menus = new[] { new GameObject("Page1").AddComponent<RectTransform>(), new GameObject("Page2").AddComponent<RectTransform>() };
        // Going back from the first page wraps around to the last, index 1, and only that page
        // stays active.
        switchMenu.PreviousMenu();
        Assert.Equal(1, switchMenu.currentMenu);
        Assert.True(switchMenu.menus[1].gameObject.activeSelf && !switchMenu.menus[0].gameObject.activeSelf);
        var swich = new GameObject("Swich").AddComponent<SwichButton>();
        swich.objects = new[] { new GameObject("A"), new GameObject("B") };
        // A null event is enough: each click toggles the value between 0 and 1 and shows only the
        // matching object.
        swich.OnPointerClick(null);
        Assert.Equal(1, swich.value);
        Assert.True(swich.objects[1].activeSelf && !swich.objects[0].activeSelf);
        swich.OnPointerClick(null);
        Assert.Equal(0, swich.value);

        var hitBox = new GameObject("HitBox").AddComponent<ParkHitBox>();
        hitBox.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        GameObject car = new GameObject("Car") { tag = "Car" };
        car.AddComponent<Rigidbody>().useGravity = false;
        car.AddComponent<BoxCollider>();
        // The car overlaps the trigger at the origin, so the hit box reports it; moving the car 5
        // away clears the flag on the next frame.
        Engine.Frame(Host.FrameTime);
        Assert.True(hitBox.isTriggerd);
        car.transform.position = new Vector3(0, 0, 5);
        Engine.Frame(Host.FrameTime);
        Assert.False(hitBox.isTriggerd);

        var smoke = new GameObject("Smoke").AddComponent<ParticleSystem>();
        var particles = Engine.Prefab(() => new GameObject("Particles").AddComponent<ParticleController>());
        // The private _particles field is filled through Build.Set, so the controller drives the
        // given particle system.
        Build.Set(particles, "_particles", new[] { smoke });
        particles.Enable();
        particles.SetEmissionRate(150);
        Assert.True(smoke.isPlaying);
        Assert.Equal(150, smoke.emission.rate.constantMax);
        particles.Disable();
        Assert.False(smoke.isPlaying);
    }

    /// <summary>
    /// Sends a pointer-down event to the target through Unity's event system.
    /// </summary>
    static void ExecuteEventsDown(GameObject target)
    {
        UnityEngine.EventSystems.ExecuteEvents.Execute(target, new UnityEngine.EventSystems.PointerEventData(), UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
    }
}
