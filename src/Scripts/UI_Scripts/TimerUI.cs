/*
 * Countdown clock shown as mm:ss:ff text. While enabled, Update subtracts scaled frame time, calls
 * onComplete once when the time drops below zero, and tints the text from recordColors according
 * to how the time compares with a record time. Setting the time while the timer is stopped also
 * stores it as the value ResetTimer restores.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Menus;


public class TimerUI : MonoBehaviour {
	public Text timeText;
	public Text recordTimeText;
	public bool enable;
    public System.Action onComplete;

	private bool isOnComplete;

	public float timeSpeed = 1;

	private float _startTime;
    public Color normalColor = Color.white;
    public Color[] recordColors;	    

	private float _recordTime;

	private float _time;	

	public float time {
		get{ 
			return _time;
		}

		set {
			SetTime (value);
		}
	}

	public float recordTime {
		get{ 
			return _recordTime;
		}

		set {
			SetRecordTime (value);
		}
	}

	public void ResetTimer() {
		enable = false;
		time = _startTime;
	}

	public void StartTimer(){		
		enable = true;
	}

	public void StopTimer() {
		enable = false;
	}

    public static string FormatedTimeString(float input) {
        if (input < 0)
            input = 0;

        int seconds;

        int minutes = Mathf.FloorToInt(input / 60);
        seconds = Mathf.FloorToInt(input - minutes*60);
        // The last field counts sixtieths of a second: 75.5 gives minutes 1, seconds 15 and
        // sixtieths 30, so the text is "01:15:30".
        int sixtieths = Mathf.FloorToInt(input*60 % 60);

        string time_text;

        time_text = minutes < 10 ? "0" + minutes.ToString() : minutes.ToString();
        time_text += ":";
        time_text += seconds < 10 ? "0" + seconds.ToString() : seconds.ToString();
        time_text += ":";
        time_text += sixtieths < 10 ? "0" + sixtieths.ToString() : sixtieths.ToString();

        return time_text;
    }

    public void SetRecordTimeEffect(float time) {
        recordTime = time;
        recordTimeText.transform.localScale = new Vector3(3, 3, 3);
    }

    void SetRecordTime (float time)
	{
		_recordTime = time;
		if (recordTime <= 0) {
            recordTimeText.text = "--:--:--";
		} else {
            recordTimeText.text = FormatedTimeString(recordTime);

            
		}
	}

	

	void SetTime(float time)
	{
		isOnComplete = false;
		_time = time;
		// Only a value set while the timer is stopped becomes the reset point, so the countdown
		// writes made every frame do not overwrite it.
		if (!enable)
			_startTime = time;

        timeText.text = FormatedTimeString(time);
    }


    
	void Update ()
	{		
		if(enable && !isOnComplete)
			time -= Time.deltaTime * timeSpeed;

        if (onComplete != null && time < 0 && !isOnComplete) {
            // Assigning time clears isOnComplete through SetTime, so the flag has to be set after
            // this line.
            time = 0;
            isOnComplete = true;
            onComplete();
        }
        
        
        if (recordColors != null) {
            if (time < recordTime && recordTime != 0 && recordColors.Length > 0) {
                int index = recordColors.Length - 1;
                // The index scales with time/recordTime: with 3 colors and the time at half the
                // record, round(0.5 * 2) = 1 selects the middle color.
                index = Mathf.Clamp(Mathf.RoundToInt((_time / _recordTime) * index), 0, index);
                
                timeText.color = recordColors[index];

            }
            else {                
                timeText.color = normalColor;
            }
        }
	}
}
