/*
 * When a collider tagged "Car" enters, turns on at most one of three MirrorReflectionCustom
 * components, chosen by FloorToActivate, and turns the other two off. A value of 0 turns all three
 * off.
 */
using UnityEngine;

public class FloorActivator : MonoBehaviour
{
    public MirrorReflectionCustom floorOne;
    public MirrorReflectionCustom floorTwo;
    public MirrorReflectionCustom floorThree;

    public int FloorToActivate;
    // Use this for initialization
    void Start()
    {
        // If any floor reference is missing, the error is logged, this component is disabled, and
        // setup stops.
        if(floorOne == null || floorTwo == null || floorThree == null)
        {
            Debug.LogError("Render Target Desactivator not setted up proprely, HUGE performance problem fix FloorActivator.cs on Floor_X_Triger");
            this.enabled = false;
            return;
        }
        // An out-of-range floor number is only logged and the component stays enabled. In the
        // switch, such a value falls to the default branch and turns all three floors off, the
        // same as 0.
        if (FloorToActivate < 0 || FloorToActivate > 3)
        {
            Debug.LogError("invalid floor number on FloorActivator.cs on Floor_X_Triger");
            return;
        }
        
    }

    private void OnTriggerEnter(Collider collision)
    {
        // The tag is compared on the entering collider's own GameObject, so a car whose collider
        // sits on an untagged child does not switch floors.
        if (collision.tag == "Car")
        {
            switch (FloorToActivate)
            {
                case 0:
                    floorOne.enabled = false;
                    floorTwo.enabled = false;
                    floorThree.enabled = false;
                    break;
                case 1:
                    floorTwo.enabled = false;
                    floorThree.enabled = false;
                    floorOne.enabled = true;
                    break;
                case 2:
                    floorOne.enabled = false;
                    floorThree.enabled = false;
                    floorTwo.enabled = true;
                    break;
                case 3:
                    floorOne.enabled = false;
                    floorTwo.enabled = false;
                    floorThree.enabled = true;
                    break;
                default:
                    floorOne.enabled = false;
                    floorTwo.enabled = false;
                    floorThree.enabled = false;
                    break;
            }
        }
    }
}
