/*
 * On a click, switches the camera of GameManager's current car, and does nothing when there is no
 * GameManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraButton : MonoBehaviour, IPointerClickHandler {


    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (GameManager.instance != null)
        {
            GameManager.instance.currentCar.SwitchCamera();
        }
    }
}
