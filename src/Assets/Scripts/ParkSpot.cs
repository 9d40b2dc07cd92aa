/*
 * Marks a parking target: it tints its sprites and spins an optional decoration. When a car-tagged
 * collider enters while activeSpot is set, it asks the game manager to advance to the next
 * objective.
 */
using UnityEngine;

public class ParkSpot : MonoBehaviour {
    public Color active;
    public Color inactive;
    public Color finished;
    public SpriteRenderer[] sprites;
    public GameObject rotateObject;
    public float rotateSpeed = 100;
    [HideInInspector]
    public bool activeSpot = false;
    void Awake() {
        foreach (var sprite in sprites) {
            sprite.color = inactive;
        }
    }

    /// <summary>
    /// true paints the active color and false paints the finished color; the inactive color is only
    /// applied in Awake.
    /// </summary>
    public void SetColor(bool active) {
        if (active) {
            foreach (var sprite in sprites) {
                sprite.color = this.active;
            }
        } else {
            foreach (var sprite in sprites) {
                sprite.color = this.finished;
            }
        }
    }

    protected virtual void OnTriggerEnter(Collider other) {
        if (other.tag == "Car" && activeSpot) {
            GameManager.instance.NextObjective();
        }
    }
    protected virtual void OnDrawGizmos() {
        DebugExtension.DrawArrow(transform.position, transform.rotation * Vector3.forward, Color.green);
    }

    public void Update() {
        if(rotateObject != null) {
            // Rotate works in degrees around local z, so the default speed of 100 turns a full
            // circle in 3.6 seconds.
            rotateObject.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
    }
}
