/*
 * At start, sets the playback speed of every clip on this object's Animation component to the
 * inspector speed.
 */
using UnityEngine;

public class Stamper : MonoBehaviour
{
    public Animation Anim;
    [Header("Speed Stamper:")]
    [SerializeField]
    private float speed;

    void Start()
    {
        Anim = GetComponent<Animation>();
        foreach (AnimationState state in Anim)
        {
            state.speed = speed;
        }
    }
}
