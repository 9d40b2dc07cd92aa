/*
 * Deactivates its GameObject on iPhone, checking both on start and on every enable.
 */
using UnityEngine;

public class HideOnIOS : MonoBehaviour
{
    private void Start()
    {
        Validate();
    }

    private void OnEnable()
    {
        Validate();
    }

    private void Validate()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            gameObject.SetActive(false);
    }
}
