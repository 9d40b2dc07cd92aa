/*
 * Plays a sequence of UI images one after another, each scaling in with a tween, waiting `delay`,
 * and then moving to the next. count indexes the next image and isActive blocks overlapping
 * starts. The sequence ends after the last image or at stopAt, fires OnComplete and resets.
 * StopCountDown hides every image and kills every tween.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class CountDownUI : MonoBehaviour
{
    [Serializable]
    public class ObjUI
    {
        public Transform    imagesUI;
        public AudioClip    audioClip;
        public bool         disableOnComplete;

        [NonSerialized]
        public Vector3      imagesScale;
        /// <summary>
        /// Fields after the NonSerialized imagesScale are still serialized, because that attribute
        /// applies only to the field it marks.
        /// </summary>
        public float        volume = 1;
        public bool         startScale = true;
        public Vector3      scale = Vector3.zero;
        [NonSerialized]
        public Tween[]      tweens = new Tween[2];
    }
    public ObjUI[] objUI;

    public float speed = 1, delay = 1;
    public Ease ease;
    public Action OnComplete;
    /// <summary>
    /// Zero or less means no limit. A positive value ends the sequence once that many images have
    /// been shown.
    /// </summary>
    public int stopAt;
    public bool ignoreTimescale;

    int     count;
    bool    isActive;


    void Awake()
    {
        for (int i = 0; i < objUI.Length; i++)
        {
            // Each image's authored scale is saved before it is hidden, so it can serve as the
            // start or end of the tween.
            objUI[i].imagesScale = objUI[i].imagesUI.localScale;
            objUI[i].imagesUI.gameObject.SetActive(false);
        }
    }


    public void StartCountDown()
    {
        if(isActive == false)
            CountDown();
        isActive = true;
    }

    void CountDown()
    {
        // The image shown last stays visible unless its disableOnComplete is set.
        if(count - 1 >= 0)
            objUI[count - 1].imagesUI.gameObject.SetActive(!objUI[count - 1].disableOnComplete);


        // With 3 images and stopAt 0, calls with count 0, 1 and 2 show the images and the call
        // with count 3 completes. With stopAt 2, the call with count 2 completes.
        if (count >= objUI.Length || (count >= stopAt && stopAt > 0))
        {
            if (OnComplete != null)
                OnComplete();

            isActive = false;
            count = 0;
            return;
        }

        ObjUI obj = objUI[count];
        obj.imagesUI.gameObject.SetActive(true);


        Vector3 _value;

        // With startScale set, the image grows from `scale` to its authored scale; otherwise it
        // goes from the authored scale to `scale`.
        if (obj.startScale)
        {
            _value = obj.imagesScale;

            obj.imagesUI.localScale = obj.scale;
        }
        else
        {
            _value = obj.scale;
            obj.imagesUI.localScale = obj.imagesScale;
        }


        obj.tweens[0] = obj.imagesUI.DOScale(_value, speed).SetEase(ease).OnComplete(() =>
        {
            // The delay between images always ignores timeScale, while the scale tween follows
            // ignoreTimescale.
            obj.tweens[1] = DOVirtual.DelayedCall(delay, CountDown).SetUpdate(true);
        });
        obj.tweens[0].SetUpdate(ignoreTimescale);

        // count advances now, before the delayed callback runs CountDown for the next image.
        count++;
    }

    public void StopCountDown()
    {
        foreach (ObjUI obj in objUI)
        {
            obj.imagesUI.gameObject.SetActive(false);

            foreach (var i in obj.tweens)
            {
                if (i != null)
                    i.Kill();

            }
        }

        isActive = false;
        count = 0;
    }

    void OnDestroy()
    {
        // Guards against null arrays so destroy never throws while it kills any tweens still
        // running.
        if (objUI == null)
            return;

        foreach (ObjUI obj in objUI)
        {
            if (obj.tweens == null)
                continue;

            foreach (var i in obj.tweens)
            {
                if (i != null)
                    i.Kill();

            }
        }
    }
}
