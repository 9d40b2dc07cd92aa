/*
 * On a click or its hotkey, asks the shared MenuManager to open the menu at menuIndex, close it,
 * close all menus or close the current one. closeParentMenu and saveMenuToHistory are passed only
 * for OpenMenu, and nothing happens when no MenuManager exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel.Menus;

public class MenuButton : MonoBehaviour, IPointerClickHandler
{
    public enum ButtonType
    {
        OpenMenu
        ,CloseMenu
        ,CloseAllMenus
        ,CloseCurrentMenu
    }

    /// <summary>
    /// Menu index used by OpenMenu and CloseMenu; the other two actions ignore it.
    /// </summary>
    public int menuIndex;

    public ButtonType buttonType;

    public KeyCode hotkey;

    public bool closeParentMenu = true;

    public bool saveMenuToHistory = true;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (MenuManager.instance == null)
        {
            return;
        }

        switch(buttonType)
        {
            case ButtonType.OpenMenu:
                MenuManager.instance.OpenMenu(menuIndex, closeParentMenu, saveMenuToHistory);
                break;
            case ButtonType.CloseMenu:
                MenuManager.instance.CloseMenu(menuIndex);
                break;
            case ButtonType.CloseAllMenus:
                MenuManager.instance.CloseAllMenus();
                break;
            case ButtonType.CloseCurrentMenu:
                MenuManager.instance.CloseCurrentMenu();
                break;
        }
    }

    public void Update()
    {
        // A key press runs the same action as a click; eventData is not used, so null is passed.
        if (Input.GetKeyDown(hotkey))
            OnPointerClick(null);
    }
}
