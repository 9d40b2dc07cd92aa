/*
 * When a GameManager exists, shows a video ad and, in its callback, hides this button and grants
 * GameManager's video reward.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel;
using WelbeVel.Menus;

public class VideoRewardButton : MonoBehaviour, IPointerClickHandler {    

    public void OnPointerClick(PointerEventData eventData) {
        if (GameManager.instance == null) return;

        WelbeVel.Singleton<VideoAdHandler>.instance.ShowAdvertisement(delegate {
            gameObject.SetActive(false);            
            GameManager.instance.RewardVideo();
        });
    }
}
