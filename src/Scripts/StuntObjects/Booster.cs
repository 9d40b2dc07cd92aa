/*
 * Pushes a rigidbody forward when it enters the trigger. It can be limited to bodies facing
 * roughly the same yaw as the booster.
 */
using System;
using UnityEngine;
namespace WelbeVel.StuntObjects{
	public class Booster : MonoBehaviour {

	//The Booster main Object
	[Header ("Booster Main Object")]
	public GameObject Object;

	private GameObject player;
	private float rotation;

	[Header ("Turn the booster on or off:")]
	[SerializeField] private bool isEnabled=true;

	[SerializeField] [Header ("Turn the direction Check on or off:")]
	private bool direction=true;

	[Header ("Direction Angle")]
	[SerializeField] private float directionAngle=15;

	[Header ("Set force for the Booster:")]
	[Tooltip("1000 is a decent force for a booster")]
	[SerializeField] public int force=1000;

	/// <summary>
	/// Replaces all settings at once, for boosters configured from code.
	/// </summary>
	public void Init(bool enabled, bool setdirection, float directionangle, int setforce)
	{
		isEnabled=enabled;
		direction=setdirection;
		directionAngle=directionangle;
		force=setforce;
	}

	public void SetEnabled(bool enabled)
	{
		isEnabled = enabled;
	}

	/// <summary>
	/// Multiplies the existing force instead of replacing it: 1000 with setforce 2 gives 2000, and
	/// a second call with 2 gives 4000.
	/// </summary>
	public void SetForce(int setforce)
	{
		force = force * setforce;
	}

	void OnTriggerEnter(Collider other)
	{
		if(!isEnabled)
			return;
		
		//Gets the rotation of the booster
		rotation = Object.transform.eulerAngles.y;

		// Searches upward from the hit collider, so a car built from several colliders resolves to
		// its body.
		Rigidbody body = other.GetComponentInParent<Rigidbody>();
		player = body != null ? body.gameObject : null;

		if(player == null)
			return;

		//Checks if direction check is on
		if ((Mathf.Abs(Mathf.DeltaAngle(rotation, player.transform.eulerAngles.y)) < directionAngle && direction==true) || direction==false)
		{
			// Acceleration mode ignores mass, so every car gets the same speed change.
			player.GetComponent<Rigidbody>().AddForce(player.transform.forward*force,ForceMode.Acceleration);
		}
	}


	void OnDrawGizmos()
	{
	}
	}
}
