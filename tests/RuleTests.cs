/*
 * Drives LevelManager and AchievementsManager through their singletons and checks the records they
 * keep, without clicking through menus. Each fact starts after the constructor's three-second
 * wait, and the level facts complete level 0 missions with the arguments 10 and 50, so the stars
 * and records below follow from that one input.
 */
using System.Collections.Generic;
using Xunit;

// The rules the jobs rest on: mission unlocking and reporting, the next mission, achievement progress.
public class RuleTests : GameTest
{
    public RuleTests() { Do("wait 3"); }

    [Fact]
    public void CompletingMissionsUnlocksInOrderAndReportsTheLevelOnceAllAreDone()
    {
        LevelManager levels = LevelManager.instance;
        // After nine of the ten missions, the tenth is playable, level 1 is still locked and the
        // level record is still 0. Only the tenth completion changes these.
        for (int i = 0; i < 9; i++) levels.CompleteMission(0, i, 10, 50);
        Assert.True(levels.levelRecords[0].missionRecord[9].interactable);
        Assert.Equal(3, levels.levelRecords[0].missionRecord[8].starsScore);
        Assert.False(levels.levelRecords[1].unlocked);
        Assert.Equal(0, levels.levelRecords[0].levelRecord);

        levels.CompleteMission(0, 9, 10, 50);
        Assert.True(levels.levelRecords[0].levelCompleted);
        Assert.True(levels.levelRecords[1].unlocked);
        Assert.True(levels.levelRecords[1].missionRecord[0].interactable);
        Assert.Equal(60, levels.levelRecords[0].levelRecord);
        Assert.Equal(0, levels.GetNeededStars(0));
        Assert.Equal(3, levels.GetNeededStars(1));

        // Swapping the arguments to 50 and 10 drops the result from the 3 stars seen above to 1.
        levels.CompleteMission(1, 0, 50, 10);
        Assert.Equal(1, levels.levelRecords[1].missionRecord[0].starsScore);
    }

    [Fact]
    public void NextMissionAfterTheLastOfALevelGoesOnOrBackToTheMenu()
    {
        LevelManager levels = LevelManager.instance;
        for (int i = 0; i < 10; i++) levels.CompleteMission(0, i, 10, 50);
        // Bonus level 1 is saved as completed before the jump from level 0's last mission. The
        // game scene is then expected at level 1, mission 0.
        GameData.instance.SaveCompletedBonuslevel(1);
        levels.currentLevel = 0;
        levels.currentMissions = 9;
        levels.StartNextMission();
        Do("wait 1");
        Assert.Equal("ParkingGame", UnityEngine.Engine.SceneName);
        Assert.Equal(1, levels.currentLevel);
        Assert.Equal(0, levels.currentMissions);

        // Nothing in this test completes any level 1 mission, and from mission 1 the next step is
        // expected to be the main menu.
        levels.currentMissions = 1;
        levels.StartNextMission();
        Do("wait 1");
        Assert.Equal("MainMenu", UnityEngine.Engine.SceneName);
    }

    [Fact]
    public void AchievementProgressIsClampedNotifiesOnceAndCanReset()
    {
        AchievementsManager manager = AchievementsManager.instance;
        var notified = new List<string>();
        manager.onNotification = a => notified.Add(a.name);
        // 5 then 1 would sum to 6, but points stop at 2, and both calls together notify only once.
        manager.ProgressAchievement(AchievementsManager.AchievementsType.SwitchGear, 5);
        manager.ProgressAchievement(AchievementsManager.AchievementsType.SwitchGear, 1);
        AchievementsManager.Achievement gear = manager.achievements.Find(a => a.GlobalID == "gear");
        Assert.Equal(2, gear.points);
        Assert.Equal(new[] { "Gearhead" }, notified);
        // With true as the third argument, points go back to 0 whatever the amount.
        manager.ProgressAchievement(AchievementsManager.AchievementsType.SwitchGear, 0, true);
        Assert.Equal(0, gear.points);
        manager.ProgressAchievement(AchievementsManager.AchievementsType.Win, 1);
        Assert.Equal(new[] { "Gearhead", "Winner" }, notified);
    }

    [Fact]
    public void AFreshAccountWithNoAchievementsStillFinishesLoading()
    {
        bool loaded = false;
        // An account with nothing recorded must still raise OnAchievementsLoaded within a tenth of
        // a second.
        AchievementsManager.instance.OnAchievementsLoaded = () => loaded = true;
        AchievementsManager.instance.GetSocialAchievements();
        Do("wait 0.1");
        Assert.True(loaded);
    }
}
