/*
 * Each test waits for the start scenes to reach the main menu, then starts mission 1 with the
 * GameTest helpers. It drives by holding and releasing the HUD controls, and checks the result on
 * the screen lines that Shown reads.
 */
using UnityEngine;
using Xunit;

// The car, its brake and reverse, and the rewind, through the game's own components.
public class DrivingTests : GameTest
{
    /// <summary>
    /// The car's rigidbody is read afresh on each access, so it always follows the car that
    /// GameManager currently holds.
    /// </summary>
    Rigidbody Car { get { return GameManager.instance.currentCar.carRigidbody; } }

    [Fact]
    public void DrivingIntoBothSpotsFinishesTheMission()
    {
        Do("wait 3");
        StartMission(1);
        Do("down Gas", "wait 3.5");
        Assert.Equal("1/2", Shown("text ObjectiveCounter"));
        Assert.Equal("-", Shown("menu"));
        Do("wait 4.5");
        Assert.Equal("2/2", Shown("text ObjectiveCounter"));
        Assert.Equal("Completed", Shown("menu"));
        Assert.Equal("500", Shown("text Reward"));
        // Only the prefix is checked because the exact reach times vary; "00:0" just proves each
        // spot was reached within the first ten seconds.
        Assert.StartsWith("Waypoint: 1: 00:0", Shown("text Waypoint1"));
        Assert.StartsWith("Waypoint: 2: 00:0", Shown("text Waypoint2"));
        Do("click CompletedMainMenu", "wait 1");
        Assert.Equal("500", Shown("text Money"));
        Do("click PlayButton");
        // An empty button state means unlocked; locked missions show "off", so finishing mission 1
        // has opened mission 2.
        Assert.Equal("", Shown("button Mission2"));
    }

    [Fact]
    public void BrakingStopsShortAndReverseDrivesAway()
    {
        Do("wait 3");
        StartMission(1);
        Do("down Gas", "wait 1", "up Gas", "down Brake", "wait 1");
        // An exact zero is possible because the stub controller sets speed to 0 once a frame's
        // braking would carry it past zero.
        Assert.Equal(0, Car.velocity.magnitude);
        Assert.InRange(Car.transform.position.z, 1, 15);
        Assert.Equal("0/2", Shown("text ObjectiveCounter"));

        // A slider value of 1 matches the stub's reverse gear, so the same gas input now moves the
        // car toward negative z.
        Do("up Brake", "slide GearSlider 1", "down Gas", "wait 2");
        Assert.True(Car.transform.position.z < 0);
    }

    [Fact]
    public void RewindGivesTheTimerBackTheTimeTheClockRanBack()
    {
        Do("wait 3");
        StartMission(1);
        // 65 seconds outlasts the mission clock, so the mission fails with the timer at zero.
        Do("wait 65");
        Assert.Equal("Failed", Shown("menu"));
        Assert.Equal("00:00:00", Shown("text Time"));
        Do("click Rewind", "wait 1.5");
        Assert.Equal("4", Shown("text Rewinds"));
        Assert.Equal("-", Shown("menu"));
        // The rewind hands back between 5 and 10 seconds, and the 9 seconds of waiting and driving
        // that follow are enough to finish.
        Assert.InRange(GameHud.instance.timerUI.time, 5, 10);
        Do("wait 3", "down Gas", "wait 6");
        Assert.Equal("Completed", Shown("menu"));
    }
}
