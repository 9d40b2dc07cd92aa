/*
 * Exercises the game's paid, ad and social services end to end, mostly by clicking named UI
 * elements and reading the shown text. Restart with a fresh temporary data directory stands for a
 * new install, so anything that comes back afterwards must come from a purchase restore or from
 * the cloud save. Static switches such as UnityPurchasing.ApprovePurchases and
 * Advertisement.result decide how the stubbed services answer, and they are set before the click
 * they should affect.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using WelbeVel;
using WelbeVel.IAP;
using Xunit;

// The services the game calls: billing with its cloud restore, rewarded ads, leaderboards and iCloud saving.
public class ServiceTests : GameTest
{
    [Fact]
    public void PurchaseIsUnpaidUntilApprovedAndARestoreOnANewInstallGivesItBack()
    {
        // Purchases are not approved yet, so buying fails, the message menu opens and money stays
        // at 0.
        Do("wait 3", "click ShopButton", "click BuyMoney", "wait 0.2");
        Assert.Equal("Message", Shown("menu"));
        Assert.StartsWith("Fail to purchase product", Shown("text MessageText"));
        Assert.Equal("0", Shown("text Money"));

        Do("click MessageOk");
        UnityPurchasing.ApprovePurchases();
        Do("click BuyMoney", "wait 0.2");
        Assert.Equal("You have received $1000", Shown("text MessageText"));
        // The money text uses a thousands separator. This purchase also sets noAds, which turns
        // off the loading screen ad.
        Assert.Equal("1,000", Shown("text Money"));
        Assert.True(GameData.instance.noAds);
        Assert.False(LoadingScreen.instance.EnableAd);
        Do("click MessageOk", "click BuyRewinds", "wait 0.2");
        Assert.Equal("10", Shown("text Coins"));

        // After the new install, a restore must bring back both the money and noAds and report the
        // cloud restore.
        Restart(Directory.CreateTempSubdirectory("game-data").FullName);
        Do("wait 3");
        Singleton<vg_IAPManagers>.instance.RestorePurchases();
        Do("wait 0.5");
        Assert.Equal("1,000", Shown("text Money"));
        Assert.True(GameData.instance.noAds);
        Assert.Equal("Data has been restored from the cloud", Shown("text MessageText"));
    }

    [Fact]
    public void RewardedAdsPayOnFinishedAndExplainAFailure()
    {
        Do("wait 3", "click ShopButton", "click WatchAdMoney", "wait 0.2");
        Assert.Equal("You have received $500", Shown("text MessageText"));
        Assert.Equal("500", Shown("text Money"));
        // A rewarded ad pays $500, and its button is hidden afterwards.
        Assert.False(Visible("button WatchAdMoney"));

        Do("click MessageOk", "click FreeRewind", "wait 0.2");
        Assert.Equal("6", Shown("text Coins"));

        // The next ad is made to fail, so the rewind count must stay at 6 and an explanation is
        // shown instead.
        Advertisement.result = ShowResult.Failed;
        Do("click FreeRewind", "wait 0.2");
        Assert.Equal("Unable to show the video", Shown("text MessageText"));
        Assert.Equal("6", Shown("text Coins"));
    }

    [Fact]
    public void FinishingALevelReportsItsScoreToTheLeaderboard()
    {
        Do("wait 3");
        // Completing all ten missions of level 0 is what puts a score on board 1.
        for (int i = 0; i < 10; i++) LevelManager.instance.CompleteMission(0, i, 10, 50);
        Do("click LeaderboardButton", "click Board1", "wait 0.2");
        Assert.Equal("1", Shown("text BoardNumber"));
        Assert.Equal("Player", Shown("text PlayerName"));
        Assert.Equal("1", Shown("text PlayerPosition"));
        Assert.Equal("01:00:00", Shown("text PlayerTime"));
        Assert.Equal("1", Shown("text RowPosition"));
        Assert.Equal("Player", Shown("text RowName"));

        // After logging out, opening a board authenticates again. Board 2 has no score, so the
        // position shows "-".
        Do("click LogOut");
        Assert.False(Social.localUser.authenticated);
        Do("click Board2", "wait 0.2");
        Assert.True(Social.localUser.authenticated);
        Assert.Equal("2", Shown("text BoardNumber"));
        Assert.Equal("-", Shown("text PlayerPosition"));
    }

    [Fact]
    public void ICloudSavedValuesComeBackOnANewInstall()
    {
        Do("wait 3");
        WelbeVel.iCloud.iCloudGameSaving.SetInt("coins", 42);
        WelbeVel.iCloud.iCloudGameSaving.SetString("name", "Player");
        WelbeVel.iCloud.iCloudGameSaving.SetFloat("volume", 0.5f);
        WelbeVel.iCloud.iCloudGameSaving.SaveData();
        Do("wait 0.2");
        // SaveData writes a file named saveFileName into the current data directory.
        Assert.True(File.Exists(Path.Combine(data, WelbeVel.iCloud.iCloudGameSaving.saveFileName)));

        Restart(Directory.CreateTempSubdirectory("game-data").FullName);
        // Right after the restart, reads return the default, and the cloud values arrive only
        // after the short wait. A key never set returns the default passed in, here 7.
        Assert.Equal(0, WelbeVel.iCloud.iCloudGameSaving.GetInt("coins", 0));
        Do("wait 0.2");
        Assert.Equal(42, WelbeVel.iCloud.iCloudGameSaving.GetInt("coins", 0));
        Assert.Equal("Player", WelbeVel.iCloud.iCloudGameSaving.GetString("name", ""));
        Assert.Equal(0.5f, WelbeVel.iCloud.iCloudGameSaving.GetFloat("volume", 0));
        Assert.Equal(7, WelbeVel.iCloud.iCloudGameSaving.GetInt("missing", 7));

        // a save asked for before the cloud has answered, with a saved game there and with none
        SaveBeforeTheCloudAnswersAndReadItBack(43);
        // Pointing cloud at an empty directory repeats the check with no saved game to load.
        cloud = Path.Combine(data, "empty-cloud");
        SaveBeforeTheCloudAnswersAndReadItBack(44);
    }

    /// <summary>
    /// Sets and saves coins on a fresh install before waiting for the cloud, then checks that a
    /// second fresh install reads that value back.
    /// </summary>
    void SaveBeforeTheCloudAnswersAndReadItBack(int coins)
    {
        Restart(Directory.CreateTempSubdirectory("game-data").FullName);
        WelbeVel.iCloud.iCloudGameSaving.SetInt("coins", coins);
        WelbeVel.iCloud.iCloudGameSaving.SaveData();
        Do("wait 0.2");
        Restart(Directory.CreateTempSubdirectory("game-data").FullName);
        Do("wait 0.2");
        Assert.Equal(coins, WelbeVel.iCloud.iCloudGameSaving.GetInt("coins", 0));
    }
}
