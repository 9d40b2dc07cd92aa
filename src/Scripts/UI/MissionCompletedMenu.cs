/*
 * When the mission-complete menu opens, adds one to the Win achievement and refreshes the waypoint
 * list; SetStars starts the star count-down.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MissionCompletedMenu : MonoBehaviour , IMenuActive
{
    public Objectives objectives;

    public Text currentTime;

    public Text yourBestTime;

    public Text WorldRecordTime;

    public Text reward;

    public CountDownUI stars;

    public void MenuActive()
    {
        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.Win, 1, false);
        objectives.SetObjectives();
    }

    public void SetStars(int value)
    {
        // A value of 0 skips the animation.
        if (stars == null || value == 0)
        {
            return;
        }

        stars.stopAt = value;

        // Starts one second later; the true argument makes the delay ignore Time.timeScale.
        DOVirtual.DelayedCall(1f, stars.StartCountDown, true);
    }
}
