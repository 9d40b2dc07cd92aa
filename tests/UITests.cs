/*
 * Checks the game's UI components (message boxes, menu history, pause, countdown, timer colours
 * and slider animation) through clicks, waits and the values they show. Most facts wait three
 * seconds for loading, then either click named elements or start mission 1 and change game state
 * directly, reading the effect after a timed wait.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Menus;
using Xunit;

// Events, touches, menus and tweens, through the game's own UI components.
public class UITests : GameTest
{
    [Fact]
    public void MessageMenuCallsItsListenersOnceThenClearsThem()
    {
        Do("wait 3");
        int confirmed = 0, cancelled = 0;
        // Clicking Yes runs the confirm listener once and returns to the main menu. A later box
        // with a null confirm then runs nothing on Yes.
        MenuManager.instance.MessageBox("Sure?", MessageType.YESNO, () => confirmed++, null);
        Assert.Equal("YesNo", Shown("menu"));
        Assert.Equal("Sure?", Shown("text YesNoText"));
        Do("click Yes");
        Assert.Equal("Main", Shown("menu"));
        MenuManager.instance.MessageBox("Again?", MessageType.YESNO, null, () => cancelled++);
        Do("click Yes");
        // A null cancel listener leaves the earlier one in place, so this No fires it once and
        // clears it. The next No finds nothing, which is why cancelled ends at 1.
        MenuManager.instance.MessageBox("Cancel?", MessageType.YESNO, null, null);
        Do("click No");
        MenuManager.instance.MessageBox("Once more?", MessageType.YESNO, null, null);
        Do("click No");
        Assert.Equal(1, confirmed);
        Assert.Equal(1, cancelled);
    }

    [Fact]
    public void MenuButtonsWalkTheMenuHistoryAndSetTheTimeScale()
    {
        // Closing the message returns to the shop it came from, and Back from the shop returns to
        // the main menu.
        Do("wait 3", "click ShopButton", "click BuyMoney", "wait 0.2");
        Assert.Equal("Message", Shown("menu"));
        Do("click MessageOk");
        Assert.Equal("Shop", Shown("menu"));
        Assert.Equal("Shop", Shown("text MenuTitle"));
        Do("click ShopBack");
        Assert.Equal("Main", Shown("menu"));
        Assert.False(Visible("button ShopBack"));

        StartMission(1);
        Do("click PauseButton");
        Assert.Equal("Pause", Shown("menu"));
        // Pause sets the time scale to 0, so the shown time must not change across a one-second
        // wait.
        Assert.Equal(0, Time.timeScale);
        string time = Shown("text Time");
        Do("wait 1");
        Assert.Equal(time, Shown("text Time"));
        Do("click Resume");
        Assert.Equal("-", Shown("menu"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CountDownShowsEachNumberThenStartsPlay()
    {
        // At 0.3 s the count shows 3 and car input is off. At 1.1 s it shows 2, and at 2.6 s the
        // count is gone, play has started and input is on.
        Do("wait 3", "click PlayButton", "click Mission1", "wait 0.3");
        Assert.Equal("3", Shown("text Count3"));
        Assert.True(GameManager.instance.currentCar.axisCarController.disableInput);
        Do("wait 0.8");
        Assert.Equal("2", Shown("text Count2"));
        Assert.False(Visible("text Count3"));
        Do("wait 1.5");
        Assert.False(Visible("text Count1"));
        Assert.Equal(GameManager.GameState.GameInProgress, GameManager.instance.state.currentState);
        Assert.False(GameManager.instance.currentCar.axisCarController.disableInput);
    }

    [Fact]
    public void TimerResetsToItsStartAndKeepsItsColorIndexInRange()
    {
        Do("wait 3");
        StartMission(1);
        TimerUI timer = GameHud.instance.timerUI;
        Do("wait 1");
        timer.ResetTimer();
        Assert.Equal(60, timer.time);
        // With onComplete cleared, -60 and then 10 only test colour choice: a negative time still
        // picks recordColors[0], and an empty array falls back to normalColor.
        timer.onComplete = null;
        timer.time = -60;
        Do("wait 0.1");
        Assert.Equal(timer.recordColors[0], timer.timeText.color);
        timer.recordColors = new Color[0];
        timer.time = 10;
        Do("wait 0.1");
        Assert.Equal(timer.normalColor, timer.timeText.color);
    }

    [Fact]
    public void SliderAnimationReachesItsValue()
    {
        Do("wait 3");
        StartMission(1);
        GameManager.instance.currentCar.health = 8;
        Do("wait 0.5");
        // Half a second after health is set to 8, the slider is still between 8.5 and 19.5. It
        // shows exactly 8 by 1.1 s.
        Assert.InRange(float.Parse(Shown("slider HealthSlider")), 8.5f, 19.5f);
        Do("wait 0.6");
        Assert.Equal("8", Shown("slider HealthSlider"));
    }
}
