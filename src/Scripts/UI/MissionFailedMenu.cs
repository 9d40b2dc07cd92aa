/*
 * When the fail menu opens, adds one to the Lose achievement, refreshes the waypoint list and
 * shows either the paid rewind or the ad rewind.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionFailedMenu : MonoBehaviour , IMenuActive
{
    public Objectives objectives;

    public GameObject rewind;
    public GameObject watchAdrewind;

    public Text missionFailText;

    public void MenuActive()
    {
        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.Lose, 1, false);

        objectives.SetObjectives();

        // True only with fewer than one coin: 0 coins shows the ad option and 1 coin shows the
        // paid one, the same one-coin cost RewindButton uses.
        if (GameData.instance.totalCoins - 1 < 0)
        {
            rewind.gameObject.SetActive(false);
            watchAdrewind.gameObject.SetActive(true);
        }
        else
        {
            rewind.gameObject.SetActive(true);
            watchAdrewind.gameObject.SetActive(false);
        }
    }
}
