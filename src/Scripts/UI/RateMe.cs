/*
 * Counts starts in PlayerPrefs under "rateMe" and shows a rating prompt once the count passes
 * maxCount, then starts counting over.
 */
using UnityEngine;
using WelbeVel.Menus;

public class RateMe : MonoBehaviour
{
    public  int maxCount = 4;

    private void Start()
    {
        int value = PlayerPrefs.GetInt("rateMe", 0);

        value++;

        // With maxCount 4, the fifth start shows the prompt and stores 0, so the prompt recurs
        // every fifth start.
        if (value > maxCount)
        {
            value = 0;

            MenuManager.instance.MessageBox("Do you like to rate this game?", MessageType.RateMe, null, null);
        }

        PlayerPrefs.SetInt("rateMe", value);
    }
}
