/*
 * Button that opens a bonus level: it stores bonusID in GameData.buttonID and asks LoadingScreen
 * to load GameData.bonusLevelName. The click listener is added on enable and removed on disable.
 * SetTextTransparent makes the label fully opaque and starts an endless pulse between scales 1.1
 * and 0.9.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BonusLevelLoader : MonoBehaviour {

    Button button;
    public int bonusID;
    /// <summary>
    /// Starts false, so the first pulse shrinks toward endSize.
    /// </summary>
    bool grow = false;

    float startSize = 1.1f;
    float endSize = 0.9f;
    float animGrowTime = 1.2f;

    public Text buttonText;

    public event Action OnClick;
    void Awake () {
        if (button == null) {
            button = GetComponent<Button>();
        }
    }

    void OnEnable() {
        // Relies on Awake having cached the Button, because Awake runs before the first OnEnable.
        button.onClick.AddListener(LoadMission);

    }

    void LoadMission()
    {
        Debug.LogError("The bonus level i'm trying to load is: " + bonusID);
        WelbeVel.Singleton<GameData>.instance.buttonID = bonusID;

        WelbeVel.Singleton<LoadingScreen>.instance.Load(WelbeVel.Singleton<GameData>.instance.bonusLevelName);
    }

    void OnDisable() {
        button.onClick.RemoveListener(LoadMission);
    }

    void StartAnimation()
    {
        if (grow)
        {
            // SetUpdate(true) lets the pulse run even when timeScale is 0. The next tween is
            // started before grow is updated, so its direction comes from the value grow had
            // beforehand.
            transform.DOScale(startSize, animGrowTime).SetUpdate(true).OnComplete(() =>
            {
                StartAnimation();
                grow = false;
            });
        }
        else
        {
            transform.DOScale(endSize, animGrowTime).SetUpdate(true).OnComplete(() =>
            {
                StartAnimation();
                grow = true;
            });
        }
    }

    public void SetTextTransparent()
    {
        if (buttonText != null)
        {
            // Alpha 1 makes the label fully opaque while keeping its RGB.
            buttonText.color = new Color(buttonText.color.r, buttonText.color.g, buttonText.color.b, 1);
        }

        StartAnimation();
    }
}
