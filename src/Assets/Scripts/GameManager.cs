/*
 * Runs one play session in one of two modes, chosen by GameData's freePlay flag. In free play it
 * spawns the selected car at a random free-ride spawn point and only plays music. Otherwise it
 * instantiates the current mission and ticks a GameState machine from Update. That machine reacts
 * to the countdown, the timer and the mission's park spots. Mission play moves through
 * GameStartUp, GameInProgress, an optional GameRewind and GameOver, and each Begin_, Update_ or
 * End_ method toggles the car's input, physics and damage flags and the Chronos global clock.
 */
using Chronos;
using UnityEngine;
using WelbeVel.Menus;
using WelbeVel;

public class GameManager : MonoBehaviour {
  [Header("Rewind")]
  public GlobalClock clock;
  /// <summary>
  /// Assigned to the Chronos clock's localTimeScale while rewinding; the default of -1 runs
  /// recorded time backwards at normal speed.
  /// </summary>
  public float rewindSpeed = -1;
  /// <summary>
  /// Longest a rewind lasts, in seconds; copied into rewindCounter when a rewind begins.
  /// </summary>
  public float rewindtime = 2.0f;
  float rewindCounter;
  [MenuName]
  [Header("Menus")]
  public int GameOverMenuName;
  [MenuName]
  public int GameFinishMenuName;

  [Header("In Game Music")]
  public AudioClip gameMusic;
  public AudioClip missionfinishSounds;
  public AudioClip missionFailedSounds;

  public System.Action<CarPlayer> carChanged;

  /// <summary>
  /// Set only by the first Awake; a later GameManager keeps the existing instance, and SpawnPlayer
  /// works through instance rather than this.
  /// </summary>
  public static GameManager instance;

  CarPlayer _currentCar;
  GameHud gameHud;

  CameraFilterPack_TV_VHS camFx;

  public enum GameOverType {
    OutOfTime,
    TooMuchDamage
  }

  [Header("Freemode spawn")]
  GameObject playerSpawn;
  public SpawnPoint[] freeRideSpawns;

  public CarPlayer currentCar {
    get {
      return _currentCar;
    }
    // Every assignment, including null, passes the new car to carChanged subscribers.
    set {
      _currentCar = value;
      if(carChanged != null) {
        carChanged(_currentCar);
      }
    }
  }

  public Mission currentMissions {
    get;
    set;
  }

  void Awake() {
    if(instance == null) {
      instance = this;
    }

    // Free play spawns the car at once; mission play builds the state machine and the mission here
    // so that Start can use currentMissions, and hides every free-ride spawn point.
    if(GameData.instance.freePlay) {
      Debug.LogWarning("FREEPLAY Awake");
      SpawnPlayer();
    } else {
      if(clock == null) {
        clock = FindObjectOfType<GlobalClock>();
      }

      state = new StateMachine<GameState>(this);
      CreateMission();

      for(int i = 0; i < freeRideSpawns.Length; i++) {
        freeRideSpawns[i].transform.parent.gameObject.SetActive(false);
      }
    }
  }

  public void SpawnPlayer() {
    if(GameManager.instance.currentCar != null) {
      Destroy(GameManager.instance.currentCar.gameObject);
    }

    // On the first spawn, Random.Range with int bounds excludes the upper bound, so rand is a
    // valid index whenever the array has entries; with no spawn points, a new empty GameObject at
    // the origin is used.
    if(playerSpawn == null) {
      int rand = Random.Range(0, freeRideSpawns.Length);
      if(freeRideSpawns.Length > 0) {
        playerSpawn = freeRideSpawns[rand].gameObject;
      } else {
        playerSpawn = new GameObject();
      }

      // Only the chosen spawn point's parent stays active.
      for(int i = 0; i < freeRideSpawns.Length; i++) {
        if(i != rand)
          freeRideSpawns[i].transform.parent.gameObject.SetActive(false);
        else
          freeRideSpawns[i].transform.parent.gameObject.SetActive(true);
      }

    } else {
      for(int i = 0; i < freeRideSpawns.Length; i++) {
        freeRideSpawns[i].transform.parent.gameObject.SetActive(false);
      }
    }
    GameManager.instance.currentCar = Instantiate(GameData.instance.cars[GameData.instance.currentCarNumber], playerSpawn.transform.position, playerSpawn.transform.rotation);
    GameManager.instance.currentCar.SetCamera();
  }

  void Start() {
    if(GameData.instance.freePlay) {
      Debug.LogWarning("FREEPLAY Awake");

      GameHud.instance.timerUI.gameObject.SetActive(false);
      GameHud.instance.parkTimer.gameObject.SetActive(false);
      GameHud.instance.ObjectiveCounter.gameObject.SetActive(false);

      AudioManager.instance.PlayMusic(gameMusic, 1f);
    } else {
      gameHud = GameHud.instance;
      // Relies on Awake having created currentMissions; the timer starts at missionTime, and
      // running out ends the run as OutOfTime.
      currentMissions.SpawnPlayer();

      camFx = Camera.main.GetComponent<CameraFilterPack_TV_VHS>();
      camFx.enabled = false;

      gameHud.timerUI.time = currentMissions.missionTime;
      gameHud.timerUI.recordTime = currentMissions.recordTime;
      gameHud.timerUI.onComplete = () => {
        GameOver(GameOverType.OutOfTime);
      };
      state.SetState(GameState.GameStartUp);

      // A stored record of 0 means there is no record yet and is shown as a dash.
      float lastRecord = LevelManager.instance.GetMissionRecord(LevelManager.instance.currentLevel, LevelManager.instance.currentMissions);
      if(lastRecord > 0) {
        GameHud.instance.highScore.text = ("Highscore: " + lastRecord);
      } else {
        GameHud.instance.highScore.text = "Highscore: -";
      }
    }
  }

  public enum GameState {
    GameStartUp,
    GameInProgress,
    GameRewind,
    GameOver
  }
  public StateMachine<GameState> state {
    get;
    private set;
  }

  void Update() {
    if(!GameData.instance.freePlay) {
      state.Update();
    }
  }

  public void CreateMission() {
    // Any previous mission object is destroyed before the next one is instantiated from
    // LevelManager's current level and mission indices.
    if(currentMissions != null) {
      Destroy(currentMissions.gameObject);
    }
    currentMissions = Instantiate(LevelManager.instance.GetMission());
    currentMissions.gameObject.SetActive(true);
    currentMissions.StartMission();
  }

  public void NextObjective() {
    // ActivateNextParkSpot reports whether the last objective was reached, and that finishes the
    // mission.
    bool lastObjectiveReached = currentMissions.ActivateNextParkSpot();
    if(lastObjectiveReached) {
      GameFinish();
    }
  }

  /// <summary>
  /// Freezes the car during the countdown, with input off, a kinematic body and no damage;
  /// finishing the countdown switches to GameInProgress.
  /// </summary>
  void Begin_GameStartUp() {
    gameHud.countDown.StartCountDown();
    gameHud.countDown.OnComplete = () => state.SetState(GameState.GameInProgress);
    gameHud.ResetUI();
    currentCar.axisCarController.disableInput = true;
    currentCar.carRigidbody.isKinematic = true;
    currentCar.disableDamage = true;
  }

  /// <summary>
  /// Undoes the GameStartUp freeze and starts the mission timer.
  /// </summary>
  void Begin_GameInProgress() {
    AudioManager.instance.PlayMusic(gameMusic, 1f);
    currentCar.carRigidbody.isKinematic = false;
    currentCar.disableDamage = false;
    currentCar.axisCarController.disableInput = false;
    gameHud.timerUI.StartTimer();
    gameHud.SetGearShiftArrow(currentMissions.startGearSiftArrow);
  }

  /// <summary>
  /// Raises the music pitch, pauses the timer, sets the clock to rewindSpeed, freezes the car and
  /// shows the VHS camera filter.
  /// </summary>
  void Begin_GameRewind() {
    AudioManager.instance.musicAudioSource.pitch = 1.5f;
    AudioManager.instance.PlayMusic(gameMusic, 1f);
    AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.RewindTime, 1, false);
    gameHud.timerUI.StopTimer();
    clock.localTimeScale = rewindSpeed;
    currentCar.axisCarController.disableInput = true;
    currentCar.carRigidbody.isKinematic = true;
    currentCar.disableDamage = true;
    rewindCounter = rewindtime;
    camFx.enabled = true;
  }

  void Update_GameRewind() {
    rewindCounter -= Time.deltaTime;
    // Rewind ends after rewindtime seconds, or once the timer is back within one second of
    // missionTime (for example 59 of a 60-second mission); either way it returns to the countdown.
    if(gameHud.timerUI.time >= currentMissions.missionTime - 1 || rewindCounter < 0) {
      state.SetState(GameState.GameStartUp);
    }
  }

  /// <summary>
  /// Restores normal pitch and time scale, puts the car in gear 3, clears its velocity and resets
  /// it.
  /// </summary>
  void End_GameRewind() {
    AudioManager.instance.musicAudioSource.pitch = 1f;

    camFx.enabled = false;
    clock.localTimeScale = 1;
    currentCar.axisCarController.inputGear = 3;
    currentCar.carRigidbody.velocity = Vector3.zero;
    currentCar.disableDamage = false;
    currentCar.ResetCar();
    currentCar.soundController.MuteAudio(false);
  }

  void Begin_GameOver() {
    currentCar.disableDamage = true;
    gameHud.timerUI.StopTimer();
    currentCar.axisCarController.disableInput = true;
    currentCar.carRigidbody.isKinematic = true;
    // The car is reset while kinematic, and input is switched back on afterwards; the music stops.
    currentCar.ResetCar();
    currentCar.axisCarController.disableInput = false;
    AudioManager.instance.StopMusic();
  }

  public void GameOver(GameOverType type) {
    MissionFailedMenu menu = MenuManager.instance.OpenMenu(GameOverMenuName).menu.GetComponent<MissionFailedMenu>();
    switch(type) {
      case GameOverType.OutOfTime:
        menu.missionFailText.text = "Out Of Time!";
        break;
      case GameOverType.TooMuchDamage:
        menu.missionFailText.text = "Too Much Damage!";
        break;
    }
    currentCar.ResetCar();
    currentCar.GetComponent<SoundController>().MuteAudio(true);
    // A time scale of 0 halts everything on the Chronos clock while the failure menu is shown.
    clock.localTimeScale = 0;
    state.SetState(GameState.GameOver);
  }

  public void GameFinish() {
    currentCar.ResetCar();
    // Elapsed time: the timer starts at missionTime, so 22 seconds left of 60 gives 38.
    float time = currentMissions.missionTime - GameHud.instance.timerUI.time;
    currentCar.GetComponent<SoundController>().MuteAudio(true);
    LevelManager.instance.CompleteMission(time, GameHud.instance.timerUI.time);
    MissionCompletedMenu menu = MenuManager.instance.OpenMenu(GameFinishMenuName).menu.GetComponent<MissionCompletedMenu>();
    menu.reward.text = UtilityFunctions.ConvertToMoney(currentMissions.reward);
    menu.currentTime.text = TimerUI.FormatedTimeString(time);
    menu.yourBestTime.text = TimerUI.FormatedTimeString(LevelManager.instance.GetMissionRecord());
    // Stars scale the time left against recordTime; for example, 20 left against a record of 30
    // gives 2.0, which rounds to 2.
    int stars = Mathf.RoundToInt((GameHud.instance.timerUI.time / currentMissions.recordTime) * 3);
    menu.SetStars(stars);
    GameData.instance.AddMoney(currentMissions.reward);

    AudioManager.instance.PlayOneShot(missionfinishSounds, 1f, AudioManager.AudioType.FX);
    state.SetState(GameState.GameOver);

    // Counts finishes in PlayerPrefs. The fourth increment exceeds 3, resets the count to 0 and
    // shows the rating prompt, so the prompt appears on every fourth finish.
    int value = PlayerPrefs.GetInt("rateMe", 0);
    value++;
    if(value > 3) {
      value = 0;
      MenuManager.instance.MessageBox("Enjoying the game? Please leave us a rating!", MessageType.RateMe, null, null);
    }
    PlayerPrefs.SetInt("rateMe", value);
  }

  public void RewardVideo() {
    // Grants the reward a second time and shows the doubled amount in the completion menu's reward
    // text.
    GameData.instance.AddMoney(currentMissions.reward);
    MissionCompletedMenu menu = MenuManager.instance.menus[GameFinishMenuName].menu.GetComponent<MissionCompletedMenu>();
    menu.reward.text = UtilityFunctions.ConvertToMoney(currentMissions.reward * 2);
  }
}
