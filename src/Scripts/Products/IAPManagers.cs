/*
 * Store manager hooks: a failed purchase shows its error message in a message box. A successful
 * one, after the base handling, turns ads off and saves that choice.
 */
using WelbeVel.IAP;
using UnityEngine;
using DG.Tweening;
using WelbeVel;
using UnityEngine.Purchasing;
using WelbeVel.Menus;

public class IAPManagers : vg_IAPManagers
{
    [MenuName]
    public int failPurchaseMenu;

    protected override void FailPurchaseProduct(string errorMessage, IAPProduct product)
    {
        base.FailPurchaseProduct(errorMessage, product);
        
        MenuManager.instance.MessageBox(errorMessage, MessageType.Default);
    }
    protected override void ProductPurchase(IAPProduct product)
    {
        base.ProductPurchase(product);
        GameData.instance.noAds = true;
		LoadingScreen.instance.EnableAd = false;
        // Saving persists noAds as 1, which GameData's Awake passes on to the loading screen at
        // the next launch.
        GameData.instance.Save();
    }
}
