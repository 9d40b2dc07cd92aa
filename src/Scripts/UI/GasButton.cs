/*
 * Holds full throttle on the active car while the button is pressed, and drops it to zero on
 * release or when the pointer leaves the button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GasButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    #region IPointerDownHandler implementation
    
    public void OnPointerDown(PointerEventData eventData)
    {
        if (GameManager.instance != null)
        {
            if (GameManager.instance.currentCar != null)
            {
                GameManager.instance.currentCar.axisCarController.inputThrottle = 1;
            }
        }
        else
        {
            // Bonus levels have no GameManager, so the throttle goes to the BonusLevelManager's
            // car.
            BonusLevelManager.instance.currentCar.axisCarController.inputThrottle = 1;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Sliding off the button releases the throttle just like lifting the finger.
        Release();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Release();
    }
    #endregion

    private void Release()
    {
        if (GameManager.instance != null)
        {
            if (GameManager.instance.currentCar != null)
            {
                GameManager.instance.currentCar.axisCarController.inputThrottle = 0;
            }
        }
        else
        {
            BonusLevelManager.instance.currentCar.axisCarController.inputThrottle = 0;
        }
    }
}
