/*
 * Runs the car garage. It builds a preview for every car in GameData, shows one preview at a time,
 * and drives the buy, select and upgrade controls for the car on show. Each preview is a
 * ShopItemSpawn holding a copy of the car, and its camera renders into a shared render texture.
 * Navigation wraps around the list, and ShowItem is where the visible preview is swapped and the
 * fitting button is chosen. Buying goes through a confirm menu that calls BuyItem, which takes the
 * money, records the purchase and selects the car.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Menus;

public class GarageMenu : MonoBehaviour, IMenuActive
{
    public enum ButtonType { buy, select, selected }

    [Header("UI")]
    public ItemInfo itemInfo;
    public Text price;

    [Header("Buttons")]
    public CameraTouchPanel cameraTouchPanel;
    public Button nextButton;
    public Button previousButton;
    public Button buyButton;
    public Button selectButton;
    public Button selectedButton;

    [Header("Shop")]
    public Transform shopItemsSpawn;
    public ShopItemSpawn shopItemPrefab;
    public RenderTexture renderTexture;
    public VehicleUpgradeMenu vehicleUpgradeMenu;

    [Header("Menu's")]
    [MenuName]
    public int insufficientFunds;
    [MenuName]
    public int buyConfirm;

    [Header("Audio")]
    public AudioClip buySound;

    [HideInInspector]
    public List<ShopItemSpawn> shopItems;
    [HideInInspector]
    public int currentShopItemIndex;

    public float itemsSpace = 10f;

    public ShopItemSpawn currentShopItem
    {
        get
        {
            // Clamps the index so it always lands inside the list; for example, index 7 with 3
            // items returns the last item.
            return shopItems[Mathf.Clamp(currentShopItemIndex,0,shopItems.Count-1)];
        }
    }

    void Awake()
    {
        // Previews are built on wake, so the list exists before MenuActive or Update read it.
        CreateShopItem(GameData.instance.cars);

        if (nextButton != null)
        {
            nextButton.gameObject.SetActive(true);
            nextButton.onClick.AddListener(ShowNextItem);
        }
        if (previousButton != null)
        {
            previousButton.gameObject.SetActive(true);
            previousButton.onClick.AddListener(ShowPreviousItem);
        }
        if (buyButton != null)
        {
            buyButton.onClick.AddListener(BuyItemConfirm);
        }
        if (selectButton != null)
        {
            selectButton.onClick.AddListener(SelectItem);
        }

        if (selectedButton != null)
        {
            selectedButton.gameObject.SetActive(false);
        }
    }

    public void ShowButton(ButtonType buttonType)
    {
        if (buyButton != null)
        {
            buyButton.gameObject.SetActive(buttonType == ButtonType.buy);
        }
        if (selectButton != null)
        {
            selectButton.gameObject.SetActive(buttonType == ButtonType.select);
        }
        if (selectedButton != null)
        {
            selectedButton.gameObject.SetActive(buttonType == ButtonType.selected);
        }
    }

    public void CreateShopItem(CarPlayer[] items)
    {
        // Each call starts a new list rather than adding to the old one.
        shopItems = new List<ShopItemSpawn>();
        for (int i = 0; i < items.Length;i++ )
        {
            ShopItemSpawn shopItemSpawn = Instantiate(shopItemPrefab);
            shopItemSpawn.transform.parent = shopItemsSpawn;
            shopItemSpawn.transform.localRotation = Quaternion.identity;
            shopItemSpawn.gameObject.SetActive(false);

            // Every preview camera renders into the same texture, and only one spawn is made
            // active at a time.
            shopItemSpawn.shopCamera.targetTexture = renderTexture;

            ShopItem shopItem = Instantiate(items[i]).GetComponent<ShopItem>();

            // A car without a ShopItem is logged and left out of the list, while its inactive
            // spawn stays under the spawn parent.
            if (shopItem == null)
            {
                Debug.LogWarning("ShopItem Component is missing!!!!");
                continue;
            }

            shopItem.transform.parent = shopItemSpawn.spawnPoint.transform;
            shopItem.transform.localPosition = Vector3.zero;
            shopItem.transform.localRotation = Quaternion.identity;

            shopItemSpawn.shopItem = shopItem;

            Rigidbody rg = shopItem.GetComponent<Rigidbody>();
            if (rg != null)
            {
                // Kinematic, so physics does not move the display car.
                rg.isKinematic = true;
            }
            SoundController sc = shopItem.GetComponent<SoundController>();
            // The display car is muted.
            sc.MuteAudio(true);
          
            shopItems.Add(shopItemSpawn);
        }
    }

    void OnDisable()
    {
        // Hides the shown preview when the garage is disabled.
        if (shopItems[currentShopItemIndex] != null)
        {
            shopItems[currentShopItemIndex].gameObject.SetActive(false);
        }
    }

    public void MenuActive()
    {
        // Opening the menu jumps to the player's current car.
        ShowItem(GameData.instance.currentCarNumber);
    }

    void Update()
    {
        if (currentShopItem.isActiveAndEnabled)
        {
            // Each frame, the visible car takes its rotation from the touch panel.
            currentShopItem.shopItem.transform.localRotation = cameraTouchPanel.GetRotation();
        }
    }

    public void ShowCurrentItem()
    {
        ShowItem(currentShopItemIndex);
    }

    public void ShowNextItem()
    {
        // Wraps around: with 3 items, next from index 2 goes to 0.
        if (currentShopItemIndex + 1 < shopItems.Count)
        {
            ShowItem(currentShopItemIndex+1);
        }
        else
        {
            ShowItem(0);
        }
    }

    public void ShowPreviousItem()
    {
        // Wraps around: with 3 items, previous from index 0 goes to 2.
        if (currentShopItemIndex - 1 >= 0)
        {
            ShowItem(currentShopItemIndex - 1);
        }
        else
        {
            ShowItem(shopItems.Count-1);
        }
    }

    public void ShowItem(int value)
    {
        // The old preview is hidden before the index moves, so two cars never show at once.
        shopItems[currentShopItemIndex].gameObject.SetActive(false);

        currentShopItemIndex = Mathf.Clamp(value, 0, shopItems.Count - 1);

        shopItems[currentShopItemIndex].gameObject.SetActive(true);

        ShopItem shopItem = shopItems[currentShopItemIndex].shopItem;

        // Stunt detection is switched off on the preview car.
        shopItem.GetComponent<CarStuntDetection>().enabled = false;

        if (itemInfo != null)
        {
            itemInfo.ItemChanged(shopItem);
        }

        if (price != null)
        {
            price.text = "$" + UtilityFunctions.ConvertToMoney(shopItem.softCost);
        }

        // A car counts as owned when it was bought or is not locked. The current car gets
        // "selected" plus its upgrades, any other owned car gets "select", and all the rest get
        // "buy".
        if (GameData.instance.purchasedCars.Contains(value) || !shopItem.locked)
        {
            if (GameData.instance.currentCarNumber == value)
            {
                ShowButton(ButtonType.selected);
                ShowUpgrades(true);
            }
            else
            {
                vehicleUpgradeMenu.gameObject.SetActive(false);
                ShowButton(ButtonType.select);
                ShowUpgrades(false);
            }
        }
        else
        {
            vehicleUpgradeMenu.gameObject.SetActive(false);
            ShowButton(ButtonType.buy);
            ShowUpgrades(false);
        }
    }

    private void ShowUpgrades(bool showUpgrade)
    {
        if (showUpgrade)
        {
            string carName = shopItems[currentShopItemIndex].shopItem.itemName;
            vehicleUpgradeMenu.SetVariables(carName);
        }

        vehicleUpgradeMenu.gameObject.SetActive(showUpgrade);
    }
    
    public void BuyItemConfirm()
    {
        Debug.Log("sadsasdadsada");
        BuyItemConfirm(currentShopItemIndex);
    }

    public void BuyItemConfirm(int value)
    {
        // A car already bought does nothing. For example, with 500 money and a cost of 300, 500 -
        // 300 = 200 ≥ 0 opens the confirm menu, while a cost of 600 opens the insufficient funds
        // menu.
        if (GameData.instance.purchasedCars.Contains(value))
        {
            return;
        }

        ShopItem shopItem = shopItems[value].shopItem;

        if (GameData.instance.totalmoney - shopItem.softCost >= 0)
        {
            MessageMenu m = MenuManager.instance.OpenMenu(buyConfirm, false, true).menu.GetComponent<MessageMenu>();

            m.message = "Do you want to spend $" + shopItem.softCost;

            // The confirm button, once pressed, buys the index captured here.
            m.conformButton.onClick.AddListener(() => BuyItem(value));
        }
        else
        {
            MenuManager.instance.OpenMenu(insufficientFunds, false, true);
        }
    }

    public void BuyCurrentItem()
    {
        BuyItem(currentShopItemIndex);
    }

    public void BuyItem(int value)
    {
        // BuyItem repeats the ownership and funds checks because BuyCurrentItem can also call it
        // directly, without the confirm step.
        if (GameData.instance.purchasedCars.Contains(value))
        {
            return;
        }

        ShopItem shopItem = shopItems[value].shopItem;
        
        if (GameData.instance.totalmoney - shopItem.softCost >= 0)
        {
            // Money drops by the cost, the index is recorded as purchased, and the car then
            // becomes the selected one.
            GameData.instance.AddMoney(-shopItem.softCost);
            GameData.instance.purchasedCars.Add(value);
            AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.BuyACar, 1);

            AudioManager.instance.PlayOneShot(buySound);

            SelectItem(value);
            ShowButton(ButtonType.selected);
        }
        else
        {
            MenuManager.instance.OpenMenu(insufficientFunds,false,true);
        }
    }

    public void SelectItem()
    {
        SelectItem(currentShopItemIndex);
    }

    public void SelectItem(int value)
    {
        GameData.instance.SetCar(value);

        // The new choice is saved as soon as the car changes.
        GameData.instance.Save();

        ShowButton(ButtonType.selected);

        ShowUpgrades(true);
    }
}
