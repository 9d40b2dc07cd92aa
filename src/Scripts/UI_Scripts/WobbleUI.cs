/*
 * Moves the object's local position back and forth around its Awake position, offsetting each axis
 * by cos(Time.time * speed) times that axis of scale, so all axes move in phase.
 */
using UnityEngine;

public class WobbleUI : MonoBehaviour {
    public Vector3 scale;

    public float speed = 1.0f;
    
    
    Transform myTransform;
    Vector3 oldPosition;
    void Awake() {
        myTransform = transform;
        oldPosition = myTransform.localPosition;
    }

    void Update() {
        Vector3 newPos = new Vector3();

        newPos.x = Wobble(oldPosition.x, scale.x);
        newPos.y = Wobble(oldPosition.y, scale.y);
        newPos.z = Wobble(oldPosition.z, scale.z);

        myTransform.localPosition = newPos;
        
    }

    float Wobble(float pos,float size) {
        return pos+Mathf.Cos(Time.time * speed) * size;
    }
}
