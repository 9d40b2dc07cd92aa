/*
 * A store button for a coin pack that shows the pack size. On a completed purchase, it opens the
 * configured message menu with the amount, counts a purchase achievement and adds the coins to the
 * player's total.
 */
using WelbeVel.IAP;
using WelbeVel;
using UnityEngine.Purchasing;
using WelbeVel.Menus;
using UnityEngine.UI;

public class IAPCoinsProductButton : vg_IAPProductButton
{
    [MenuName]
    public int productPurchaseMessage;

    public int coins;
    public Text coinsText;

    protected override void Awake()
    {
        base.Awake();

        if(coinsText != null)
        {
            coinsText.text = coins.ToString();
        }
    }

    protected override void ProductPurchase(vg_IAPManagers.IAPProduct product)
    {
        MessageMenu menu = MenuManager.instance.OpenMenu(productPurchaseMessage).menu.GetComponent<MessageMenu>();
        menu.text.text = "You have received " + coins + " rewind";

        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.BuyIAP, 1, true);
        // Goes through the totalCoins setter, which clamps, saves and notifies listeners.
        GameData.instance.totalCoins += coins;
    }
}
