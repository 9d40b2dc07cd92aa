/*
 * Top bar that mirrors menu and game data. On Start it assigns itself as the menuChanged and
 * gameDataChanged callback, replacing any earlier one, and then refreshes once. It shows the menu
 * name, money, coins and the current car's health, and hides itself when no menu is open.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Menus;

public class TopBarMenu : MonoBehaviour {
    public Text money;
    public Text coins;
    public SliderAnimUI health;
    public Text currentMenu;
    

    void Start() {
        MenuManager.instance.menuChanged = MenuNameChanged;
        Singleton<GameData>.instance.gameDataChanged = GameDataChanged;

        MenuNameChanged(MenuManager.instance.currentMenu);
        GameDataChanged();
    }

    void MenuNameChanged(MenuManager.Menu menu) {
        if (menu != null) {
            currentMenu.text = menu.name;            
        }
        else {
            currentMenu.text = string.Empty;
            gameObject.SetActive(false);
        }
    }

    void GameDataChanged() {
        if (money != null)            
            money.text = UtilityFunctions.ConvertToMoney(Singleton<GameData>.instance.totalmoney);

        ShopItem item = Singleton<GameData>.instance.cars[Singleton<GameData>.instance.currentCarNumber].GetComponent<ShopItem>();

        if (item != null && health != null)
            health.SetValue(item.health);

        if (coins != null)
            coins.text = Singleton<GameData>.instance.totalCoins+"";
    }
}
