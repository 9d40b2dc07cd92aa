/*
 * Turns pointer drags into a decaying yaw rotation. OnDrag adds to force, and each GetRotation
 * call damps force and adds -force.x degrees to the current Y angle.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraTouchPanel : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler {
    private Vector2 origin;
    private bool isDragging;
    private Quaternion rotation;
    public float drag = 50.0f;
    public float multiplier = 10f;
    private Vector2 force = new Vector2();

    private void Awake() {
        rotation = Quaternion.identity;
    }

    public void OnDrag(PointerEventData eventData) {
        // Drag delta is scaled by frame time and multiplier. For example, a 20-pixel delta at dt
        // 0.02 with multiplier 10 adds 4.
        force += eventData.delta * Time.deltaTime * multiplier;

   }
    public void OnPointerDown(PointerEventData eventData) {
    }

    public void OnPointerUp(PointerEventData eventData) {
    }

    public Quaternion GetRotation() {
        // Each call scales force by (1 - drag * dt). With drag 50 and dt 0.01, force halves on
        // every call.
        force -= force * drag * Time.deltaTime; // slow it down 
        // Only yaw changes: the X drag component rotates around Y, and Y drag has no effect.
        rotation = Quaternion.Euler(0, -force.x + rotation.eulerAngles.y, 0);

        return rotation;
    }
}
