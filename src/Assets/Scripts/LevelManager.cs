/*
 * Holds the configured missions for each level and the player's saved progress on them, stored as
 * XML in PlayerPrefs. Awake loads the saved records and merges them with defaults built from
 * levelMissions. CompleteMission updates scores, stars and unlock flags, then saves. StartMission
 * and StartNextMission set currentLevel and currentMissions and load a scene, and GameManager then
 * reads that mission through GetMission.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using WelbeVel.Serialize;
using WelbeVel;
using WelbeVel.Menus;

public class LevelManager : Singleton<LevelManager> {
  [System.Serializable]
  public class LevelMissions {
    public Mission[] missions;
    public int starsToComplete;
  }

  [System.Serializable]
  public class LevelRecord {
    [System.Serializable]
    public class MissionRecord {
      public int missionIndex;
      public int record;
      public int starsScore;
      /// <summary>
      /// interactable makes a mission selectable, while unlocked is set once the mission has been
      /// completed and is the flag IsMissionCompleted checks.
      /// </summary>
      public bool interactable;
      public bool unlocked;
    }
    public List<MissionRecord> missionRecord;
    public bool unlocked;
    public bool levelCompleted;
    public float levelRecord;
  }

  public List<LevelMissions> levelMissions;
  public int currentMissions = 0;
  public int currentLevel = 0;
  public List<LevelRecord> levelRecords;

  protected override void Awake() {
    base.Awake();
    Load();
  }

  //recordTime is in seconds ie. 20.42 seconds
  public void CompleteMission(float recordTime, float currentTime) {
    CompleteMission(currentLevel, currentMissions, recordTime, currentTime);
  }

  /// <summary>
  /// Indexes levelMissions and levelRecords directly, so level and mission must be valid in both.
  /// </summary>
  public void CompleteMission(int level, int mission, float recordTime, float currentTime) {
    LevelMissions missions = levelMissions[level];
    Mission currentMission = missions.missions[mission];
    List<LevelRecord.MissionRecord> missionRecords = levelRecords[level].missionRecord;
    LevelRecord.MissionRecord record = levelRecords[level].missionRecord[mission];


    float referenceScore = currentMission.recordTime * currentMission.scoreFactor;
    float diff = currentTime - currentMission.recordTime;
    Debug.Log("Diff: " + diff);

    float score = diff * currentMission.scoreFactor;
    Debug.Log("Score: " + score);

    float realScore = score - referenceScore;
    Debug.Log("RealScore: " + realScore);

    int timeScore = Mathf.RoundToInt(currentMission.missionTime);
    int stuntScore = currentMission.stuntScore;
    int airtimeScore = currentMission.airtimeScore;

    // Built only from the mission's fixed values: rounded missionTime plus the stunt and airtime
    // scores, for example 60 + 100 + 50 = 210.
    int totalScore = timeScore + stuntScore + airtimeScore;

    // Makes the next mission selectable, or marks the level completed after its last mission.
    if(mission + 1 < missionRecords.Count) {
      missionRecords[mission + 1].interactable = true;
    } else { // if we finished the last mission block unlock the level but mission can still be rest
      levelRecords[level].levelCompleted = true;
    }
    record.unlocked = true;
    record.interactable = true;
    Debug.Log(totalScore + "  total score--mission record " + record.record);
    // Record and stars change only when totalScore beats the stored record. Stars are currentTime
    // divided by recordTime, times 3, rounded and clamped to 0–3; for example, 15 of 20 gives
    // 2.25, stored as 2.
    if(totalScore > record.record) {
      record.record = totalScore;
      record.starsScore = Mathf.Clamp(Mathf.RoundToInt(currentTime / currentMission.recordTime * 3), 0, 3);
    }

    //Se ho fatto tutte le missioni allora l'altro livello non Ã¨ piÃ¹ locked se
    //ho fatto le stelle necessarie per farlo
    if(missions.starsToComplete - GetTotalStars(level) <= 0) {
      // The next level opens only when this level's stars reach starsToComplete and every mission
      // here has been completed at least once. A better level score is then reported to the
      // leaderboard found from the highscore prefix plus the level index.
      if(IsMissionCompleted(missionRecords)) {
     
        //se ha completato tutte le missioni posso unlockare un nuovo livello
        if(level + 1 < levelRecords.Count) {
          levelRecords[level + 1].unlocked = true;
          levelRecords[level + 1].missionRecord[0].interactable = true;
        }

        if(totalScore > levelRecords[level].levelRecord) {
          levelRecords[level].levelRecord = totalScore;
          Social.ReportScore(totalScore, SocialManager.instance.GetLeaderBoardID(GameData.instance.highScorePrefix + level.ToString()), SaveHighScore);
        }
        Debug.LogError(totalScore+"<total--levelR>"+ levelRecords[level].levelRecord);
      }
    }

    AnalyticsManager.instance.CreateEvent("Level completed", "Level: " + level + "Mission: " + mission);
    // The progress amount is level times mission index, so level 0 or mission 0 reports 0.
    AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.CompleteLevel, level * mission, true);

    Save();
  }

  public void SaveHighScore(bool _success) {
    if(_success) {
      Debug.Log("---------saved highScore---------");
    }
  }

  public void StartNextMission() {
    if(MenuManager.instance != null) {
      MenuManager.instance.CloseAllMenus();
    }
    // Each level has bonus slots after mission indices 4 and 9: level L uses bonus ids 2L and
    // 2L+1, so level 1 checks 2 and 3. An unpurchased bonus loads the bonus scene without
    // advancing currentMissions.
    int bonusLevel = currentLevel * 2;
    GameData.instance.lastLevel = currentLevel;
    GameData.instance.lastMission = currentMissions;
    Debug.LogError(currentMissions + "<-- cur mission --> " + levelRecords[currentLevel].missionRecord.Count);
    if(currentMissions + 1 <= levelRecords[currentLevel].missionRecord.Count) {
      //our custom level mission number 5 //index=4
      if(currentMissions == 4) {
        bool isPurchased = GameData.instance.GetBonusLevel(bonusLevel);
        if(!isPurchased) {
          GameData.instance.buttonID = bonusLevel;
          LoadingScreen.instance.Load(GameData.instance.bonusLevelName);
          return;
        }
      } 
      //our custom level mission number 10  //index=9
      else if(currentMissions == 9) {
        bool isPurchased = GameData.instance.GetBonusLevel(bonusLevel+1);
        if(!isPurchased) {
          GameData.instance.buttonID = bonusLevel + 1;
          LoadingScreen.instance.Load(GameData.instance.bonusLevelName);
          return;
        }
      }
      // After the last mission the index equals the count (for example 5 of 5), so control falls
      // through to the next level if it is unlocked, or else to the main menu.
      currentMissions++;
      //if we got mission next to custom level
      if(currentMissions < levelRecords[currentLevel].missionRecord.Count) {
        LoadingScreen.instance.Load(GameData.instance.gameSceneName);
        return;
      }
    }
    if(currentLevel + 1 < levelRecords.Count && levelRecords[currentLevel + 1].unlocked) {
      currentLevel++;
      currentMissions = 0;
      LoadingScreen.instance.Load(GameData.instance.gameSceneName);
    } else {
      LoadingScreen.instance.Load(GameData.instance.mainMenuSceneName);
    }
  }

  /// <summary>
  /// Checks the unlocked flag that CompleteMission sets; an empty list counts as completed.
  /// </summary>
  public bool IsMissionCompleted(List<LevelRecord.MissionRecord> missionRecords) {
    foreach(var mission in missionRecords) {
      if(mission.unlocked == false) {
        return false;
      }
    }
    return true;
  }

  public void StartMission(int level, int missionIndex) {
    Debug.Log("StartMission - Mission Index : " + missionIndex);
    MenuManager.instance.CloseAllMenus();
    currentMissions = missionIndex;
    currentLevel =level;
    LoadingScreen.instance.Load(GameData.instance.gameSceneName);
  }

  public Mission GetMission() {
    return levelMissions[currentLevel].missions[currentMissions];
  }

  public Mission GetMission(int level, int missionIndex) {
    return levelMissions[level].missions[missionIndex];
  }

  /// <summary>
  /// Records are whole-number scores returned as float; 0 means no record yet.
  /// </summary>
  public float GetMissionRecord() {
    return levelRecords[currentLevel].missionRecord[currentMissions].record;
  }

  public float GetMissionRecord(int level, int mission) {

    return levelRecords[level].missionRecord[mission].record;
  }

  /// <summary>
  /// For example, 10 needed with 7 earned gives 3; a surplus of stars gives 0.
  /// </summary>
  public int GetNeededStars(int level) {
    return Mathf.Max(levelMissions[level].starsToComplete - GetTotalStars(level), 0);
  }

  public int GetTotalStars(int level) {
    List<LevelRecord.MissionRecord> worldRecord = levelRecords[level].missionRecord;
    int score = 0;
    for(int i = 0; i < worldRecord.Count; i++) {
      score += worldRecord[i].starsScore;
    }
    return score;
  }

  public float GetLevelRecord(int level) {
    List<LevelRecord.MissionRecord> worldRecord = levelRecords[level].missionRecord;
    float score = 0f;
    for(int i = 0; i < worldRecord.Count; i++) {
      score += worldRecord[i].record;
    }
    // Average record per mission; with no missions, the float division gives NaN.
    return score/worldRecord.Count;
  }

  public void Save() {
    PlayerPrefs.SetString("LevelRecord", SerializeToString.XmlSerializeToString(levelRecords));
  }

  public void Load() {
    // CreateDefaultMissions treats a null or empty result from the deserializer as no save.
    levelRecords = SerializeToString.XmlDeserializeFromString<List<LevelRecord>>(PlayerPrefs.GetString("LevelRecord"));
    CreateDefaultMissions();
  }

  private void CreateDefaultMissions() {
    //carico i dati dei livelli dall'xml
    List<LevelRecord> loaded = new List<LevelRecord>();
    if(levelRecords != null) {
      if(levelRecords.Count > 0) {
        loaded = levelRecords;
      }
    }

    // Fresh defaults for every configured level: only level 0 is unlocked, and only its first
    // mission is interactable.
    levelRecords = new List<LevelRecord>();
    //controllo se ho aggiunto qualche nuovo livello
    for(int i = 0; i < levelMissions.Count; i++) {
      var missionCategory = levelMissions[i];
      LevelRecord levelRecord = new LevelRecord();
      if(i == 0) {
        levelRecord.unlocked = true; //il primo livello sempre aperto
      }
      levelRecord.missionRecord = new List<LevelRecord.MissionRecord>();
      for(int j = 0; j < missionCategory.missions.Length; j++) {

        LevelRecord.MissionRecord missionRecord = new LevelRecord.MissionRecord();
        if(i == 0 && j == 0) {
          missionRecord.interactable = true;
        }
        missionRecord.record = 0;
        missionRecord.missionIndex = j;
        levelRecord.missionRecord.Add(missionRecord);
      }
      levelRecords.Add(levelRecord);
    }

    List<LevelRecord> tempLevelRecord = new List<LevelRecord>();
    // When more levels are configured than saved, saved levels are kept unchanged and new ones get
    // defaults; for example, 2 saved of 3 keeps levels 0 and 1 and adds level 2.
    if(levelRecords.Count > loaded.Count && loaded.Count > 0) {
      for(int i = 0; i < levelRecords.Count; i++) {
        if(i < loaded.Count) {
          //carico il save se il livello Ã¨ davvero salvato
          tempLevelRecord.Add(loaded[i]); //Se esiste giÃ  il livello in gioco
        } else {
          var missionCategory = levelMissions[i];
          LevelRecord missionRecord = new LevelRecord();
          if(i == 0) {
            missionRecord.unlocked = true;
          }
          missionRecord.missionRecord = new List<LevelRecord.MissionRecord>();
          for(int j = 0; j < missionCategory.missions.Length; j++) {
            LevelRecord.MissionRecord m = new LevelRecord.MissionRecord();
            if(i == 0 && j == 0) {
              m.interactable = true;
            }
            m.record = 0;
            m.missionIndex = j;
            missionRecord.missionRecord.Add(m);
          }
          tempLevelRecord.Add(missionRecord);
        }
      }
      levelRecords = tempLevelRecord;
    }

    // Equal counts restore the saved records wholesale; with no save, or with more saved levels
    // than configured, the defaults stay.
    if(levelRecords.Count == loaded.Count) {
      for(int i = 0; i < loaded.Count; i++) {
        levelRecords[i] = loaded[i];
      }
    }

    // Writes the merged list back at once, so the next Load sees the current level count.
    Save();
  }
}
