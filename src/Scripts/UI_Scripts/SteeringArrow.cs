/*
 * Steering arrow button: while held, it eases the steer input toward SteerFactor every frame and
 * writes it to GameManager's current car, or to BonusLevelManager's when there is no GameManager;
 * release sets the input straight back to zero.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SteeringArrow : MonoBehaviour ,IPointerDownHandler,IPointerUpHandler{    

    [Header("1 of Right and -1 for Left")]
    [Range(-1, 1)]
    public float SteerFactor = 1;
    public float Sensitivity = 8;     

    private float _input;
    private bool _pressed;

    void Update() {
        if (_pressed)
            ApplySteer();
    }

    public void ApplySteer() {
        // Lerp by deltaTime * Sensitivity: with Sensitivity 8 at 60 fps, each frame closes about
        // 13% of the remaining gap to SteerFactor.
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
        _input = 0;
        if (GameManager.instance != null) {
            GameManager.instance.currentCar.axisCarController.inputSteer = 0;
        }
        else
        {
            BonusLevelManager.instance.currentCar.axisCarController.inputSteer = 0;
        }
    }    

    public void OnPointerDown(PointerEventData eventData) {    
        _pressed = true;
        // Applied at once, so the first frame of a press already steers.
        ApplySteer();
    }

    public void OnPointerUp(PointerEventData eventData) {
        _pressed = false;
        ReleaseSteer();
    }    
}
