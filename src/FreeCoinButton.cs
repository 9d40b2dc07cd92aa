/*
 * Floating free-coin button: clicking opens a yes/no prompt, and "yes" plays a video ad whose
 * callback is AddPoint. After the ad, the coin flies into `target` while shrinking, returns to its
 * old parent and position, hides itself and adds one free coin. While unclicked it bounces between
 * scales 0.6 and 1.1. clicked stops the bounce and blocks a second award until the object is
 * re-enabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel;
using WelbeVel.Menus;

public class FreeCoinButton : MonoBehaviour, IPointerClickHandler {
    public GameObject target;

    Vector3 endPos, startPos;
    public AudioClip clip;

    bool grow = false;
    float animMoveTime = 2;
    float animGrowTime = 1;
    bool clicked = false;
    Transform parent;
    Vector3 size;
    private void Start() {
        startPos = transform.localPosition;
        size = new Vector3(1f, 1f, 1f);
        // The original parent is kept so the coin can be put back after it flies into the target.
        parent = transform.parent.transform;
    }

    void OnEnable() {
        BounceAnim();
        clicked = false;
    }

    void OnDisable() {
        // Killing tweens and restoring scale 1 on disable means the next enable starts bouncing
        // from a clean state.
        transform.DOKill();
        clicked = false;
        transform.localScale = size;
    }

    public void OnPointerClick(PointerEventData eventData) {
        MenuManager.instance.MessageBox("Wacht video ad to earn this rewind ", MessageType.YESNO, () => WelbeVel.Singleton<VideoAdHandler>.instance.ShowAdvertisement(AddPoint), null);
    }

    void AddPoint() {
        if (!clicked) {
            transform.SetParent(target.transform);
            // The world position is saved after reparenting, so it can be restored once the coin
            // returns to its original parent.
            startPos = transform.position; 
            clicked = true;
            MoveToAnimation();

            if (clip != null) {
                Singleton<AudioManager>.instance.PlayOneShot(clip, 1f, AudioManager.AudioType.FX);
            }
        }
    }

    void BounceAnim() {
        // Once clicked, neither branch starts a new tween, so the bounce stops at the end of the
        // current pulse.
        if (grow && clicked == false) {
            transform.DOScale(0.6f, animGrowTime).SetUpdate(true).SetEase(Ease.InFlash).OnComplete(() => {
                BounceAnim();
                grow = false;
            });
        }
        else if (clicked == false) {
            transform.DOScale(1.1f, animGrowTime).SetUpdate(true).SetEase(Ease.OutFlash).OnComplete(() => {
                BounceAnim();
                grow = true;
            });
        }
    }

    public void MoveToAnimation() {
        if (target != null) {
            // Moving to local zero takes the coin to the target's origin, and the shrink to 0.1
            // runs alongside the move.
            transform.DOLocalMove(Vector2.zero, animMoveTime , false).SetUpdate(true).OnStart(()=> {
                transform.DOScale(0.1f, animMoveTime ).SetUpdate(true);
            }).OnComplete(() => {
                transform.SetParent(parent);
                transform.position = startPos;
                gameObject.SetActive(false);
                // The coin is granted only after the animation, once the button has been reset and
                // hidden.
                Singleton<GameData>.instance.AddFreeCoin(1);
            });
        }
        else {
            gameObject.SetActive(false);
            Singleton<GameData>.instance.AddFreeCoin(1);
        }
    }
}
