/*
 * Shows one Google Play Games leaderboard as a scrolling list, plus a summary of the signed-in
 * player's own entry. LoadScores(int) signs the user in if needed and fetches the board's scores.
 * It then fetches the profiles of everyone listed, and only after that does ShowScores fill the
 * summary and the rows. Each stage runs in an asynchronous callback of the one before, with the
 * board kept in highScore and currentBoard between them. A sign-in or fetch error opens the
 * message menu, and reopening this menu hides the old rows and reloads the last board.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using WelbeVel.Menus;

public class LeaderboardMenu : ScrollMenu, IMenuActive, IMenuInActive
{
    [Header("UI")]
    public Text boardNumberText;
    public Text playerNickName;
    public Text playerPosition;
    public Text playerTime;
    public RawImage profileImage;
    public ScrollRect scrollRect;
    public Color[] rowBackGroundColors;
    public Color normalColor;
    public Color selecedColor;
    public Image loadingIcon;

    [MenuName]
    [Header("Menu")]
    public int failToConnectMenu;

    [Header("Prefab")]
    public LeaderboardRow leaderboardRow;

    private List<LeaderboardRow> rows = new List<LeaderboardRow>();

    /// <summary>
    /// Leaderboard being loaded; set in LoadScores(int) and read later by the score callback.
    /// </summary>
    private ILeaderboard   highScore;

    [Space()]
    public int maxResults = 20;

    /// <summary>
    /// Set while a sign-in is pending and cleared by the sign-in callback, LogOut and MenuInActive.
    /// </summary>
    private bool isloading = false;

    /// <summary>
    /// -1 means no board has been requested yet, so MenuActive skips reloading.
    /// </summary>
    private int currentBoard = -1;

    /// <summary>
    /// Sign-in callback: on success it retries the board remembered in currentBoard.
    /// </summary>
    private void OnAuthencity(bool _success)
    {
        if(_success)
        {
            LoadScores(currentBoard);
        }
        else
        {
            ShowMessage("Fail to login");
        }
        isloading = false;
    }

    private void ShowMessage(string message)
    {
        // Opens the message menu without closing this one and records it in history, then puts the
        // text into its MessageMenu.
        MenuManager.Menu state = MenuManager.instance.OpenMenu(failToConnectMenu,false,true);

        MessageMenu messageMenu = state.menu.GetComponent<MessageMenu>();
        messageMenu.message = message;
    }

    public void LogOut()
    {
        isloading = false;
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
    }

    public void LoadScores(int boardNumber)
    {
        // Stored before the sign-in check so OnAuthencity can retry the same board.
        currentBoard = boardNumber;

        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(OnAuthencity);
            isloading = true;
            return;
        }

        if(loadingIcon != null)
        {
            loadingIcon.gameObject.SetActive(true);
        }

        // Boards are zero-based internally but shown from one, so board 0 displays "1".
        boardNumberText.text = (boardNumber + 1).ToString();
        // These placeholders stay until ShowScores replaces them.
        playerNickName.text = "-";
        playerPosition.text = "-";
        playerTime.text = "--:--:--";

        highScore = Social.CreateLeaderboard();
        // The leaderboard id is looked up from the prefix plus the board number, so board 2 uses
        // prefix + "2".
        highScore.id = SocialManager.instance.GetLeaderBoardID(GameData.instance.highScorePrefix + boardNumber.ToString());      
        // The bool overload below is the completion callback.
        highScore.LoadScores(LoadScores);
    }

    private void LoadScores(bool done)
    {
        if (done)
        {
            // Gathers every listed user id so all profiles are fetched in one request.
            List<string> ids = new List<string>();
            foreach(IScore score in highScore.scores)
            {
                ids.Add(score.userID);
            }

            Social.LoadUsers(ids.ToArray(), delegate (IUserProfile[] users)
            {
                ShowScores(highScore, users);
            });
        }
        else
            ShowMessage("Error retrieving leaderboard");
    }

    private IUserProfile FindUser(IUserProfile[] users, string id)
    {
        // Returns null when no profile has that id, and callers turn that into placeholder names.
        return Array.Find(users, delegate (IUserProfile u)
        {
            return u.id == id;
        });
    }

    private void ShowScores(ILeaderboard highScore, IUserProfile[] users)
    {
        if (loadingIcon != null)
        {
            loadingIcon.gameObject.SetActive(false);
        }

        IUserProfile findLocalUser = (highScore.localUserScore != null) ? FindUser(users, highScore.localUserScore.userID) : null;
        playerNickName.text = (findLocalUser != null) ? findLocalUser.userName : "-";
        if (highScore.localUserScore != null)
        {
            // A rank of 0 is treated like having no score, so the summary keeps its placeholders.
            if (highScore.localUserScore.rank == 0)
            {
                playerPosition.text = "-";
                playerTime.text = "--:--:--";
            }
            else
            {
                playerPosition.text = highScore.localUserScore.rank.ToString();
                playerTime.text = UtilityFunctions.FormatedToTime(highScore.localUserScore.value);
            }
        }
        else
        {
            playerPosition.text = "-";
            playerTime.text = "--:--:--";
        }

        for (int i = 0; i < highScore.scores.Length; i++)
        {
            // Rows are reused by index and created only when the list is too short; rows past the
            // score count are not touched here.
            LeaderboardRow row = CreateRowsIfNotExist<LeaderboardRow>(leaderboardRow,rows, i, scrollRect, rowBackGroundColors);
            row.gameObject.SetActive(true);

            // The signed-in player's own row is drawn in the selected colour.
            if (highScore.localUserScore != null && highScore.scores[i].userID == highScore.localUserScore.userID)
            {
                row.SetColor(selecedColor);
            }
            else
            {
                row.SetColor(normalColor);
            }

            IUserProfile findUser = FindUser(users, highScore.scores[i].userID);

            row.positionText.text = highScore.scores[i].rank.ToString();
            // Falls back to "Player" when no profile came back for that id.
            row.nickName.text = (findUser != null) ? findUser.userName : "Player";
            row.time.text = UtilityFunctions.FormatedToTime(highScore.scores[i].value);
        }
    }

    public void MenuInActive()
    {
        isloading = false;
    }

    public void MenuActive()
    {
        // Hides every existing row so a reload starts from an empty list.
        SetRowsActive<LeaderboardRow>(ref rows, false);

        if (currentBoard != -1)
        {
            LoadScores(currentBoard);
        }
    }
}
