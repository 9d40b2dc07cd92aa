/*
 * A store button for a money pack that shows the amount. On a completed purchase, it opens the
 * configured message menu, counts a purchase achievement and credits the money through GameData.
 */
using WelbeVel.IAP;
using WelbeVel;
using UnityEngine.Purchasing;
using WelbeVel.Menus;
using UnityEngine.UI;

public class IAPMoneyProductButton : vg_IAPProductButton
{
    [MenuName]
    public int productPurchaseMessage;
    public int money;
    public Text moneyText;

    protected override void Awake()
    {
        base.Awake();

        if(moneyText != null)
        {
            moneyText.text = money.ToString();
        }
    }

    protected override void ProductPurchase(vg_IAPManagers.IAPProduct product)
    {
        MessageMenu menu = MenuManager.instance.OpenMenu(productPurchaseMessage).menu.GetComponent<MessageMenu>();
        menu.text.text = "You have received $" + money;

        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.BuyIAP, 1, true);
        // AddMoney persists the new total at once and notifies listeners.
        GameData.instance.AddMoney(money);
    }
}
