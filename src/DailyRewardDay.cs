/*
 * Shows a single day in a daily-reward strip in one of three states: done, today or not yet
 * reached. Each state sets the text color and the background or highlight image. Only the today
 * state makes the button clickable, and Awake starts every day in the not-done state.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardDay : MonoBehaviour {

    public Color doneColor;
    public Color todayColor;
    public Color notClickedColor;

    public Text[] allText;
    public Text today;

    public Button button;

    public Image background;
    public Image highlight;

    void Awake () {

        button.interactable = false;
        SetTextNotDone();
    }

    public void SetTextDone()
    {
        // In the done state the plain background returns, the highlight is hidden and the button
        // is disabled.
        background.gameObject.SetActive(true);
        highlight.gameObject.SetActive(false);
        for (int i = 0; i < allText.Length; i++)
        {
            allText[i].color = doneColor;
        }

        button.interactable = false;
    }

    public void SetTextToday()
    {
        // Today swaps the background for the highlight and relabels the day as "Today".
        highlight.gameObject.SetActive(true);
        background.gameObject.SetActive(false);

        for (int i = 0; i < allText.Length; i++)
        {
            allText[i].color = todayColor;
        }

        button.interactable = true;
        today.text = "Today";
    }

    public void SetTextNotDone()
    {
        highlight.gameObject.SetActive(false);
        background.gameObject.SetActive(true);
        for (int i = 0; i < allText.Length; i++)
        {
            allText[i].color = notClickedColor;
        }
        button.interactable = false;
    }
}
