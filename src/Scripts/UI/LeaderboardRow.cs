/*
 * One leaderboard entry row; SetColor tints the rank, name and time text together and leaves the
 * profile image alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardRow : RowMenuItem
{
    public Text positionText;
    public Text nickName;
    public RawImage profileImage;
    public Text time;

    public void SetColor(Color color)
    {
        positionText.color = color;
        nickName.color = color;
        time.color = color;
    }
}
