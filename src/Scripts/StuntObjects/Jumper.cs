/*
 * Moves a platform in an endless cycle: up 2 units, a quick dip and return, then down 2 units and
 * a pause of waitTime. A car on it when the rise ends gets an upward impulse.
 */
using UnityEngine;
using DG.Tweening;

public class Jumper : MonoBehaviour {
	float yPos;
	Rigidbody rigid;
	FixedJoint joint;
	public float DurationUp = 0.5f, DurationDown = 2f;
	public float waitTime = 2.0f;
	bool isEnabled = true;
	/// <summary>
	/// True while an object tagged Car is inside the trigger; read when the rise finishes.
	/// </summary>
	bool carPos = false;

	void Awake(){
		yPos = transform.position.y;
		rigid = GetComponent<Rigidbody>();
	}

	void Start(){

		MoveUp ();

	}
		

		
	public void SetEnabled(bool enabled){
		
		isEnabled = enabled;
		
	}
	
	void MoveUp(){
		// While disabled, the cycle only polls again after waitTime, so re-enabling takes effect
		// at the next poll.
		if(!isEnabled)
		{ Invoke("MoveUp", waitTime); return; }
		
			transform.DOMoveY(transform.position.y + 2, DurationUp).OnComplete( ()=> {
				if(carPos)
				{
					CarPlayer car = GameManager.instance.currentCar;
					if(car != null)
					car.carRigidbody.AddForce(Vector3.up * 40000, ForceMode.Impulse);
				}
				transform.DOMoveY(transform.position.y - 0.5f, DurationUp/4).OnComplete(()=>{
					transform.DOMoveY(transform.position.y + 0.5f, DurationUp/4).OnComplete(MoveDown);

				});
			} );
	}
	void LockCar()
	{

	}
	
	void MoveDown(){
		transform.DOMoveY(transform.position.y - 2, DurationDown).OnComplete( ()=>{
			Invoke("MoveUp", waitTime);
		} );
	}

	void OnTriggerEnter(Collider coll){
		if(coll.gameObject.tag == "Car"){
			carPos = true;
		}
	}

	void OnTriggerExit(Collider coll){
		if(coll.gameObject.tag == "Car"){
			carPos = false;
		}
	}
}
