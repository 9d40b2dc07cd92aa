/*
 * Spins the target transform by rotationspeed degrees per second each frame. Collisions with a
 * "Car_Coll" object push the current car while it spins. StartSpeed restores the inspector speed
 * saved in Awake, and SetSpeed replaces only the z component.
 */
using UnityEngine;

namespace WelbeVel.StuntObjects
{
    public class Hammer : MonoBehaviour
    {
        public Transform target;

        [Header("How Fast will the Hammer go:")]
        [SerializeField]
        private Vector3 rotationspeed;
        private Vector3 SpeedStarted;
        private bool rotating = false;
        private Transform myTransform;

        private void Awake()
        {
            myTransform = target;
            SpeedStarted = rotationspeed;
        }

        public void StartSpeed()
        {
            rotationspeed = SpeedStarted;
        }
        
        public void SetSpeed(int speed)
        {
            // With a starting speed of (0,0,90), SetSpeed(0) gives (0,0,0), which makes rotating
            // false and turns off the push in OnCollisionEnter.
            rotationspeed = new Vector3(rotationspeed.x, rotationspeed.y, speed);
        }

        private void Update()
        {
            rotating = target != null && rotationspeed != Vector3.zero;
            if(target != null)
            myTransform.Rotate(rotationspeed * Time.deltaTime);
        }

        private void OnCollisionEnter(Collision coll)
        {
            if (coll.gameObject.tag == "Car_Coll" && rotating == true)
            {
                var carRigidbody = GameManager.instance.currentCar.carRigidbody;

                if (carRigidbody != null)
                {
                    // Force is added once per contact point, so a hit with three contacts applies
                    // 3000 units of acceleration in total.
                    foreach (ContactPoint contact in coll.contacts)
                    {
                        Vector3 p = contact.point;
                        Vector3 dir = coll.gameObject.transform.position - p;

                        Debug.Log(dir);
                        carRigidbody.AddForce(dir.normalized * 1000f, ForceMode.Acceleration);
                    }
                }
            }
        }
    }
}
