/*
 * Turns the listed wall pieces into falling physics bodies the first time any collider enters this
 * trigger.
 */
using UnityEngine;

public class ExplodeWall : MonoBehaviour
{
    [SerializeField]
    [Header("Putt all the wall debris here!")]
    private GameObject[] _wallPieces;
    /// <summary>
    /// This flag is set once the wall has exploded, so later entries return early and no second
    /// Rigidbody is added to a piece.
    /// </summary>
    private bool _isEnabled;

    private void OnTriggerEnter(Collider other)
    {
        if(_isEnabled)
        {
            return;
        }

        Trigger();
    }

    private void Trigger()
    {
        foreach(GameObject piece in _wallPieces)
        {
            Rigidbody body = piece.AddComponent<Rigidbody>();
            body.isKinematic = false;
            body.useGravity = true;
        }
        _isEnabled = true;
    }
}
