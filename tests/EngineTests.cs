/*
 * Each test boots through the start scenes and then checks engine-level behaviour directly on the
 * singletons and GameManager's state machine. It checks the game state and the scene name between
 * single Engine.Frame calls or timed waits.
 */
using System.Linq;
using UnityEngine;
using WelbeVel;
using Xunit;

// The engine rules the game rests on: singletons, state machines, scene loads and saved data.
public class EngineTests : GameTest
{
    [Fact]
    public void SingletonKeepsTheFirstInstanceAcrossScenesAndFindsSubclasses()
    {
        GameData first = GameData.instance;
        // A second GameData component is added while one exists, and it must be gone one frame
        // later.
        var copy = new GameObject("Copy").AddComponent<GameData>();
        Engine.Frame(Host.FrameTime);
        // Unity's overloaded equality makes a destroyed component compare equal to null, which is
        // why == is used here rather than Assert.Null.
        Assert.True(copy == null);
        Do("wait 3");
        Assert.Equal("MainMenu", Engine.SceneName);
        Assert.Same(first, GameData.instance);
        // Asking the singleton for the base type vg_IAPManagers must find the IAPManagers subclass
        // that is present in the scene.
        Assert.IsType<IAPManagers>(Singleton<WelbeVel.IAP.vg_IAPManagers>.instance);
        Assert.Single(Object.FindObjectsOfType<LevelManager>());
    }

    [Fact]
    public void InitializationShowsTheLogoThenLoadsTheMenu()
    {
        // The Loading slider is found before any time passes, so it shows progress partway through
        // the Init scene.
        var slider = GameObject.Find("Loading").GetComponent<UnityEngine.UI.Slider>();
        Do("wait 0.5");
        Assert.InRange(slider.value, 0.2f, 0.4f);
        Assert.Equal("Init", Engine.SceneName);
        Do("wait 2");
        Assert.Equal("MainMenu", Engine.SceneName);
        Assert.True(Social.localUser.authenticated);
        Assert.Equal("Main", Shown("menu"));
        Assert.Equal("0", Shown("text Money"));
        Assert.Equal("5", Shown("text Coins"));
        Assert.Equal("Main", Shown("text MenuTitle"));
    }

    [Fact]
    public void GameStateMachineRunsStartUpThenPlayAndDefersARewind()
    {
        Do("wait 3");
        StartMission(1);
        GameManager gm = GameManager.instance;
        Assert.Equal(GameManager.GameState.GameInProgress, gm.state.currentState);
        Assert.False(gm.currentCar.carRigidbody.isKinematic);
        Do("wait 5");
        // With false as the second argument the change is not applied at once: the state stays
        // GameInProgress until the next frame.
        gm.state.SetState(GameManager.GameState.GameRewind, false);
        Assert.Equal(GameManager.GameState.GameInProgress, gm.state.currentState);
        Engine.Frame(Host.FrameTime);
        Assert.Equal(GameManager.GameState.GameRewind, gm.state.currentState);
        // A kinematic body is skipped by the car controller, so the car cannot drive while the
        // rewind plays.
        Assert.True(gm.currentCar.carRigidbody.isKinematic);
        Do("wait 1");
        // After 5 seconds of play, one second of rewinding restores nearly the full minute, and
        // the game goes back to its start-up state.
        Assert.InRange(GameHud.instance.timerUI.time, 59, 60);
        Assert.Equal(GameManager.GameState.GameStartUp, gm.state.currentState);
    }

    [Fact]
    public void LoadingScreenReportsTheSceneAndIgnoresASecondLoad()
    {
        Do("wait 3");
        string changed = null;
        LoadingScreen.instance.onSceneChanged += s => changed = s;
        // The second Load comes while the first is still running and is ignored, so only
        // BonusLevel is loaded and reported.
        LoadingScreen.instance.Load("BonusLevel");
        LoadingScreen.instance.Load("ParkingGame");
        Do("wait 1");
        Assert.Equal("BonusLevel", Engine.SceneName);
        Assert.Equal("BonusLevel", changed);
    }}
