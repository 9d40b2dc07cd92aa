/*
 * Handles end-of-level menu buttons, by click or by hotkey. Each button's type picks one action:
 * return to the main menu, replay, or start the next mission.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel;
using WelbeVel.Menus;


public class GameMenuButtons : MonoBehaviour,IPointerClickHandler
{
    public ButtonType buttonType;
    public KeyCode hotkey;

    public enum ButtonType
    {
        MainMenu,
        Replay,
        NextLevel,
    }

    public void OnPointerClick(ButtonType buttonType)
    {
        if (MenuManager.instance == null)
        {
            return;
        }

        // Music stops before any action, and nothing at all happens when no MenuManager exists.
        AudioManager.instance.StopMusic();

        switch (buttonType)
        {
            case ButtonType.MainMenu:
                MenuManager.instance.CloseAllMenus();
                LoadingScreen.instance.Load(GameData.instance.mainMenuSceneName);
                break;

            case ButtonType.Replay:
                MenuManager.instance.CloseAllMenus();
                LoadingScreen.instance.Load(GameData.instance.gameSceneName);
                break;

            case ButtonType.NextLevel:

                // Unlike the other two cases, menus stay open here, and LevelManager starts the
                // next mission.
                WelbeVel.Singleton<LevelManager>.instance.StartNextMission();
                break;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnPointerClick(buttonType);
    }

    public void Update()
    {
        if (Input.GetKeyDown(hotkey))
        {
            // Null can only bind to the PointerEventData overload, so the hotkey follows the same
            // path as a click, using the button's own type.
            OnPointerClick(null);
        }
    }
}
