/*
 * Button that cycles through a set of objects and keeps only the one at the current index active.
 * Each click advances the index, wrapping to zero after the last object, and every assignment to
 * value raises onValueChanged with the new index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class SwichButton : Button {
    public GameObject[] objects;


    [Serializable]
    public class OnValueChangedEvent : UnityEngine.Events.UnityEvent<float>
    { }

    [SerializeField]
    public OnValueChangedEvent onValueChanged = new OnValueChangedEvent();

    protected int _value;

    public int value {
        get {
            return _value;
        }
        set {
            _value = value;

            SwichImages();

            if (onValueChanged != null)
                onValueChanged.Invoke(value);
        }
    }


    protected override void Awake() {
        SwichImages();

        base.Awake();
    }

    protected void SwichImages() {
        if (objects == null) return;

        for (int i = 0; i < objects.Length; i++) {
            GameObject obj = objects[i];

            if (obj != null) {
                if (i == value)
                    obj.SetActive(true);
                else
                    obj.SetActive(false);
            }
        }
    }


    public override void OnPointerClick(PointerEventData eventData) {
        base.OnPointerClick(eventData);

        // value + 2 > Length holds only when value is already the last index: with 3 objects, 2
        // wraps to 0 and 1 moves to 2.
        if (value + 2 > objects.Length)
            value = 0;
        else
            value = value + 1;
    }
}
