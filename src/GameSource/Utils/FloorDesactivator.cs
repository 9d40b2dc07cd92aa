/*
 * Hides the listed renderers while a collider tagged "Car" is inside this trigger and shows them
 * again when it leaves.
 */
using UnityEngine;

public class FloorDesactivator : MonoBehaviour {

    public MeshRenderer[] objectsToDisable;

    // Use this for initialization
    void Start()
    {
        // With an empty list there is nothing to toggle, so the component disables itself after
        // logging.
        if(objectsToDisable.Length < 1)
        {
            Debug.Log("Floor desactivator optimisation is not setted up proprely");
            this.enabled = false;
        }
    }

    private void OnTriggerEnter(Collider collision)
    {
        if(collision.tag == "Car")  
        {
            for (int i = 0; i < objectsToDisable.Length; i++)
            {
                objectsToDisable[i].enabled = false;
            }
        }
    }

    private void OnTriggerExit(Collider collision)
    {
        if (collision.tag == "Car")
        {
            // On exit, every listed renderer is turned on again, whatever state it was in before
            // the car entered.
            for (int i = 0; i < objectsToDisable.Length; i++)
            {
                objectsToDisable[i].enabled = true;
            }
        }
    }
}
