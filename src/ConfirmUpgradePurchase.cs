/*
 * Yes/no dialog for buying an upgrade: the caller sets the price text and subscribes to
 * buyUpgrade. "Yes" raises the event and hides the dialog, and "No" only hides it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmUpgradePurchase : MonoBehaviour {

    public Button yesButton;
    public Button noButton;
    public Text purchaseText;

    public event Action buyUpgrade;

    public void SetText(int price)
    {
        // Shows the price as a whole dollar amount, so 250 reads "Do you want to spend $250?".
        purchaseText.text = string.Format("Do you want to spend ${0}?", price);
    }

    void OnEnable() {
        yesButton.onClick.AddListener(OnPurchase);
        noButton.onClick.AddListener(Disable);
    }

    void Disable()
    {
        gameObject.SetActive(false);
    }

    void OnPurchase()
    {
        if (buyUpgrade != null)
            buyUpgrade();

        gameObject.SetActive(false);
    }

    void OnDisable() {
        noButton.onClick.RemoveListener(Disable);
        yesButton.onClick.RemoveListener( OnPurchase );

        // Subscribers are cleared every time the dialog hides, so callers must subscribe again
        // each time they show it.
        buyUpgrade = null;
    }
}
