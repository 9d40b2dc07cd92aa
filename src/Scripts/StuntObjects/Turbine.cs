/*
 * Applies a growing push along world axes to any rigidbody staying in the trigger. The push resets
 * when something leaves.
 */
using UnityEngine;
namespace WelbeVel.StuntObjects{
	public class Turbine : MonoBehaviour {


	[SerializeField] [Header ("The Force Up:")]
	private bool up = true;

	[SerializeField] [Header ("The Force Down:")]
	private bool down;

	[Header ("The Force Left:")]
	[SerializeField] private bool left;

	[Header ("The Force Right:")]
	[SerializeField] private bool right;

	float multiplier;
	private GameObject player;

	[Header ("Turn the turbine on or off:")]
	[SerializeField] private bool isEnabled=true;

	[Header ("The Force of how you will go up:")]
	[SerializeField] int force = 10;

	[Header ("The Factor of how fast you will go up:")]
	[SerializeField] private float factor=0.05f;

	public void Init(bool enabled, float setfactor, int setforce)
	{
		isEnabled=enabled;
		factor=setfactor;
		force=setforce;
	}

	public void SetEnabled(bool enabled){
		isEnabled = enabled;
	}

	void OnTriggerStay(Collider other)
	{
		if(!isEnabled)
			return;

		// Grows by factor on every stay callback. With factor 0.05 and force 10, the push reaches
		// 10 after 20 physics steps. One value is shared by every collider inside.
		multiplier =multiplier + factor;
		player = other.GetComponentInParent<Rigidbody>().gameObject;
		// Each enabled direction adds its own force, so up and down together cancel.
		if(right == true){
			player.GetComponent<Rigidbody> ().AddForce (new Vector3(force*multiplier,0,0), ForceMode.Acceleration);
		}
		if(left == true){
			player.GetComponent<Rigidbody> ().AddForce (new Vector3(-1*force*multiplier,0,0), ForceMode.Acceleration);
		}
		if(up == true){
			player.GetComponent<Rigidbody> ().AddForce (new Vector3(0,force*multiplier,0), ForceMode.Acceleration);
		}
		if(down == true){
			player.GetComponent<Rigidbody> ().AddForce (new Vector3(0,-1*force*multiplier,0), ForceMode.Acceleration);
		}

	
	}
	/// <summary>
	/// Any collider leaving resets the ramp to zero for everything still inside.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		multiplier=0;
	}
	}
}
