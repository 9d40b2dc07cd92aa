/*
 * Popup whose shop and close buttons both just hide it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoMoneyPopup : MonoBehaviour
{
    public Button ShopButton;
    public Button CloseButton;

    void OnEnable()
    {
        // Listeners are added on enable and removed on disable, so reopening the popup never
        // stacks them.
        ShopButton.onClick.AddListener(OnShopButtonClicked);
        CloseButton.onClick.AddListener(OnCloseButtonClicked);
    }

    void OnDisable()
    {
        ShopButton.onClick.RemoveListener(OnShopButtonClicked);
        CloseButton.onClick.RemoveListener(OnCloseButtonClicked);
    }

    void OnShopButtonClicked()
    {
        Hide();
    }

    public void OnCloseButtonClicked()
    {
        Hide();
    }
    void Hide()
    {
        gameObject.SetActive(false);
    }
}
