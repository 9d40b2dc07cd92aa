/*
 * Builds the mission-select screen from LevelManager's saved records, on Awake and again every
 * time the menu opens. For each level it numbers the mission buttons, enables the playable ones
 * and wires them to start their mission. It also unlocks bonus buttons tied to the sixth and tenth
 * missions, switches the locked and unlocked pillars, and shows the completion star and the
 * needed-star count. Afterwards it may show a free-coin marker and tags the last playable button
 * with CurrentMissionButton. Clicking a mission sometimes offers a rating prompt before starting
 * it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Menus;

public class MissionSelectMenu : MonoBehaviour, IMenuActive
{
    public ScrollRect scrollRect;
    public Level[] levels;

    /// <summary>
    /// Last playable button found by SetupMissionSelect, in level-then-mission order.
    /// </summary>
    [HideInInspector]
    public Button lastActive;

    private void Awake()
    {
        SetupMissionSelect();
    }

    [System.Serializable]
    public class Level
    {
        [Header("Buttons")]
        public LevelButton[] levelButton;
        public LeaderboardButton leaderBoardButton;

        [Header("Pillar")]
        public GameObject[] locked;
        public GameObject[] unLocked;

        [Header("Coins")]
        public GameObject[] coins;

        [Header("BonusLevel")]
        public Button bonusOne;
        public Button bonusTwo;

        [Header("Level score")]
        public Image star;
        public Text totalstars;
    }

    private void SetupMissionSelect()
    {
        //Get LevelManager
        LevelManager levelManager = LevelManager.instance;

        //Setup level buttons
        int missionCount = 1;
        // Stays 0 in this method, so the free-coin marker is placed in levels[0].
        int freeCoinMission = 0;
        // Counts playable missions across all levels and decides which coin marker is shown.
        int freeCoinCount = 0;
        for (int i = 0; i < levels.Length; i++)
        {
            Level level = levels[i];
            // Assumes LevelManager holds a record for every level here and a mission record for
            // every button, by index.
            LevelManager.LevelRecord levelRecord = levelManager.levelRecords[i];

            //Set "Locked" GameObject active
            levels[i].bonusOne.gameObject.SetActive(true);
            // Each pass starts both bonus buttons visible but not clickable; they are unlocked
            // below only when their mission is playable.
            levels[i].bonusOne.interactable = false;

            //Set "Locked" GameObject active
            levels[i].bonusTwo.gameObject.SetActive(true);
            levels[i].bonusTwo.interactable = false;

            for (int j = 0; j < level.levelButton.Length; j++)
            {
                LevelButton levelButton = level.levelButton[j];
                LevelManager.LevelRecord.MissionRecord missionRecord = levelRecord.missionRecord[j];

                // Numbers run on across levels and count locked missions too, so with ten buttons
                // per level the second level starts at 11.
                levelButton.text.text = missionCount.ToString();

                // The first mission of the first level is always playable, whatever its record
                // says.
                if (missionRecord.interactable || ((i == 0) && (j == 0)))
                {
                    levelButton.SetButtonActive(true);

                    levelButton.level = i;
                    levelButton.mission = j;

                    // Cleared first because this setup reruns each time the menu opens and would
                    // otherwise stack click handlers.
                    levelButton.button.onClick.RemoveAllListeners();
                    // levelButton is declared inside the loop, so each handler captures its own
                    // button.
                    levelButton.button.onClick.AddListener(delegate ()
                    {
                        OnLevelButtonsClick(levelButton);
                    });

                    //Save last button
                    lastActive = levelButton.button;

                    freeCoinCount++;

                    // The sixth mission (index 5) unlocks bonusOne unless that bonus level is
                    // already completed.
                    if (j == 5)
                    {
                        Boolean bonusLevelCompleted = GameData.instance.GetBonusLevel(levels[i].bonusOne.gameObject.GetComponent<BonusLevelLoader>().bonusID);
                        if(!bonusLevelCompleted)
                        {
                            //Set "Locked" to false
                            levels[i].bonusOne.interactable = true;
                            levels[i].bonusOne.GetComponent<BonusLevelLoader>().SetTextTransparent();
                        } else {
                            levels[i].bonusOne.interactable = false;
                        }
                    }
                    else if (j == 9)
                    {
                        if (levels[i] != null)
                        {
                            // bonusTwo needs the tenth mission to be playable and the level's
                            // record to be unlocked.
                            if (levelManager.levelRecords[i].unlocked)
                            {
                                Boolean bonusLevelCompleted = GameData.instance.GetBonusLevel(levels[i].bonusTwo.gameObject.GetComponent<BonusLevelLoader>().bonusID);
                                if (!bonusLevelCompleted)
                                {
                                    //Set "Locked" to false
                                    levels[i].bonusTwo.interactable = true;
                                    levels[i].bonusTwo.GetComponent<BonusLevelLoader>().SetTextTransparent();
                                }
                                else
                                {
                                    levels[i].bonusTwo.interactable = false;
                                }
                            }
                        }
                        else
                        {
                            Boolean bonusLevelCompleted = GameData.instance.GetBonusLevel(levels[i].bonusTwo.gameObject.GetComponent<BonusLevelLoader>().bonusID);
                            if (!bonusLevelCompleted)
                            {
                                //Set "Locked" to false
                                levels[i].bonusTwo.interactable = true;
                                levels[i].bonusTwo.GetComponent<BonusLevelLoader>().SetTextTransparent();
                            }
                            else
                            {
                                levels[i].bonusTwo.interactable = false;
                            }
                        }
                    }
                }
                else
                {
                    levelButton.SetButtonActive(false);
                }

                missionCount++;
            }

            //Set "Locked" GameObject active
            foreach (GameObject obj in level.locked)
            {
                // The locked and unlocked pillar objects always show opposite states, following
                // levelRecord.unlocked.
                obj.SetActive(!levelRecord.unlocked);
            }

            //Set "Unlocked" GameObject active
            foreach (GameObject obj in level.unLocked)
            {
                obj.SetActive(levelRecord.unlocked);
            }

            //Set "Level complete" GameObject active
            level.leaderBoardButton.gameObject.SetActive(true);

            level.star.gameObject.SetActive(levelRecord.levelCompleted);

            level.totalstars.text = levelManager.GetNeededStars(i).ToString();

            level.leaderBoardButton.level = i;
        }

        // A coin marker is shown only when GameData allows a free coin.
        if (GameData.instance.LastTimeFreeCoin())
        {
            // Picks one of five markers from the playable count: 13 playable gives 13 % 10 = 3,
            // then 3 / 2 = 1, so coins needs at least five entries.
            int index = freeCoinCount % 10;
            index /= 2;

            levels[freeCoinMission].coins[index].gameObject.SetActive(true);
        }

        // Added only once; a button that already has the component is left as it is.
        if (lastActive.GetComponent<CurrentMissionButton>() == null)
            lastActive.gameObject.AddComponent<CurrentMissionButton>();
    }

    public void MenuActive()
    {
        SetupMissionSelect();
    }

    private void OnLevelButtonsClick(LevelButton levelButton)
    {
        // Marks the run as a mission rather than free play, a flag that RemoveArrow and
        // RewindButton read.
        GameData.instance.freePlay = false;

        // From the fourth mission of a level (index above 2), while the game is unrated, there is
        // a one-in-two chance of asking for a rating first.
        if (levelButton.mission > 2 && !GameData.instance.gameGotRated && UnityEngine.Random.value > 0.5f)
            MenuManager.instance.MessageBox("Do you like to rate this game?", MessageType.RateMe,
                delegate ()
                {
                    // The first callback marks the game rated and saves; the second starts the
                    // mission, so on this path the mission starts only through it.
                    GameData.instance.gameGotRated = true;
                    GameData.instance.Save();
                },
                delegate ()
                {
                    LevelManager.instance.StartMission(levelButton.level, levelButton.mission);
                }
             );
        else
        {
            LevelManager.instance.StartMission(levelButton.level, levelButton.mission);
        }
    }
}
