using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Button script that restores purchases when clicked.
/// </summary>
public class RestorePurchases : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// IPointerClickHandler
    /// </summary>
    /// <param name="eventData">PointerEventData</param>
    public void OnPointerClick(PointerEventData eventData)
    {
        WelbeVel.Singleton<WelbeVel.IAP.vg_IAPManagers>.instance.RestorePurchases();
    }


    void Start()
    {
        // The button hides itself at start and stays hidden until something activates it again.
        gameObject.SetActive(false);
    }
}
