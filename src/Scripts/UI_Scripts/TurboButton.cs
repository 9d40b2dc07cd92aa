/*
 * Hold-to-boost button: while it is pressed, Update raises OnUseBoost every frame, and after
 * release it raises OnStopBoost once, with isStopped guarding until the next press. A normal click
 * also raises OnUseBoost through the listener added in OnEnable and removed in OnDisable.
 */
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

public class TurboButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public event Action OnUseBoost;
    public event Action OnStopBoost;
    private bool pressed;
    private bool isStopped;
    private Button button;

    private void OnEnable() {
        button = GetComponent<Button>();
        button.onClick.AddListener(HitBoost);
        
    }

    public void OnPointerUp(PointerEventData eventData) {
        pressed = false;
    }

    public void OnPointerDown(PointerEventData eventData) {
        pressed = true;
        isStopped = false;
    }

    
    public void Update() {

        
       

        if (pressed) {
            HitBoost();
        }
        else {
           // isStopped starts false, so OnStopBoost also fires once on the first frame.
           if(!isStopped)
                StopBoost();
        }
    }

    private void HitBoost() {
        if (OnUseBoost != null) {
            OnUseBoost();
        }
    }

    private void StopBoost() {
        isStopped = true;
        if (OnStopBoost != null) {
            OnStopBoost();
        }
    }


    private void OnDisable() {
        button.onClick.RemoveListener(HitBoost);
    }
}
