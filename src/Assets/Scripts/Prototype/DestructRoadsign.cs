/*
 * Destructible road sign with an optional light whose state comes from the static lightActive flag
 * shared by all signs. If no light is assigned, the first child of the first child is used. Any
 * collision turns the light off, a Car-tagged collision also marks the sign destroyed, and once
 * destroyed the sign deletes itself when no camera renders it.
 */
using UnityEngine;

public class DestructRoadsign : Destructible
{
	/// <summary>
	/// Read only in Start, so changing it affects only signs that start afterwards.
	/// </summary>
	public static bool lightActive = false;
	public GameObject lightObject;
    public override void Start()
    {
        base.Start();
        if (lightObject != null)
        {
            lightObject.SetActive(lightActive);
        }

        if(lightObject == null && transform.childCount > 0 && transform.GetChild(0).childCount > 0)
        {
            lightObject = transform.GetChild(0).GetChild(0).gameObject;
            lightObject.SetActive(lightActive);
        }
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void OnCollisionEnter(Collision coll)
    {
        base.OnCollisionEnter(coll);

        if (coll.gameObject.tag == "Car")
        {
            destroyed = true;
        }

        // The light goes out on any collision, not only collisions with cars.
        if (lightObject != null)
        {
            lightObject.SetActive(false);
        }
    }

    public override void OnTriggerEnter(Collider coll)
    {
        base.OnTriggerEnter(coll);
    }

    public override void OnTriggerStay(Collider coll)
    {
        base.OnTriggerStay(coll);
    }

    public override void OnTriggerExit(Collider coll)
    {
        base.OnTriggerExit(coll);
    }

    /// <summary>
    /// Unity calls this when a Renderer on this object stops being seen by every camera.
    /// </summary>
    private void OnBecameInvisible()
    {
        if (destroyed)
        {
            Destroy(gameObject);
        }
    }
}
