/*
 * Shows a message box each time the IAP manager raises onRestorePurchases, listening from Start
 * until this object is destroyed.
 */
using UnityEngine;

public class RestoreDataMessage : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        WelbeVel.Singleton<WelbeVel.IAP.vg_IAPManagers>.instance.onRestorePurchases.AddListener(OnRestorePurchases);
    }
	
    void OnRestorePurchases()
    {
        WelbeVel.Menus.MenuManager.instance.MessageBox("Data has been restored from the cloud", WelbeVel.Menus.MessageType.Default, null, null);
    }

    void OnDestroy()
    {
        // Removing the listener stops the manager from calling into a destroyed object.
        WelbeVel.Singleton<WelbeVel.IAP.vg_IAPManagers>.instance.onRestorePurchases.RemoveListener(OnRestorePurchases);
    }
}
