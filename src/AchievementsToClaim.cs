/*
 * Keeps a claim-count badge in line with AchievementsManager by putting its own handler in the
 * manager's onAchievementsToClaim slot. The badge starts hidden, and Start pushes the current
 * achievementsToClaim value once so the badge is right before any later callback arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;

public class AchievementsToClaim : MonoBehaviour {

    public GameObject notification;
    public Text claimCount; 

	// Use this for initialization
	void Awake () {
        Singleton<AchievementsManager>.instance.onAchievementsToClaim = onAchievementsToClaim;
        if (notification != null) {
            notification.SetActive(false);
        }
    }

    void Start() {
        onAchievementsToClaim(Singleton<AchievementsManager>.instance.achievementsToClaim);
    }
	
    void onAchievementsToClaim(int claim) {
       
        // A count of zero hides the badge. If the notification object is unassigned, a zero count
        // falls through to the else branch and writes "0" into claimCount.
        if (claim == 0 && notification != null) {
            notification.SetActive(false);
        }
        else {
            if (notification != null) {
                notification.SetActive(true);
            }

            if (claimCount != null) {
                claimCount.text = claim.ToString();
            }
           
        }
    }
}
