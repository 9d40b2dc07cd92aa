/*
 * Shows a value on an optional non-interactive slider and an optional text: SetMaxValue sets the
 * range and jumps straight to it, while SetValue tweens the slider from the last value over
 * animSpeed seconds.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class SliderAnimUI : MonoBehaviour {
    public Slider slider;
    public Text text;

    private float currentValue;
    public float animSpeed = 1;
       
    void Awake() {
        if (slider != null) {
           slider.interactable = false;
        }
    }

    public void SetMaxValue(float value) {       
        currentValue = value;

        if (text != null)
            text.text = Mathf.Round(value).ToString();

        if (slider != null) {
            slider.maxValue = value;
            sliderUpdate(value);
        }
    }
           
    public void SetValue(float value) {
        
		if(slider != null) {            
            // The tween starts from currentValue, so it animates from whatever SetMaxValue or the
            // previous SetValue left there.
            DOVirtual.Float(currentValue, value, animSpeed, sliderUpdate);            
        }

        if (text != null)
            text.text = Mathf.Round(value).ToString();

        currentValue = value;
    }

   private void sliderUpdate(float value) {
        slider.value = value;
    }
}
