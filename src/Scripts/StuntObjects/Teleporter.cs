/*
 * Moves the current car to an exit once it has stayed in the trigger for interval seconds.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour {
	//The teleport exit
	[Header ("Target teleporter('s)")]
	public Transform[] teleportExit;

	[Header ("Only used as exit")]
	private bool isExit;

	//Makes sure you cant use the exit teleport
	float countdown;
	public float interval = 0.4f;

	void Start(){
		countdown = interval;
	}



	/// <summary>
	/// The countdown runs only while a Car-tagged collider stays inside. With interval 0.4 the car
	/// leaves about 0.4 seconds after entering, and the timer restarts.
	/// </summary>
	void OnTriggerStay(Collider coll){
		Debug.Log(coll.gameObject.tag);

		if(coll.tag == "Car"){ 
			countdown -= Time.deltaTime;
			if(countdown <= 0){
				countdown = interval;
				//Teleport to set position
				if(teleportExit.Length == 1)
				{
					// With a single exit the car keeps its velocity; with several exits one is
					// picked at random and velocity is left untouched.
					GameObject car = GameManager.instance.currentCar.gameObject;
					Vector3 carVelocity = car.GetComponent<Rigidbody>().velocity;
					car.transform.position = teleportExit[0].transform.position;
					car.transform.rotation = teleportExit[0].transform.rotation;
					car.GetComponent<Rigidbody>().velocity = carVelocity;
				}
				else if(teleportExit.Length > 1)
				{
					TeleportToRandom();
				}
			}		
		}
	}

	/// <summary>
	/// Leaving resets the timer, so a car arriving on an exit teleporter must wait a full interval
	/// before it is sent on.
	/// </summary>
	void OnTriggerExit(){
		//make sure you dont use the exit teleport
		countdown = interval;
	}
	void TeleportToRandom()
	{
		// The integer Random.Range excludes the upper bound, so any index from 0 to Length-1 can
		// be picked.
		int index = Random.Range(0,teleportExit.Length);
		GameObject car = GameManager.instance.currentCar.gameObject;
		car.transform.position = teleportExit[index].transform.position;
		car.transform.rotation = teleportExit[index].transform.rotation;
	}
}
