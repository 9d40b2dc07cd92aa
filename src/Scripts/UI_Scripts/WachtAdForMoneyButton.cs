/*
 * Shows a video ad and, in its callback, hides itself, adds amount to the money, and opens the
 * menu chosen by AddMoneyMessage with a message stating the formatted sum.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel.Menus;
using WelbeVel;


public class WachtAdForMoneyButton : MonoBehaviour,  IPointerClickHandler {
    [MenuName]
    public int AddMoneyMessage;

    public int amount = 500;

    /// <summary>
    /// Passed to Invoke as the delay in seconds before enableButton runs.
    /// </summary>
    public float disableTime = 1000;

    public void OnPointerClick(PointerEventData eventData) {
        WelbeVel.Singleton<VideoAdHandler>.instance.ShowAdvertisement(delegate {
            gameObject.SetActive(false);
            Singleton<GameData>.instance.AddMoney(amount);
            MessageMenu menu = MenuManager.instance.OpenMenu(AddMoneyMessage, false, true).menu.GetComponent<MessageMenu>();

            menu.message = "You have received $"+UtilityFunctions.ConvertToMoney(amount);
            Invoke("enableButton",disableTime);

        });
    }

    void enableButton() {
        gameObject.SetActive(true);
        
    }
}
