/*
 * On click, opens the Google Play Games leaderboard screen for the leaderboard ID that
 * SocialManager maps from ID.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel;
using WelbeVel.Menus;

public class LeaderboardButton : MonoBehaviour, IPointerClickHandler
{
    [MenuName]
    public int leaderBoardMenu;
    public int level;
    public string ID;

    public void OnPointerClick(PointerEventData eventData)
    {
        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(SocialManager.instance.GetLeaderBoardID(ID));
    }
}
