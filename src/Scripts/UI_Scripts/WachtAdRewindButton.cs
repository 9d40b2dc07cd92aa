/*
 * After a watched video ad, closes all menus and 0.2 seconds later switches the game to the rewind
 * state. Clicks do nothing when there is no GameManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel;
using WelbeVel.Menus;

/// <summary>
/// To watch advertisement for rewind at the lose of the game
/// </summary>
public class WachtAdRewindButton : MonoBehaviour, IPointerClickHandler {
    public void OnPointerClick(PointerEventData eventData) {
        if (GameManager.instance != null) {
            WelbeVel.Singleton<VideoAdHandler>.instance.ShowAdvertisement(delegate {
                MenuManager.instance.CloseAllMenus();
                Invoke("StartRewind", 0.2f);

            });
        }
    }

    void StartRewind() {
        // Checked so that a repeated call does not set the rewind state again.
        if (GameManager.instance.state.currentState != GameManager.GameState.GameRewind) {            
            GameManager.instance.state.SetState(GameManager.GameState.GameRewind, false);
        }
    }
}
