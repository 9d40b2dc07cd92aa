/*
 * Hold-to-brake control: pressing sets the current car's inputBrake to 1, and releasing or
 * dragging the pointer off the button sets it back to 0. Both paths do nothing unless a GameData
 * instance exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel;

public class BreakButton : MonoBehaviour , IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {


	public void OnPointerDown(PointerEventData eventData)
	{
        if (Singleton<GameData>.instance != null)
        {
            // When a GameManager exists its car gets the input, and a null car is skipped;
            // otherwise the BonusLevelManager car gets it.
            if (GameManager.instance != null)
            {
                if (GameManager.instance.currentCar != null)
                {
                    GameManager.instance.currentCar.axisCarController.inputBrake = 1;
                }
            }
            else
            {
                BonusLevelManager.instance.currentCar.axisCarController.inputBrake = 1;
            }
        }
	}

	/// <summary>
	/// Releasing on exit keeps the brake from staying on when the finger slides off the button.
	/// </summary>
	public void OnPointerExit(PointerEventData eventData)
	{
        Release();
	}

	public void OnPointerUp(PointerEventData eventData)
	{
        Release();
	}

    void Release()
    {
        if (Singleton<GameData>.instance != null)
        {
            if (GameManager.instance != null)
            {
                if (GameManager.instance.currentCar != null)
                {
                    GameManager.instance.currentCar.axisCarController.inputBrake = 0;
                }
            }
            else
            {
                BonusLevelManager.instance.currentCar.axisCarController.inputBrake = 0;
            }
        }
    }
}
