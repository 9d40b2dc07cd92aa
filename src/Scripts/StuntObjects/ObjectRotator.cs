/*
 * Spins the pivot about the vertical axis at rotateSpeed degrees per second, independent of frame
 * rate.
 */
using UnityEngine;

public class ObjectRotator : MonoBehaviour {

	//The pivot
	public GameObject pivot;
	public float rotateSpeed = 10.0f;

	
	void Start () {
	}

	public void SetSpeed(float speed)
	{
		rotateSpeed = speed;
	}
	
	
	void Update()
	{
		pivot.transform.Rotate(Vector3.up*rotateSpeed*Time.deltaTime);
		
	}
}
