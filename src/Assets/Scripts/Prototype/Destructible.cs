/*
 * Base class for props that can be knocked over. Awake caches the rigidbody, turns gravity on and
 * puts the body to sleep so it stays still until struck. A collision with an object tagged
 * Car_Coll plays the attached AudioSource clip and marks the prop destroyed. Start and the trigger
 * handlers are empty virtual hooks, and DestructCone and DestructRoadsign call the base versions
 * first.
 */
using UnityEngine;

public class Destructible : MonoBehaviour
{
    [HideInInspector]
    public bool inRange;
    [HideInInspector]
    public Rigidbody myRigidbody;

    AudioSource audio;
    [HideInInspector]
    public bool destroyed;

    public virtual void Start()
    {

    }

    public virtual void Awake()
    {
        if (GetComponent<Rigidbody>())
        {
            myRigidbody = GetComponent<Rigidbody>();
        }

        // Needs a Rigidbody on the object, or myRigidbody is null here.
        myRigidbody.useGravity = true;
        myRigidbody.Sleep();

        audio = GetComponent<AudioSource>();
    }

    public virtual void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "Car_Coll")
        {
            // Plays on every Car_Coll hit, even after the prop is destroyed, and needs an
            // AudioSource.
            audio.PlayOneShot(audio.clip);
        }

        if (coll.gameObject.tag == "Car_Coll" && !destroyed)
        {
            destroyed = true;
        }
    }

    public virtual void OnTriggerEnter(Collider coll)
    {

    }

    public virtual void OnTriggerStay(Collider coll)
    {

    }

    public virtual void OnTriggerExit(Collider coll)
    {

    }
}
