/*
 * Rewind button that costs one coin and is hidden in free play. A click with at least one coin
 * closes all menus, spends the coin and switches the game to its rewind state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel;
using WelbeVel.Menus;

public class RewindButton : MonoBehaviour, IPointerClickHandler
{
    void Awake()
    {
        if (GameData.instance.freePlay)
        {
            transform.parent.gameObject.SetActive(false);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // With no coins the click does nothing.
        if (GameData.instance.totalCoins - 1 >= 0)
        {
            MenuManager.instance.CloseAllMenus();
            GameData.instance.totalCoins--;
            GameManager.instance.state.SetState(GameManager.GameState.GameRewind, false);
        }
    }
}
