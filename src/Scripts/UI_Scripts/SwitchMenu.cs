/*
 * Shows one RectTransform from menus at a time and wires optional next and previous buttons to
 * step through them, wrapping at either end when canLoop is set and staying put otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class SwitchMenu : MonoBehaviour {
    public RectTransform[] menus;
    public int currentMenu;

    [Header("Buttons")]
    public Button nextMenuButton;
    public Button previousMenuButton;
    public bool canLoop = true;    

    protected virtual void Awake() {
        // Applies the starting index set in the inspector before either button can change it.
        SetMenuActive(currentMenu);

        if (nextMenuButton != null)
            nextMenuButton.onClick.AddListener(NextMenu);

        if (previousMenuButton != null)
        {
            previousMenuButton.onClick.AddListener(PreviousMenu);

        }
    }

    public void SetMenuActive(int value) {
        if (menus == null) return;

        for (int i = 0; i < menus.Length; i++) {
            // An out-of-range value hides every menu but is still stored as currentMenu.
            menus[i].gameObject.SetActive(i == value);
        }

        currentMenu = value;
    }
   

    public void NextMenu() {
        if (currentMenu + 1 < menus.Length)
            SetMenuActive(currentMenu + 1);
        else if(canLoop)            
            SetMenuActive(0);            
    }

    public void PreviousMenu() {
        if (currentMenu - 1 >= 0)
            SetMenuActive(currentMenu - 1);
        else if(canLoop)
            SetMenuActive(menus.Length - 1);
    }
}
