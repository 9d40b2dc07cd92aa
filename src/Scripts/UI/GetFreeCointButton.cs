/*
 * Plays a video ad and adds one coin to the total in its completion callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel;

public class GetFreeCointButton : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        WelbeVel.Singleton<VideoAdHandler>.instance.ShowAdvertisement(delegate
        {
            WelbeVel.Singleton<GameData>.instance.totalCoins += 1;
        });
    }
}
