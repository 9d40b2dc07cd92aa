/*
 * Flags whether a Car-tagged collider is inside this trigger: set on enter, cleared on exit, and
 * cleared on disable so a turned-off box never reports a car inside.
 */
using UnityEngine;

public class ParkHitBox : MonoBehaviour {

    public bool isTriggerd { get; set; }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Car")
        {
            isTriggerd = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Car")
        {
            isTriggerd = false;
        }
    }

    void OnDisable()
    {
        isTriggerd = false;
    }
}
