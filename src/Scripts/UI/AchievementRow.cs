/*
 * Fills the row's completion image to a fraction from 0 to 1 and hides it at zero, and switches
 * between the active and inactive claim buttons so that only one of them shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementRow : RowMenuItem
{
    public Text achievementName;
    public Text description;
    public Text reward;
    public Button claimButtonActive;
    public Button claimButtonInActive;
    public Image completed;

    public void SetStarsActive(float value)
    {
        completed.fillAmount = value;
        completed.gameObject.SetActive(value > 0f);
    }

    public void SetClaimButtonActive(bool value)
    {
        claimButtonActive.gameObject.SetActive(value);
        claimButtonInActive.gameObject.SetActive(!value);
    }
}
