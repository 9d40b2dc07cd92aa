/*
 * Pushes objects that collide with this one when they carry the configured tag. The setters let
 * other code change the force mode, direction, strength and tag at runtime.
 */
using UnityEngine;

public class AddForce : MonoBehaviour
{
    [SerializeField]
    private ForceMode _forceMode;
    [SerializeField]
    private Vector3 _direction;
    [SerializeField]
    private int _force;
    [SerializeField]
    private string _tag = "Car";

    public void SetForceMode(ForceMode forceMode)
    {
        _forceMode = forceMode;
    }

    public void SetDirection(Vector3 direction)
    {
        _direction = direction;
    }

    public void SetForce(int force)
    {
        _force = force;
    }

    public void SetTag(string tag)
    {
        _tag = tag;
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag.Equals(_tag))
        {
            Rigidbody rb = col.gameObject.GetComponentInParent<Rigidbody>();
            // The direction is not normalized, so its length scales the push: (0,2,0) times 500
            // gives 1000 upward.
            rb.AddForce(_direction * _force, _forceMode);
        }
    }
}
