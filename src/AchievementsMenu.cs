/*
 * Fills a scrollable list with one row per achievement after making sure the local user is signed
 * in to the social platform. MenuActive shows the loading icon and either starts authentication,
 * whose result comes back through LogInGooglePlaygames, or asks AchievementsManager for the
 * achievements. Awake puts ShowAchievements in the manager's OnAchievementsLoaded slot, and
 * ShowAchievements then builds the rows from SyncedAchievements. Claiming a reward pays it into
 * GameData, marks the achievement claimed, saves, and calls MenuActive again so the list is
 * reloaded.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;
using WelbeVel.Menus;
using UnityEngine.SocialPlatforms;

using UnityEngine;
using UnityEngine.UI;
using WelbeVel;

public class AchievementsMenu : ScrollMenu, IMenuActive, IMenuInActive {
    [Header("Prefab")]
    public AchievementRow rowObject;

    [Header("Data")]
    public ScrollRect scrollRect;
    public Color[] rowBackGroundColors;

    [Header("Menu")]
    [MenuName] public int failToConnectMenu;
    public GameObject loadingIcon;

    /// <summary>
    /// Rows are kept between refreshes, so reopening the menu reuses the row at each index instead
    /// of adding new ones.
    /// </summary>
    List<AchievementRow> rows = new List<AchievementRow>();

    public void Awake() {
        // The slot is filled before MenuActive runs, so a load that follows the first request
        // already has its handler.
        Singleton<AchievementsManager>.instance.OnAchievementsLoaded = ShowAchievements;
        MenuActive();
    }

    void ShowMessage(string message) {
        MessageMenu msgMenu = MenuManager.instance.OpenMenu(failToConnectMenu, false, true).menu.GetComponent<MessageMenu>();
        msgMenu.message = message;
    }

    /// <summary>
    /// If sign-in succeeds, MenuActive runs again and now takes the authenticated branch; on
    /// failure the menu named by failToConnectMenu opens with a message.
    /// </summary>
    public void LogInGooglePlaygames(bool _success) {
        if (_success) {
            MenuActive();
        }
        else {
            ShowMessage("Fail to login");
        }
    }

    public void ShowAchievements() {
        if (loadingIcon != null) {
            loadingIcon.SetActive(false);
        }

        Debug.Log(" Achievement count : " + Singleton<AchievementsManager>.instance.SyncedAchievements.Count.ToString());
        for (var i = 0; i < Singleton<AchievementsManager>.instance.SyncedAchievements.Count; i++) {
            var syncedAchievement = Singleton<AchievementsManager>.instance.SyncedAchievements[i];
            var achievement = syncedAchievement.myAchievement;

            var _row = CreateRowsIfNotExist(rowObject, rows, i, scrollRect, rowBackGroundColors);
            _row.gameObject.SetActive(true);

            // Star fill depends on the state: 1 when unlocked and claimed, 0.8 when unlocked but
            // unclaimed, and 0 when locked.
            if (syncedAchievement.state == AchievementsManager.AchievementState.UNLOCKED && achievement.rewardClaimed)
                _row.SetStarsActive(1f);
            else if (syncedAchievement.state == AchievementsManager.AchievementState.UNLOCKED) {
                _row.SetStarsActive(0.8f);
            }
            else
                _row.SetStarsActive(0f);

            if (syncedAchievement.state == AchievementsManager.AchievementState.UNLOCKED && !achievement.rewardClaimed) {
                _row.SetClaimButtonActive(true);
                // Old listeners are removed first so that a reused row does not keep claim
                // handlers from an earlier refresh.
                _row.claimButtonActive.onClick.RemoveAllListeners();
                // The lambda captures the achievement and row of this iteration, because both are
                // declared inside the loop body.
                _row.claimButtonActive.onClick.AddListener(() => { OnClaimClick(achievement, _row); });
            }
            else {
                _row.SetClaimButtonActive(false);
            }


            _row.description.text = achievement.description;
            _row.reward.text = UtilityFunctions.ConvertToMoney(achievement.reward);
            _row.achievementName.text = achievement.name;
        }
    }

    public void MenuActive() {
        if (loadingIcon != null) {
            loadingIcon.SetActive(true);
        }

        if (!Social.localUser.authenticated) {

            Social.localUser.Authenticate(LogInGooglePlaygames);
        }
        else {
            Singleton<AchievementsManager>.instance.GetSocialAchievements();
        }
    }

    public void OnClaimClick(AchievementsManager.Achievement achievement, AchievementRow row) {
        Debug.Log("Achievement Claimed");


        // The reward is paid before it is zeroed, so the amount added is the full reward.
        Singleton<GameData>.instance.AddMoney(achievement.reward);

        achievement.reward = 0;
        achievement.rewardClaimed = true;


        row.completed.gameObject.SetActive(false);
        row.claimButtonInActive.gameObject.SetActive(true);
        row.claimButtonActive.gameObject.SetActive(false);

        row.reward.text = "0";

        achievement.notificationShown = true;

        // The claimed state is saved right away, then MenuActive reloads the achievements so the
        // rows reflect the new state.
        Singleton<AchievementsManager>.instance.Save();
        MenuActive();
    }
    public void OnFaceBookClick() {
        Debug.Log("facebookclick");
    }


    public void MenuInActive() {
    }
}
