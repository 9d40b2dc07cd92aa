/*
 * Hides this object's Image in free play; this is checked only once, in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveArrow : MonoBehaviour
{
    private Image _image;

    void Awake()
    {
        _image = GetComponent<Image>();

        if (GameData.instance.freePlay)
        {
            _image.enabled = false;
        }
    }
}
