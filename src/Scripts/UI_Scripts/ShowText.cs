/*
 * Fades the Message text to transparent over half a second after a 1.5-second delay, then
 * deactivates this object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShowText : MonoBehaviour {
    public Text Message;

    void Start() {
        Message.DOFade(0, .5f).SetDelay(1.5f).OnComplete(Completed);
    }

    private void Completed() {
        Hide();
    }

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
}
