/*
 * Tilts a UI element while it is pressed and tilts it back on release, both as DOTween rotations
 * over duration.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RotateUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Transform target;
    /// <summary>
    /// An absolute Euler target, not an amount added to the starting rotation.
    /// </summary>
    public Vector3 Offset = new Vector3(25,0,0);
    public float duration = 0.3f;
    
    private Vector3 resetRotation;

    void Awake()
    {
        if (target == null)
        {
            target = transform;
        }

        // The rotation captured here, once, is the one returned to on release.
        resetRotation = target.eulerAngles;
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        target.DORotate(Offset, duration);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        target.DORotate(resetRotation, duration);
    }
}
