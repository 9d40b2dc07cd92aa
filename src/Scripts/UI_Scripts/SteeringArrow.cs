using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SteeringArrow : MonoBehaviour ,IPointerDownHandler,IPointerUpHandler{    

    [Header("1 of Right and -1 for Left")]
    [Range(-1, 1)]
    public float SteerFactor = 1;
    public float Sensitivity = 8;     

    private float _input;

    public void ApplySteer() {
        _input = Mathf.Lerp(_input, SteerFactor, Time.deltaTime * Sensitivity);

        if (GameManager.instance != null) {
            GameManager.instance.currentCar.axisCarController.inputSteer = _input;
        }
        else {
            BonusLevelManager.instance.currentCar.axisCarController.inputSteer = _input;
        }

        Debug.LogError("INPUT CHANGES");
    }

    public void ReleaseSteer() {
        if (GameManager.instance != null) {
            GameManager.instance.currentCar.axisCarController.inputSteer = 0;
        }
        else
        {
            BonusLevelManager.instance.currentCar.axisCarController.inputSteer = 0;
        }
    }    

    public void OnPointerDown(PointerEventData eventData) {    
        ApplySteer();
    }

    public void OnPointerUp(PointerEventData eventData) {
        ReleaseSteer();
    }    
}
