/*
 * Runs a timed bonus mission. Start turns on and off the scene objects listed for the mission
 * picked by GameData.buttonID and spawns the player's selected car. Update counts the timer down
 * and, at zero, shows the results window and freezes time. LoadMenu and NextMission both record
 * the bonus level as completed and save before leaving, restoring timeScale so the next scene
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;

/// <summary>
/// handle everything inside a bonus mission
/// handle camera
/// handle objects
/// </summary>
public class BonusLevelManager : MonoBehaviour
{

	public static BonusLevelManager instance;

	public SpawnPoint spawnPoint;
	public CarPlayer currentCar;

	[System.Serializable]
	public class BonusMission
	{
		public GameObject[] objecsActive;
		public GameObject[] objecsInActive;
	}
	/// <summary>
	/// Indexed by GameData.instance.buttonID, so it needs an entry for every button that can start
	/// a bonus mission.
	/// </summary>
	[Header("Bonus missions (10)")]
	public BonusMission[] bonusMissions;

	bool done;
	public float timer = 30;
	public GameObject OnCompleteWindow;
	public Text totalCoins;
	public int collectedCoins;


	public GameObject rateMe;



	void Awake()
	{
		// Only the first instance registers; later ones leave the static reference unchanged.
		if (instance == null)
		{
			instance = this;
		}
	}
	// Use this for initialization
	void Start()
	{

		Debug.LogError(GameData.instance.buttonID + "BUT ID");
		for (int i = 0; i < bonusMissions[GameData.instance.buttonID].objecsActive.Length; i++)
		{
			bonusMissions[GameData.instance.buttonID].objecsActive[i].SetActive(true);

		}
		for (int i = 0; i < bonusMissions[GameData.instance.buttonID].objecsInActive.Length; i++)
		{
			bonusMissions[GameData.instance.buttonID].objecsInActive[i].SetActive(false);

		}

     currentCar = Instantiate(GameData.instance.cars[GameData.instance.currentCarNumber].gameObject, spawnPoint.transform.position, spawnPoint.transform.rotation).GetComponent<CarPlayer>();  // SPAWN THE PLAYER NOW!!!!!!				
      currentCar.SetCamera();

	}

	// Update is called once per frame
	void Update()
	{
		if (!done)
		{
			timer -= Time.deltaTime;
			GameHud.instance.timerUI.timeText.text = ((int)timer).ToString();

			if (timer <= 0)
			{
				done = true;
				OnCompleteWindow.gameObject.SetActive(true);

				if (!GameData.instance.gameGotRated)
				{
					rateMe.gameObject.SetActive(true);

				}
				// Each coin is shown as 10 dollars, so 7 coins displays $70.
				totalCoins.text = "$" + (collectedCoins * 10).ToString();
				// With timeScale at 0, Time.deltaTime is also 0, and done keeps this block from
				// running again.
				Time.timeScale = 0;
			}
		}
	}
	public void LoadMenu()
	{

		GameData.instance.SaveCompletedBonuslevel(GameData.instance.buttonID);
		GameData.instance.Save();
		OnCompleted();
	}
	public void NextMission()
	{
		GameData.instance.SaveCompletedBonuslevel(GameData.instance.buttonID);
		GameData.instance.Save();

		Time.timeScale = 1;
		// Restores the mission and level recorded before the bonus so StartNextMission continues
		// from there.
		LevelManager.instance.currentMissions = GameData.instance.lastMission;
		LevelManager.instance.currentLevel = GameData.instance.lastLevel;

		LevelManager.instance.StartNextMission();
	}

	void OnCompleted()
	{
		Time.timeScale = 1;
		LoadingScreen.instance.Load(GameData.instance.mainMenuSceneName);

	}

}
