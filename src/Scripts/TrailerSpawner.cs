/*
 * In every scene except build index 1, spawns the trailer prefab at spawnPoint and connects it to
 * this object's HingeJoint, with the joint anchored at spawnPoint in the trailer's local space.
 */
using UnityEngine;

public class TrailerSpawner : MonoBehaviour
{
    public Transform spawnPoint;
    public GameObject trailer;

    // Use this for initialization
    void Start()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 1)
        {
            GameObject t = Object.Instantiate(trailer, spawnPoint.position, transform.rotation);
            HingeJoint joint = GetComponent<HingeJoint>();
            joint.connectedBody = t.GetComponent<Rigidbody>();
            joint.connectedAnchor = t.transform.InverseTransformPoint(spawnPoint.position);
        }
    }
}
