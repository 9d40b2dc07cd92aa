/*
 * Play button that unlocks once the player has unlocked at least five missions across all levels.
 * Clicking sets GameData.freePlay and loads the game scene, and the listener is added on enable
 * and removed on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;

public class FreeplayButton : MonoBehaviour {

    Button button;
    public Text buttonText;

    public Image locked;
    public Text lockedText;

    void OnEnable () {
        button = GetComponent<Button>();
        button.onClick.AddListener(StartFreeplay);

        var levelManager = Singleton<LevelManager>.instance;

        // Counts unlocked missions across every level record, so unlocks in different levels add
        // up.
        int missionCount = 0;

        for (int i = 0; i < levelManager.levelRecords.Count; i++)
        {
            for (int j = 0; j < levelManager.levelRecords[i].missionRecord.Count; j++)
            {
                if (levelManager.levelRecords[i].missionRecord[j].unlocked)
                {
                    missionCount++;
                }
            }
        }

        // With five or more, the button is enabled, its label made opaque and the lock hidden.
        // Below five the lock visuals are left as they are.
        if (missionCount >= 5)
        {
            button.interactable = true;

            if (buttonText != null)
            {
                buttonText.color = new Color(buttonText.color.r, buttonText.color.g, buttonText.color.b, 1);
            }

            locked.gameObject.SetActive(false);
            lockedText.gameObject.SetActive(false);
        }
        else
        {
            button.interactable = false;
        }
    }

    void StartFreeplay()
    {
        Singleton<GameData>.instance.freePlay = true;
        Singleton<LoadingScreen>.instance.Load(Singleton<GameData>.instance.gameSceneName);
    }

    void OnDisable()
    {
        button.onClick.RemoveListener(StartFreeplay);
    }
}
