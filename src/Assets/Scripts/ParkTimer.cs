/*
 * Runs a sprite-based parking countdown on a UI Image. StartTimer launches the CountDown
 * coroutine, which steps through timeSprites with a tick sound. It then shows the last sprite,
 * credits the parking achievement, fades and enlarges the image, and calls onComplete. StopTimer
 * and WrongParking cancel the coroutine and tweens and restore the original scale.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Serialize;
using DG.Tweening;

public class ParkTimer : MonoBehaviour {
    public Action onComplete;
    public Sprite[] timeSprites;
    public Sprite wrongParking;
    public AudioClip tickSound;
    public AudioClip completeSound;
    public float delay = 1;
    public bool isCounting { get; private set; }
    private Image image;
    private Tween[] tweens = new Tween[2];
    private Vector3 oldScale;
    private int time;
    private Coroutine countDown;

    void Awake() {
        oldScale = transform.localScale;
        image = GetComponent<Image>();
    }

    public void StartTimer() {
        if (!isCounting) {
            countDown = StartCoroutine(CountDown());
            // The completion fade leaves alpha at zero, so starting again resets the color to make
            // the image visible.
            image.color = Color.white;
            isCounting = true;
        }
    }

    public void WrongParking() {
        if ( wrongParking != null) {
            image.sprite = wrongParking;
        }
        image.color = Color.white;
        StopTimer();
    }

    public void StopTimer() {
        isCounting = false;
        time = 0;
        transform.localScale = oldScale;
        if (countDown != null) {
            StopCoroutine(countDown);
            countDown = null;
        }
        foreach (var tween in tweens) {
            if (tween != null) {
                tween.Kill();
            }
        }
    }

    void OnDisable() {
        StopTimer();
    }

    private IEnumerator CountDown() {
        // Every sprite except the last is shown for delay seconds. With four sprites and a delay
        // of 1, indices 0 to 2 play over three seconds with three ticks before index 3 appears.
        // timeSprites needs at least one entry, because the last index is read after the loop.
        while (time < timeSprites.Length-1) {
            image.sprite = timeSprites[time];
            yield return new WaitForSeconds(delay);
            AudioManager.instance.PlayOneShot(tickSound, 1, AudioManager.AudioType.FX);
            time++;
        }
        time = 0;
        image.sprite = timeSprites[timeSprites.Length-1];
        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.ParkCar, 1);
        tweens[0] = image.DOFade(0, 0.5f);
        // Deactivating the object runs OnDisable, which calls StopTimer and restores the original
        // scale for the next use.
        tweens[1] = transform.DOScale(1.5f, 0.5f).OnComplete(() => { gameObject.SetActive(false); });
        isCounting = false;
        AudioManager.instance.PlayOneShot(completeSound, 1, AudioManager.AudioType.FX);
        if(onComplete != null) {
            onComplete();
        }
    }
}
