using UnityEngine;

public class Rotator : MonoBehaviour {

	//The pivot
	public GameObject pivot;
	public float rotateSpeed = 10.0f;

	
	void Start () {
	}
	
	
	void Update()
	{
		pivot.transform.Rotate(Vector3.up*rotateSpeed*Time.deltaTime);
		
	}
}
