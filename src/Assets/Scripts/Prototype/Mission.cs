/*
 * Describes one parking mission: a spawn point, an ordered list of park spots, and time and reward
 * values. Awake hides the mission and allocates one ParkSpotInfo per spot. StartMission lights the
 * first spot. Each ActivateNextParkSpot call records the time for the current spot, moves the
 * index on, updates the HUD and returns true once every spot is done. SpawnPlayer replaces the
 * GameManager's car with a fresh copy of the selected car at the spawn point.
 */
using UnityEngine;

public class Mission : MonoBehaviour {
    public float missionTime;
    public float recordTime;
    public SpawnPoint spawnPoint;
    public ParkSpot[] parkSpot;
    public int reward = 500;
    public int startGearSiftArrow = 3;
    public int stuntScore, airtimeScore;
    public int scoreFactor = 10;

    [System.NonSerialized]
    public ParkSpotInfo[] parkSpotsInfo;

    [System.NonSerialized]
    public int currentParkSpotIndex;

    /// <summary>
    /// Throws once currentParkSpotIndex reaches parkSpot.Length after the last spot.
    /// </summary>
    public ParkSpot currentParkSpot
    {
        get
        {
            return parkSpot[currentParkSpotIndex];
        }
    }

    public void Awake()
    {
        // The mission starts hidden, and Start runs only once something turns it back on.
        gameObject.SetActive(false);
        // Array.Resize on a null array creates a new one of the given length.
        System.Array.Resize<ParkSpotInfo>(ref parkSpotsInfo, parkSpot.Length);
        for (int i = 0; i < parkSpotsInfo.Length; i++)
        {
            parkSpotsInfo[i] = new ParkSpotInfo();
        }

    }

    void Start()
    {
        GameHud.instance.ObjectiveProgress(currentParkSpotIndex, parkSpot.Length);
        GameHud.instance.SetSpotTarget(parkSpot[currentParkSpotIndex].transform);
    }

    public void SpawnPlayer()
    {

        if(GameManager.instance.currentCar != null)
        {
            Destroy(GameManager.instance.currentCar.gameObject);
        }
        GameManager.instance.currentCar = Instantiate(GameData.instance.cars[GameData.instance.currentCarNumber], spawnPoint.transform.position, spawnPoint.transform.rotation);
        GameManager.instance.currentCar.SetCamera();
    }

    public void StartMission()
    {
        parkSpot[0].gameObject.SetActive(true);
        parkSpot[0].SetColor(true);
        parkSpot[0].activeSpot = true;
    }

    public bool ActivateNextParkSpot()
    {
      
        parkSpotsInfo[currentParkSpotIndex].activated = true;

          // Stored as missionTime minus the HUD timer's value. For example, 60 and 42.5 give 17.5.
          parkSpotsInfo[currentParkSpotIndex].time = missionTime - GameHud.instance.timerUI.time;

        parkSpot[currentParkSpotIndex].activeSpot = false;
        currentParkSpotIndex++;

        GameHud.instance.ObjectiveProgress(currentParkSpotIndex, parkSpot.Length);

        // With 3 spots, finishing the third leaves the index at 3, and the method returns true
        // without touching any spot.
        if (currentParkSpotIndex >= parkSpot.Length)
        {
            return true;
        }

        parkSpot[currentParkSpotIndex].activeSpot = true;
        parkSpot[currentParkSpotIndex].gameObject.SetActive(true);
        GameHud.instance.SetSpotfinder(true);
        parkSpot[currentParkSpotIndex].SetColor(true);
        // Turns off the highlight colour of the spot just finished.
        parkSpot[currentParkSpotIndex - 1].SetColor(false);
        GameHud.instance.SetSpotTarget(parkSpot[currentParkSpotIndex].transform);
        return false;
    }

    /// <summary>
    /// Result for one spot, written when that spot is completed.
    /// </summary>
    public class ParkSpotInfo
    {
        public bool activated;
        public float time;
    }
}
