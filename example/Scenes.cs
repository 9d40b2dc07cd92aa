/*
 * Builds the game's content in code. Register hands MakePrefabs to the engine and binds four
 * builders to scene indices 0 to 3. MakePrefabs fills the static fields with the cars, the
 * mission, the list rows, the shop spawn and the stunt text, and the scene builders read those
 * fields, so they rely on it having run first. Each scene builder creates objects with the helpers
 * imported from Build and links components to each other, often by integer index: a menu's number
 * is its position in the list it is added to. ParkingGame and BonusLevel share their camera rig
 * and HUD through Stage.
 */
using System.Collections.Generic;
using System.Linq;
using Chronos;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using WelbeVel;
using WelbeVel.IAP;
using WelbeVel.Menus;
using WelbeVel.StuntObjects;
using static Build;

/// <summary>The game's four scenes and its prefabs, built from its own components as the editor holds them.</summary>
public static class Scenes
{
    /// <summary>
    /// These prefab parts are made once in MakePrefabs and reused by the scenes. The two cars go
    /// into GameData, and the mission fills every level. The rows and the shop spawn serve as
    /// templates, and stuntText is handed to every HUD.
    /// </summary>
    static CarPlayer hatch, truck;
    static Mission mission;
    static AchievementRow achievementRow;
    static LeaderboardRow leaderboardRow;
    static ShopItemSpawn shopItemSpawn;
    static Text stuntText;

    /// <summary>Makes the prefabs and registers the scenes "Init" (0), "MainMenu" (1), "ParkingGame" (2) and "BonusLevel" (3).</summary>
    public static void Register()
    {
        // The prefab builder is handed to the engine before any scene is registered.
        Engine.Prefab(MakePrefabs);
        Engine.RegisterScene(0, "Init", Init);
        Engine.RegisterScene(1, "MainMenu", MainMenu);
        Engine.RegisterScene(2, "ParkingGame", ParkingGame);
        Engine.RegisterScene(3, "BonusLevel", BonusLevel);
    }

    static bool MakePrefabs()
    {
        // Ids 0 and 1 match the cars' order in GameData.cars. The hatch is unlocked and free; the
        // truck is locked at a soft cost of 1000.
        hatch = Car("Hatch", 0, false, 0);
        truck = Car("Truck", 1, true, 1000);
        // The hitch is a child of the truck, while the trailer is a separate object.
        // TrailerSpawner gets both, and the truck also carries a HingeJoint.
        GameObject hitch = Obj("Hitch", truck.transform, true, -3);
        GameObject trailer = Obj("Trailer");
        // The trailer's mass of 500 is half of each car's 1000.
        trailer.AddComponent<Rigidbody>().mass = 500;
        Box(trailer, new Vector3(2, 2, 4), false, new Vector3(0, 1, 0));
        trailer.AddComponent<TrailerDamage>();
        truck.gameObject.AddComponent<HingeJoint>();
        truck.gameObject.Add<TrailerSpawner>(t => { t.spawnPoint = hitch.transform; t.trailer = trailer; });

        // The mission must exist before Spot runs, because Spot parents each park spot under
        // mission.transform.
        mission = Add<Mission>("Mission");
        mission.missionTime = 60;
        mission.recordTime = 30;
        mission.reward = 500;
        mission.spawnPoint = Add<SpawnPoint>("Spawn", mission.transform);
        // Park spots sit at local z 20 and 40 along the mission. Spot1 is built with active true,
        // Spot2 with false.
        mission.parkSpot = new[] { Spot("Spot1", 20, true), Spot("Spot2", 40, false) };

        // Each row is made on a RectTransform object, with its texts, claim buttons and completed
        // image as children.
        achievementRow = Add<RectTransform>("AchievementRow").gameObject.AddComponent<AchievementRow>();
        achievementRow.achievementName = Text("AchievementName", achievementRow.transform);
        achievementRow.description = Text("AchievementDescription", achievementRow.transform);
        achievementRow.reward = Text("AchievementReward", achievementRow.transform);
        achievementRow.claimButtonActive = Button("Claim", achievementRow.transform);
        achievementRow.claimButtonInActive = Button("Claimed", achievementRow.transform);
        achievementRow.completed = Image("Completed", achievementRow.transform);

        leaderboardRow = Add<RectTransform>("LeaderboardRow").gameObject.AddComponent<LeaderboardRow>();
        leaderboardRow.positionText = Text("RowPosition", leaderboardRow.transform);
        leaderboardRow.nickName = Text("RowName", leaderboardRow.transform);
        leaderboardRow.time = Text("RowTime", leaderboardRow.transform);

        // The shop spawn carries its own camera and a child spawn point.
        shopItemSpawn = Add<ShopItemSpawn>("ShopItemSpawn");
        shopItemSpawn.shopCamera = Add<Camera>("ShopCamera", shopItemSpawn.transform);
        shopItemSpawn.spawnPoint = Obj("ShopSpawnPoint", shopItemSpawn.transform).transform;

        // The stunt text has no parent; Stage hands this one object to each HUD it builds.
        stuntText = Text("StuntText", null);
        return true;
    }

    /// <summary>
    /// Builds one car and returns its CarPlayer. ShopItem records the name, id, lock and soft cost,
    /// so the id has to agree with the car's place in GameData.cars.
    /// </summary>
    static CarPlayer Car(string name, int id, bool locked, int cost)
    {
        GameObject car = Obj(name);
        car.tag = "Car";
        car.AddComponent<Rigidbody>().mass = 1000;
        Box(car, new Vector3(2, 1.5f, 4), false, new Vector3(0, 0.75f, 0));
        GameObject body = Obj("Car_Coll", car.transform);
        body.tag = "Car_Coll";
        // The child box is 0.2 narrower and shorter and 0.3 lower than the root box, with the same
        // 0.75 centre height.
        Box(body, new Vector3(1.8f, 1.2f, 3.8f), false, new Vector3(0, 0.75f, 0));
        car.AddComponent<AxisCarController>();
        car.AddComponent<Drivetrain>();
        car.AddComponent<Axles>();
        car.AddComponent<SoundController>();
        car.Add<ShopItem>(s => { s.itemName = name; s.id = id; s.locked = locked; s.softCost = cost; });
        CarPlayer player = car.Add<CarPlayer>(p =>
        {
            p.NitroController = Particles("Nitro", car.transform);
            p.SmokeController = Particles("Smoke", car.transform);
            // There are two camera settings: one with default values and one at distance 8.
            p.cameraSettings = new[] { new CarPlayer.CameraSettings(), new CarPlayer.CameraSettings { distance = 8 } };
        });
        car.AddComponent<CarStuntDetection>();
        car.AddComponent<CarRecorder>();
        car.AddComponent<CarResetter>();
        return player;
    }

    /// <summary>
    /// Makes a child object with a ParticleSystem. The controller's _particles field, set by name,
    /// gets an array holding just that one system.
    /// </summary>
    static ParticleController Particles(string name, Transform parent)
    {
        GameObject go = Obj(name, parent);
        ParticleController pc = go.AddComponent<ParticleController>();
        Set(pc, "_particles", new[] { go.AddComponent<ParticleSystem>() });
        return pc;
    }

    /// <summary>
    /// Places a park spot under the mission at local z, with a 4 x 2 x 4 box centred 1 up. The
    /// mission field has to be set before this runs.
    /// </summary>
    static ParkSpot Spot(string name, float z, bool active)
    {
        ParkSpot spot = Add<ParkSpot>(name, mission.transform, active);
        spot.transform.localPosition = new Vector3(0, 0, z);
        Box(spot.gameObject, new Vector3(4, 2, 4), true, new Vector3(0, 1, 0));
        return spot;
    }

    // Scene 0: the logo, the sign-in, and the managers that live across scenes.
    static void Init()
    {
        // Scene 0 shows the logo and loading slider and makes the managers the other scenes read.
        Initialization init = Add<Initialization>("Initialization");
        init.logoTime = 1;
        init.slider = Slider("Loading", init.transform, 0, 1, 0);
        // The AchievementsManager singleton is looked up when authentication fires, not now, so
        // the manager added further down in this method can be found.
        init.onAuthenticate.AddListener(() => Singleton<AchievementsManager>.instance.AltStart());

        GameObject managers = Obj("Managers");
        // The prefix "level" matches the leaderboard ids "level0" and "level1" and the ids that
        // Level gives the leaderboard buttons.
        managers.Add<GameData>(g => { g.cars = new[] { hatch, truck }; g.highScorePrefix = "level"; });
        // Level 0 plays the same mission 10 times and level 1 twice, matching the 10 and 2 mission
        // buttons that MainMenu builds. Each level needs 3 stars.
        managers.Add<LevelManager>(l => l.levelMissions = new List<LevelManager.LevelMissions>
        {
            new LevelManager.LevelMissions { missions = Enumerable.Repeat(mission, 10).ToArray(), starsToComplete = 3 },
            new LevelManager.LevelMissions { missions = Enumerable.Repeat(mission, 2).ToArray(), starsToComplete = 3 }
        });
        managers.Add<AchievementsManager>(a =>
        {
            // 7 is the position of the "Message" menu in MainMenu's list.
            a.failToConnectMenu = 7;
            a.achievements = new List<AchievementsManager.Achievement>
            {
                Achievement("settings", AchievementsManager.AchievementsType.ChangeSettings, "Tinkerer", "Open the settings", 100),
                Achievement("gear", AchievementsManager.AchievementsType.SwitchGear, "Gearhead", "Switch gear", 100),
                Achievement("win", AchievementsManager.AchievementsType.Win, "Winner", "Finish a mission", 200),
                Achievement("buy", AchievementsManager.AchievementsType.BuyACar, "Collector", "Buy a car", 300),
                Achievement("rewind", AchievementsManager.AchievementsType.RewindTime, "Time traveller", "Rewind time", 100),
                Achievement("share", AchievementsManager.AchievementsType.FacebookShare, "Sharer", "Share the game", 100)
            };
        });
        managers.Add<AudioManager>(a => a.masterMixer = new AudioMixer("Music", "FX", "Voice"));
        managers.Add<SocialManager>(s =>
        {
            s.LeaderBoards = new List<LeaderBoard> { Board("level0", "board_level0"), Board("level1", "board_level1") };
            // Each achievement id gets a board id with the prefix "achievement_", so "gear"
            // becomes "achievement_gear". The six ids are the same as the GlobalIDs above.
            s.achievementBoard = new[] { "settings", "gear", "win", "buy", "rewind", "share" }.Select(id => Board(id, "achievement_" + id)).ToList();
        });
        managers.AddComponent<LoadingScreen>();
        managers.Add<IAPManagers>(m =>
        {
            m.failPurchaseMenu = 7;
            // The product order fixes the indices 0, 1 and 2 that the shop buttons in MainMenu
            // use.
            m.products = new List<vg_IAPManagers.IAPProduct>
            {
                new vg_IAPManagers.IAPProduct { productType = ProductType.Consumable, productID = "rewinds", readableName = "Rewinds", price = 0.99f },
                new vg_IAPManagers.IAPProduct { productType = ProductType.Consumable, productID = "money", readableName = "Money pack", price = 1.99f },
                new vg_IAPManagers.IAPProduct { productType = ProductType.NonConsumable, productID = "noads", readableName = "No ads", price = 2.99f }
            };
        });
        managers.AddComponent<WelbeVel.iCloud.iCloudGameSaving>();
    }

    static AchievementsManager.Achievement Achievement(string id, AchievementsManager.AchievementsType type, string name, string description, int reward)
    {
        // Every achievement is given a single end point.
        return new AchievementsManager.Achievement { GlobalID = id, type = type, name = name, description = description, reward = reward, endPoints = 1 };
    }

    static LeaderBoard Board(string global, string android)
    {
        // The iOS id is set to the same string as the Android id.
        return new LeaderBoard { Global_ID = global, Android_ID = android, iOS_ID = android };
    }

    static Transform Menu(List<MenuManager.Menu> menus, string name, float timeScale, Transform parent)
    {
        // A menu's index is the list's count before this add, so the order of Menu calls fixes the
        // numbers that buttons and managers refer to.
        GameObject go = Obj(name, parent, false);
        menus.Add(new MenuManager.Menu { name = name, menu = go, timeScale = timeScale });
        return go.transform;
    }

    static MessageMenu Message(List<MenuManager.Menu> menus, string name, MessageType type, Transform parent, string text, string ok, string cancel = null)
    {
        // A message menu copies the time scale of the list's first menu, or uses 1 if the list is
        // empty. In MainMenu that is Main's 1; in ParkingGame it is Pause's 0.
        Transform menu = Menu(menus, name, menus.Count > 0 ? menus[0].timeScale : 1, parent);
        MessageMenu m = menu.gameObject.AddComponent<MessageMenu>();
        m.messageType = type;
        // The text argument names the text object; it is not the message itself.
        m.text = Text(text, menu);
        // The confirm and cancel buttons both use -1, the same index the back buttons use.
        m.conformButton = MenuButton(ok, menu, -1);
        if (cancel != null) m.cancelButton = MenuButton(cancel, menu, -1);
        return m;
    }

    // Scene 1: the main menu and its menus.
    static void MainMenu()
    {
        // The main camera is tagged MainCamera and carries CarCameras.
        Obj("Main Camera").Add<Camera>(c => c.tag = "MainCamera").gameObject.AddComponent<CarCameras>();
        Transform canvas = Obj("Canvas").transform;
        var menus = new List<MenuManager.Menu>();
        // Menu 0, Main, is the startup menu.
        MenuManager manager = Add<MenuManager>("MenuManager", canvas);
        manager.startupMenu = 0;

        TopBarMenu top = Add<TopBarMenu>("TopBar", canvas);
        top.money = Text("Money", top.transform);
        top.coins = Text("Coins", top.transform);
        top.currentMenu = Text("MenuTitle", top.transform);
        Add<MenuMusic>("MenuMusic");
        Add<RateMe>("RateMeCounter").maxCount = 4;
        Add<RestoreDataMessage>("RestoreDataMessage");
        DailyRewardHandler daily = Add<DailyRewardHandler>("DailyRewardHandler");
        ShowExtraQuit quit = Add<ShowExtraQuit>("ShowExtraQuit");
        // The quit menu is a child of the canvas and sits outside the menus list; its button calls
        // QuitGame directly.
        quit.menuToShow = Obj("QuitMenu", canvas, false);
        Button("QuitButton", quit.menuToShow.transform, quit.QuitGame);

        // 0 Main
        Transform main = Menu(menus, "Main", 1, canvas);
        // These numbers are menu indices: 1 Missions, 2 Garage, 3 Settings, 4 Achievements, 5
        // Leaderboard and 6 Shop, matching the order the menus are added below.
        MenuButton("PlayButton", main, 1);
        MenuButton("GarageButton", main, 2);
        MenuButton("SettingsButton", main, 3);
        Button achievements = MenuButton("AchievementsButton", main, 4);
        // The achievements button carries a badge child holding a claim count text.
        achievements.gameObject.Add<AchievementsToClaim>(a =>
        {
            a.notification = Obj("ClaimBadge", achievements.transform);
            a.claimCount = Text("ClaimCount", a.notification.transform);
        });
        MenuButton("LeaderboardButton", main, 5);
        MenuButton("ShopButton", main, 6);
        Button freeplay = Button("FreeplayButton", main);
        freeplay.gameObject.Add<FreeplayButton>(f =>
        {
            f.locked = Image("FreeplayLock", freeplay.transform);
            f.lockedText = Text("FreeplayLockText", freeplay.transform, "Finish 5 missions");
        });
        DailyRewardDay day = Add<DailyRewardDay>("DailyDay", main);
        day.button = day.gameObject.AddComponent<Button>();
        day.today = Text("DailyDayText", day.transform, "Day 1");
        // The day object's text list holds only its own "Day 1" text.
        day.allText = new[] { day.today };
        day.background = Image("DailyDayBackground", day.transform);
        day.highlight = Image("DailyDayHighlight", day.transform);
        // Claiming the daily reward adds 500 money and marks the day object as done.
        Button("DailyRewardButton", main, () => { daily.AddMoney(500); day.SetTextDone(); });
        Button("FacebookButton", main).gameObject.AddComponent<SocialButton>().socalType = SocialButton.SocalType.Facebook;
        Button("RateButton", main).gameObject.Add<SocialButton>(b => { b.socalType = SocialButton.SocalType.RateMe; b.AndroidGameID = "com.welbevel.carparking"; });

        // 1 Missions
        Transform missions = Menu(menus, "Missions", 1, canvas);
        // This must run after the top bar exists, because each coin that Level builds finds the
        // "Coins" text by name with GameObject.Find.
        missions.gameObject.Add<MissionSelectMenu>(m => m.levels = new[] { Level(missions, 0, 10), Level(missions, 1, 2) });
        MenuButton("MissionsBack", missions, -1);

        // 2 Garage
        Transform garage = Menu(menus, "Garage", 1, canvas);
        GarageMenu g = garage.gameObject.AddComponent<GarageMenu>();
        g.itemInfo = Add<ItemInfo>("ItemInfo", garage);
        g.itemInfo.itemName = Text("CarName", g.itemInfo.transform);
        g.price = Text("Price", garage);
        g.cameraTouchPanel = Add<CameraTouchPanel>("TouchPanel", garage);
        g.nextButton = Button("NextCar", garage);
        g.previousButton = Button("PrevCar", garage);
        g.buyButton = Button("BuyCar", garage);
        g.selectButton = Button("SelectCar", garage);
        g.selectedButton = Button("SelectedCar", garage);
        g.shopItemsSpawn = Obj("ShopItems").transform;
        g.shopItemPrefab = shopItemSpawn;
        g.renderTexture = new RenderTexture();
        // In this list, 10 is NoFunds and 9 is BuyConfirm.
        g.insufficientFunds = 10;
        g.buyConfirm = 9;
        VehicleUpgradeMenu upgrades = Add<VehicleUpgradeMenu>("Upgrades", garage);
        // The garage and the upgrade menu hold references to each other.
        g.vehicleUpgradeMenu = upgrades;
        upgrades.garage = g;
        upgrades.engineBox = Upgrade("EngineUpgrade", "EnginePrice", upgrades.transform);
        upgrades.brakeBox = Upgrade("BrakeUpgrade", "BrakePrice", upgrades.transform);
        upgrades.turboBox = Upgrade("TurboUpgrade", "TurboPrice", upgrades.transform);
        // The confirm and no-money popups are children of the garage, each with its own buttons,
        // and sit outside the menus list.
        upgrades.confirmMenu = Add<ConfirmUpgradePurchase>("UpgradeConfirm", garage, false);
        upgrades.confirmMenu.yesButton = Button("UpgradeYes", upgrades.confirmMenu.transform);
        upgrades.confirmMenu.noButton = Button("UpgradeNo", upgrades.confirmMenu.transform);
        upgrades.confirmMenu.purchaseText = Text("UpgradeText", upgrades.confirmMenu.transform);
        upgrades.NoMoneyPopup = Add<NoMoneyPopup>("NoMoney", garage, false);
        upgrades.NoMoneyPopup.ShopButton = Button("NoMoneyShop", upgrades.NoMoneyPopup.transform);
        upgrades.NoMoneyPopup.CloseButton = Button("NoMoneyClose", upgrades.NoMoneyPopup.transform);
        MenuButton("GarageBack", garage, -1);

        // 3 Settings
        Transform settings = Menu(menus, "Settings", 1, canvas);
        settings.gameObject.Add<Settings>(s =>
        {
            s.music = Slider("MusicVolume", settings, 0, 1, 1);
            s.sound = Slider("SoundVolume", settings, 0, 1, 1);
            s.controls = Add<SwichButton>("Controls", settings);
            // The controls switch holds two objects: the button controls and the wheel.
            s.controls.objects = new[] { Obj("ControlsButtons", s.controls.transform), Obj("ControlsWheel", s.controls.transform) };
            s.vibration = Add<Toggle>("Vibration", settings);
        });
        MenuButton("SettingsBack", settings, -1);

        // 4 Achievements
        Transform achievementsMenu = Menu(menus, "Achievements", 1, canvas);
        achievementsMenu.gameObject.Add<AchievementsMenu>(a =>
        {
            // rowObject is the shared row prefab from MakePrefabs.
            a.rowObject = achievementRow;
            a.scrollRect = List("AchievementsList", achievementsMenu);
            a.failToConnectMenu = 7;
        });
        MenuButton("AchievementsBack", achievementsMenu, -1);

        // 5 Leaderboard
        Transform leaderboard = Menu(menus, "Leaderboard", 1, canvas);
        LeaderboardMenu board = leaderboard.gameObject.AddComponent<LeaderboardMenu>();
        board.boardNumberText = Text("BoardNumber", leaderboard);
        board.playerNickName = Text("PlayerName", leaderboard);
        board.playerPosition = Text("PlayerPosition", leaderboard);
        board.playerTime = Text("PlayerTime", leaderboard);
        board.scrollRect = List("LeaderboardList", leaderboard);
        board.leaderboardRow = leaderboardRow;
        board.failToConnectMenu = 7;
        // Board1 and Board2 load scores 0 and 1, the order of SocialManager's two leaderboards.
        Button("Board1", leaderboard, () => board.LoadScores(0));
        Button("Board2", leaderboard, () => board.LoadScores(1));
        Button("LogOut", leaderboard, board.LogOut);
        MenuButton("LeaderboardBack", leaderboard, -1);

        // 6 Shop
        Transform shop = Menu(menus, "Shop", 1, canvas);
        // IAPProductIndex 0, 1 and 2 pick the rewinds, money and no-ads products in IAPManagers'
        // list. The purchase message is 7, the Message menu again.
        Button("BuyRewinds", shop).gameObject.Add<IAPCoinsProductButton>(b => { b.IAPProductIndex = 0; b.coins = 5; b.productPurchaseMessage = 7; });
        Button("BuyMoney", shop).gameObject.Add<IAPMoneyProductButton>(b => { b.IAPProductIndex = 1; b.money = 1000; b.productPurchaseMessage = 7; });
        Button("BuyNoAds", shop).gameObject.Add<vg_IAPProductButton>(b => b.IAPProductIndex = 2);
        Button("RestorePurchases", shop).gameObject.AddComponent<RestorePurchases>();
        Button("WatchAdMoney", shop).gameObject.Add<WachtAdForMoneyButton>(b => { b.AddMoneyMessage = 7; b.amount = 500; });
        Button("FreeRewind", shop).gameObject.AddComponent<GetFreeCointButton>();
        MenuButton("ShopBack", shop, -1);

        // 7 to 11: message menus
        Message(menus, "Message", MessageType.Default, canvas, "MessageText", "MessageOk").titelText = Text("MessageTitle", menus[7].menu.transform);
        // "Message", added just above, is menu 7, which is why its title is looked up as menus[7].
        // It is followed by RateMe 8, BuyConfirm 9, NoFunds 10 and YesNo 11.
        Message(menus, "RateMe", MessageType.RateMe, canvas, "RateText", "RateYes", "RateNo");
        Message(menus, "BuyConfirm", MessageType.Default, canvas, "BuyText", "BuyYes", "BuyNo");
        // NoFunds is a plain menu with one back button, not a MessageMenu.
        MenuButton("NoFundsOk", Menu(menus, "NoFunds", 1, canvas), -1);
        Message(menus, "YesNo", MessageType.YESNO, canvas, "YesNoText", "Yes", "No");
        // The array is taken only after all twelve menus have been added.
        manager.menus = menus.ToArray();
    }

    /// <summary>
    /// Builds one level's mission buttons and extras. The level and count decide the names: level 1
    /// with count 2 gives Mission11 and Mission12.
    /// </summary>
    static MissionSelectMenu.Level Level(Transform menu, int level, int count)
    {
        var l = new MissionSelectMenu.Level { locked = new GameObject[0], unLocked = new GameObject[0] };
        int first = level * 10 + 1;
        l.levelButton = Enumerable.Range(first, count).Select(n =>
        {
            LevelButton b = Add<LevelButton>("Mission" + n, menu);
            b.button = b.gameObject.AddComponent<Button>();
            b.text = Text("Mission" + n + "Number", b.transform);
            return b;
        }).ToArray();
        // The id "level0" or "level1" matches GameData's prefix and SocialManager's boards.
        l.leaderBoardButton = Button("Leaderboard" + (level + 1), menu).gameObject.AddComponent<LeaderboardButton>();
        l.leaderBoardButton.ID = "level" + level;
        // Each level gets two bonus buttons with ids level*2 and level*2+1. Level 0 has Bonus1 and
        // Bonus2 with ids 0 and 1; level 1 has Bonus3 and Bonus4 with ids 2 and 3.
        l.bonusOne = Bonus("Bonus" + (level * 2 + 1), menu, level * 2);
        l.bonusTwo = Bonus("Bonus" + (level * 2 + 2), menu, level * 2 + 1);
        l.star = Image("LevelStar" + (level + 1), menu);
        l.totalstars = Text("Stars" + (level + 1), menu);
        // There are five coins per level, numbered from level*5+1: MissionCoin1 to 5 for level 0
        // and 6 to 10 for level 1. Each coin's target is whatever active object named "Coins"
        // exists when the coin is built.
        l.coins = Enumerable.Range(level * 5 + 1, 5).Select(n =>
        {
            GameObject coin = Button("MissionCoin" + n, menu, null, false).gameObject;
            coin.AddComponent<FreeCoinButton>().target = GameObject.Find("Coins");
            return coin;
        }).ToArray();
        return l;
    }

    static Button Bonus(string name, Transform menu, int id)
    {
        Button b = Button(name, menu);
        b.gameObject.AddComponent<BonusLevelLoader>().bonusID = id;
        return b;
    }

    /// <summary>
    /// Each upgrade box has a base price of 100 and five block images, named like
    /// EngineUpgradeBlock1.
    /// </summary>
    static UpgradeItem Upgrade(string name, string price, Transform parent)
    {
        UpgradeItem item = Add<UpgradeItem>(name, parent);
        item.button = item.gameObject.AddComponent<Button>();
        item.price = Text(price, item.transform);
        item.basePrice = 100;
        item.blocks = Enumerable.Range(1, 5).Select(i => Image(name + "Block" + i, item.transform)).ToArray();
        return item;
    }

    static ScrollRect List(string name, Transform parent)
    {
        ScrollRect list = Add<ScrollRect>(name, parent);
        // The list's content is a RectTransform child named after the list with "Content" added.
        list.content = (RectTransform)Add<RectTransform>(name + "Content", list.transform);
        return list;
    }

    // The camera rig and the HUD of scenes 2 and 3.
    static void Stage()
    {
        // Stage is shared by ParkingGame and BonusLevel. It builds a rig holding the main camera,
        // its three filters and CarCameras, then the HUD.
        AutoCam rig = Add<AutoCam>("CameraRig");
        GameObject cam = Obj("Main Camera", rig.transform);
        cam.Add<Camera>(c => c.tag = "MainCamera");
        cam.AddComponent<CameraFilterPack_TV_VHS>();
        cam.AddComponent<CameraFilterPack_Distortion_Dream2>();
        cam.AddComponent<CameraFilterPack_Blur_Radial_Fast>();
        cam.AddComponent<CarCameras>();

        GameHud hud = Add<GameHud>("HUD");
        Transform h = hud.transform;
        hud.health = Add<SliderAnimUI>("Health", h);
        hud.health.slider = Slider("HealthSlider", hud.health.transform, 0, 20, 20);
        hud.leftControls = Obj("LeftControls", h);
        Button("Gas", hud.leftControls.transform).gameObject.AddComponent<GasButton>();
        Button("Brake", hud.leftControls.transform).gameObject.AddComponent<BreakButton>();
        // The two steering arrows differ only in SteerFactor: -1 for left and 1 for right.
        Button("SteerLeft", hud.leftControls.transform).gameObject.AddComponent<SteeringArrow>().SteerFactor = -1;
        Button("SteerRight", hud.leftControls.transform).gameObject.AddComponent<SteeringArrow>().SteerFactor = 1;
        hud.rightControls = Obj("RightControls", h);
        SteeringWheelUI wheel = Button("SteeringWheel", hud.rightControls.transform).gameObject.AddComponent<SteeringWheelUI>();
        wheel.UI_Element = Image("SteeringWheelImage", wheel.transform);
        // A linear curve from (0,0) to (1,1) leaves wheel input unchanged, so 0.5 stays 0.5.
        wheel.inputModifier = AnimationCurve.Linear(0, 0, 1, 1);
        hud.countDown = Add<CountDownUI>("CountDown", h);
        hud.countDown.speed = 0.4f;
        hud.countDown.delay = 0.4f;
        // The countdown shows three texts, 3, 2 and 1, each disabled on completion, with a speed
        // and delay of 0.4.
        hud.countDown.objUI = new[] { "3", "2", "1" }.Select(n => new CountDownUI.ObjUI { imagesUI = Text("Count" + n, hud.countDown.transform, n).transform, disableOnComplete = true }).ToArray();
        // Index 0 is Pause in ParkingGame's menu list.
        hud.pause = MenuButton("PauseButton", h, 0);
        hud.timerUI = Add<TimerUI>("Timer", h);
        hud.timerUI.timeText = Text("Time", hud.timerUI.transform);
        hud.timerUI.recordTimeText = Text("RecordTime", hud.timerUI.transform);
        // TimerUI gets three record colours in order: red, white and green.
        hud.timerUI.recordColors = new[] { Color.red, Color.white, Color.green };
        hud.timerUI.gameObject.AddComponent<TimerRecorder>();
        hud.ObjectiveCounter = Text("ObjectiveCounter", h);
        GearShift gear = Add<GearShift>("GearShift", h);
        gear.slider = Slider("GearSlider", gear.transform, 0, 3, 3, true);
        // There are four gear images, P, R, N and D, to go with the gear slider built from 0 to 3.
        gear.gearImages = new[] { "P", "R", "N", "D" }.Select(n => Image("Gear" + n, gear.transform)).ToArray();
        hud.gearShifts = new[] { gear };
        hud.parkTimer = Add<ParkTimer>("ParkTimer", h);
        hud.parkTimer.gameObject.AddComponent<Image>();
        hud.findSpot = Add<SpotFinder>("SpotFinder", h);
        hud.findSpot.UI_Element = (RectTransform)Add<RectTransform>("SpotArrow", hud.findSpot.transform);
        hud.rewinds = Text("Rewinds", h);
        Button turbo = Button("Turbo", h);
        hud.booster = turbo.gameObject.AddComponent<TurboButton>();
        hud.boostImage = Image("BoostFill", turbo.transform);
        hud.airtimeText = Text("Airtime", h);
        hud.highScore = Text("HighScore", h);
        // Every HUD gets the same stuntText object made in MakePrefabs.
        hud.stuntText = stuntText;
        hud.NitroFillPopup = Obj("NitroPopup", h);
        // The nitro popup is a MessageMenu outside any MenuManager list, with its own ad and close
        // buttons. ShowText points at the same text.
        MessageMenu nitro = hud.NitroFillPopup.AddComponent<MessageMenu>();
        nitro.text = Text("NitroText", hud.NitroFillPopup.transform, "Out of nitro? Watch an ad to refill");
        nitro.conformButton = Button("NitroAd", hud.NitroFillPopup.transform);
        nitro.cancelButton = Button("NitroClose", hud.NitroFillPopup.transform);
        hud.NitroFillPopup.AddComponent<ShowText>().Message = nitro.text;
        Button("CameraButton", h).gameObject.AddComponent<CameraButton>();
        Button("ResetButton", h).gameObject.AddComponent<ResetCarButton>();
    }

    static Objectives Objectives(Transform menu)
    {
        Objectives o = menu.gameObject.AddComponent<Objectives>();
        // Adds two objectives to a menu, each with a parent object, a star image and a text, named
        // with 1 or 2. The pause, failed and completed menus each get their own set.
        o.objectives = new[] { 1, 2 }.Select(i => new Objectives.Objective
        {
            parent = Obj("Objective" + i, menu),
            star = Image("WaypointStar" + i, menu),
            text = Text("Waypoint" + i, menu)
        }).ToArray();
        return o;
    }

    static Button GameButton(string name, Transform menu, GameMenuButtons.ButtonType type)
    {
        Button b = Button(name, menu);
        // The button type decides which game action the button triggers, such as Replay, MainMenu
        // or NextLevel.
        b.gameObject.AddComponent<GameMenuButtons>().buttonType = type;
        return b;
    }

    // Scene 2: a parking mission, or free play on the stunt course.
    static void ParkingGame()
    {
        // Stage comes first, so the HUD and camera rig exist before the game objects that follow.
        Stage();
        // The clock is created here and handed to GameManager at the end.
        GlobalClock clock = Add<GlobalClock>("Clock");
        GameObject freeRide = Obj("FreeRide");
        SpawnPoint spawn = Add<SpawnPoint>("FreeSpawn", freeRide.transform);
        StuntCourse(freeRide.transform);

        Transform canvas = Obj("GameMenus").transform;
        var menus = new List<MenuManager.Menu>();
        // The menus here are 0 Pause, 1 Failed, 2 Completed, 3 Message and 4 RateMe. All have time
        // scale 0; the last two get it by copying Pause's.
        Transform pause = Menu(menus, "Pause", 0, canvas);
        pause.gameObject.AddComponent<PouseMenu>().objectives = Objectives(pause);
        MenuButton("Resume", pause, -1);
        GameButton("PauseMainMenu", pause, GameMenuButtons.ButtonType.MainMenu);

        Transform failed = Menu(menus, "Failed", 0, canvas);
        MissionFailedMenu f = failed.gameObject.AddComponent<MissionFailedMenu>();
        f.objectives = Objectives(failed);
        f.missionFailText = Text("FailText", failed);
        f.rewind = Obj("RewindHolder", failed);
        // The rewind button sits inside RewindHolder, which the failed menu holds. The ad rewind
        // is a separate object.
        Button("Rewind", f.rewind.transform).gameObject.AddComponent<RewindButton>();
        f.watchAdrewind = Button("WatchAdRewind", failed).gameObject;
        f.watchAdrewind.AddComponent<WachtAdRewindButton>();
        GameButton("FailedReplay", failed, GameMenuButtons.ButtonType.Replay);
        GameButton("FailedMainMenu", failed, GameMenuButtons.ButtonType.MainMenu);

        Transform completed = Menu(menus, "Completed", 0, canvas);
        MissionCompletedMenu c = completed.gameObject.AddComponent<MissionCompletedMenu>();
        c.objectives = Objectives(completed);
        c.currentTime = Text("YourTime", completed);
        c.yourBestTime = Text("BestTime", completed);
        c.reward = Text("Reward", completed);
        c.stars = Add<CountDownUI>("Stars", completed);
        // Stars appear 0.2 apart and are set to ignore the time scale, while the Completed menu
        // they belong to is registered with 0.
        c.stars.speed = c.stars.delay = 0.2f;
        c.stars.ignoreTimescale = true;
        c.stars.objUI = new[] { 1, 2, 3 }.Select(i => new CountDownUI.ObjUI { imagesUI = Image("Star" + i, c.stars.transform).transform }).ToArray();
        GameButton("NextMission", completed, GameMenuButtons.ButtonType.NextLevel);
        GameButton("CompletedReplay", completed, GameMenuButtons.ButtonType.Replay);
        GameButton("CompletedMainMenu", completed, GameMenuButtons.ButtonType.MainMenu);
        Button("DoubleReward", completed).gameObject.AddComponent<VideoRewardButton>();

        Message(menus, "Message", MessageType.Default, canvas, "MessageText", "MessageOk");
        Message(menus, "RateMe", MessageType.RateMe, canvas, "RateText", "RateYes", "RateNo");
        Add<MenuManager>("MenuManager", canvas).menus = menus.ToArray();

        GameManager gm = Add<GameManager>("GameManager");
        gm.clock = clock;
        gm.rewindSpeed = -5;
        // 1 and 2 are the indices of Failed and Completed in this scene's list.
        gm.GameOverMenuName = 1;
        gm.GameFinishMenuName = 2;
        // Free ride starts at FreeSpawn inside FreeRide, the same parent as the stunt course.
        gm.freeRideSpawns = new[] { spawn };
    }

    // The stunt course, straight ahead of the free play spawn point.
    static void StuntCourse(Transform course)
    {
        // Objects are laid out along local z, most near the centre line: star 10, booster 20, gate
        // 25, turbine 30, jumper 40, hammer at x 6 z 50, wall 60, cone 66, sign 72, floors 78,
        // hider 84, push 90, stamper at x 6 z 95 and teleporter 110.
        StarPickup star = Add<StarPickup>("StarPickup", course);
        star.transform.localPosition = new Vector3(0, 0, 10);
        Star(star, 100);

        Booster booster = Add<Booster>("Booster", course);
        booster.transform.localPosition = new Vector3(0, 0, 20);
        // The booster's Object field points at its own game object.
        booster.Object = booster.gameObject;
        Box(booster.gameObject, new Vector3(4, 1, 2), true);

        Gate gate = Add<Gate>("Gate", course);
        gate.transform.localPosition = new Vector3(0, 0, 25);
        Box(gate.gameObject, new Vector3(4, 3, 1), true);
        // There are two gate actions, set by field name. The first is disabled on start and
        // adjusts GateLights; the second is of type Out and adjusts GateBarrier.
        var action = new Gate.GateAction();
        Set(action, "_disabledOnStart", true);
        Set(action, "_listToAdjust", new[] { Obj("GateLights", gate.transform) });
        var leave = new Gate.GateAction();
        Set(leave, "_gateActionType", Gate.GateActionType.Out);
        Set(leave, "_listToAdjust", new[] { Obj("GateBarrier", gate.transform) });
        Set(gate, "_gateActions", new[] { action, leave });

        Turbine turbine = Add<Turbine>("Turbine", course);
        turbine.transform.localPosition = new Vector3(0, 0, 30);
        Box(turbine.gameObject, new Vector3(4, 6, 2), true, new Vector3(0, 3, 0));
        turbine.gameObject.AddComponent<ObjectRotator>().pivot = Obj("TurbineBlades", turbine.transform);

        Jumper jumper = Add<Jumper>("Jumper", course);
        jumper.transform.localPosition = new Vector3(0, 0, 40);
        Box(jumper.gameObject, new Vector3(4, 4, 3), true);

        Hammer hammer = Add<Hammer>("Hammer", course);
        hammer.transform.localPosition = new Vector3(6, 0, 50);
        hammer.target = Obj("HammerHead", hammer.transform).transform;
        // The hammer's rotation speed is 90 around z, written by field name.
        Set(hammer, "rotationspeed", new Vector3(0, 0, 90));
        Box(hammer.gameObject, new Vector3(1, 1, 1), false);

        ExplodeWall wall = Add<ExplodeWall>("ExplodeWall", course);
        wall.transform.localPosition = new Vector3(0, 0, 60);
        Box(wall.gameObject, new Vector3(4, 3, 1), true);
        // The three wall pieces sit at local (-1,1,0), (0,2,0) and (1,3,0); i=1 gives x 1-2 = -1
        // and y 1.
        Set(wall, "_wallPieces", new[] { 1, 2, 3 }.Select(i =>
        {
            GameObject piece = Obj("WallPiece" + i, wall.transform);
            piece.transform.localPosition = new Vector3(i - 2, i, 0);
            return piece;
        }).ToArray());

        // The cone and the sign each get a Rigidbody first, then their destructible component on
        // the same object.
        DestructCone cone = Add<Rigidbody>("DestructCone", course).gameObject.AddComponent<DestructCone>();
        cone.transform.localPosition = new Vector3(0.5f, 0, 66);
        cone.gameObject.AddComponent<AudioSource>();
        Box(cone.gameObject, new Vector3(0.5f, 1, 0.5f), false);
        // The cone has two boxes: a small 0.5 x 1 x 0.5 body and a 4 x 2 x 6 box made with the
        // same flag as the course's gates and zones.
        Box(cone.gameObject, new Vector3(4, 2, 6), true);
        cone.iconHolder = Obj("ConeIconHolder", cone.transform).transform;
        cone.warningIcon = Obj("ConeIcon", cone.iconHolder).transform;

        DestructRoadsign sign = Add<Rigidbody>("DestructRoadsign", course).gameObject.AddComponent<DestructRoadsign>();
        sign.transform.localPosition = new Vector3(-0.5f, 0, 72);
        sign.gameObject.AddComponent<AudioSource>();
        Box(sign.gameObject, new Vector3(0.5f, 2, 0.5f), false);
        sign.lightObject = Obj("RoadsignLight", sign.transform);

        FloorActivator floors = Add<FloorActivator>("FloorActivator", course);
        floors.transform.localPosition = new Vector3(0, 0, 78);
        Box(floors.gameObject, new Vector3(4, 3, 1), true);
        floors.floorOne = Add<MirrorReflectionCustom>("Floor1", floors.transform);
        floors.floorTwo = Add<MirrorReflectionCustom>("Floor2", floors.transform);
        floors.floorThree = Add<MirrorReflectionCustom>("Floor3", floors.transform);
        // FloorToActivate is 2, out of the three floors above.
        floors.FloorToActivate = 2;

        FloorDesactivator hider = Add<FloorDesactivator>("FloorDesactivator", course);
        hider.transform.localPosition = new Vector3(0, 0, 84);
        Box(hider.gameObject, new Vector3(4, 3, 1), true);
        hider.objectsToDisable = new[] { Add<MeshRenderer>("FloorMesh", hider.transform) };

        AddForce push = Add<AddForce>("AddForce", course);
        push.transform.localPosition = new Vector3(0, 0, 90);
        // The push is set up through its setters: velocity-change mode, pointing up, with force 6.
        push.SetForceMode(ForceMode.VelocityChange);
        push.SetDirection(Vector3.up);
        push.SetForce(6);
        Box(push.gameObject, new Vector3(4, 1, 1), false);

        Stamper stamper = Add<Stamper>("Stamper", course);
        stamper.gameObject.AddComponent<Animation>();
        // The stamper gets an Animation and no box.
        stamper.transform.localPosition = new Vector3(6, 0, 95);

        Teleporter teleporter = Add<Teleporter>("Teleporter", course);
        teleporter.transform.localPosition = new Vector3(0, 0, 110);
        Box(teleporter.gameObject, new Vector3(4, 3, 2), true);
        GameObject exit = Obj("TeleportExit", course);
        exit.transform.localPosition = new Vector3(30, 0, 0);
        // The only teleport exit is at local x 30, beside the course origin.
        teleporter.teleportExit = new[] { exit.transform };

        StuntObjectCollection toggles = Add<StuntObjectCollection>("StuntObjectCollection", course);
        // Each button calls one StuntObjectCollection method directly.
        Button("ToggleBoosters", toggles.transform, toggles.ToggleBoosters);
        Button("ToggleTurbines", toggles.transform, toggles.ToggleTurbines);
        Button("ToggleJumpers", toggles.transform, toggles.ToggleJumpers);
        Button("ToggleHammers", toggles.transform, toggles.ToggleHammers);
        Button("ReverseHammers", toggles.transform, toggles.ReverseHammers);
    }

    /// <summary>
    /// Sets up a star pickup: the money it gives, a rise of 2 over 0.5, child star and money
    /// objects with a SpriteRenderer on the money, and a 3 x 2 x 1 box centred 1 up.
    /// </summary>
    static void Star(StarPickup star, int money)
    {
        star.moneyToGet = money;
        star.moveUp = 2;
        star.animMoveTime = 0.5f;
        star.star = Obj(star.name + "Star", star.transform);
        star.money = Obj(star.name + "Money", star.transform);
        star.money.AddComponent<SpriteRenderer>();
        Box(star.gameObject, new Vector3(3, 2, 1), true, new Vector3(0, 1, 0));
    }

    // Scene 3: a bonus level, three stars to collect before the time runs out.
    static void BonusLevel()
    {
        Stage();
        BonusLevelManager manager = Add<BonusLevelManager>("BonusLevelManager");
        // The bonus car spawns at BonusSpawn.
        manager.spawnPoint = Add<SpawnPoint>("BonusSpawn");
        var stars = new List<GameObject[]>();
        // This builds four missions of three stars each, at z 10, 20 and 30. ToArray runs the
        // Select inside the loop, so each lambda sees the current m. Names use m+1 and z/10, so
        // m=0 with z=20 gives BonusStar1_2.
        for (int m = 0; m < 4; m++)
            stars.Add(new[] { 10, 20, 30 }.Select(z =>
            {
                StarPickup star = Add<StarPickup>("BonusStar" + (m + 1) + "_" + z / 10, null, false);
                star.transform.localPosition = new Vector3(0, 0, z);
                Star(star, 50);
                return star.gameObject;
            }).ToArray());
        // Mission m shows its own three stars and lists the other nine as inactive. Mission 1, for
        // example, shows BonusStar2_1 to 2_3 and hides the BonusStar1, 3 and 4 sets. There are
        // four missions, as many as the bonus ids 0 to 3 that Level gives out.
        manager.bonusMissions = Enumerable.Range(0, 4).Select(m => new BonusLevelManager.BonusMission
        {
            objecsActive = stars[m],
            objecsInActive = stars.Where((s, i) => i != m).SelectMany(s => s).ToArray()
        }).ToArray();
        manager.timer = 30;
        manager.OnCompleteWindow = Obj("BonusComplete", null, false);
        // The completion window's two buttons call LoadMenu and NextMission on the manager, and
        // the window also holds the coin text and a rate-me object.
        Button("BonusMenu", manager.OnCompleteWindow.transform, manager.LoadMenu);
        Button("BonusNext", manager.OnCompleteWindow.transform, manager.NextMission);
        manager.totalCoins = Text("BonusCoins", manager.OnCompleteWindow.transform);
        manager.rateMe = Obj("BonusRateMe", manager.OnCompleteWindow.transform, false);
    }
}
