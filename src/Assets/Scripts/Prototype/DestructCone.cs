/*
 * Adds a warning icon to a destructible cone. When a Car-tagged trigger enters, the icon rises
 * from below the cone with a bounce, turns to face the main camera as it rises, and then pulses
 * between two scales. When the car leaves the trigger, the icon drops back and resets. The
 * animations are DOTween tweens chained through OnComplete, and isUp and isBig carry state between
 * the callbacks.
 */
using UnityEngine;
using DG.Tweening;

public class DestructCone : Destructible
{
    const float animMoveTime = 1.0f;
    const float animGrowTime = .35f;

    Tween tween;
    public Transform warningIcon;
    public Transform iconHolder;

    /// <summary>
    /// startScale is zero. The positions are filled in by SetIcon as world positions.
    /// </summary>
    Vector3 startScale = Vector3.zero,
            endScale, startPos,
            endPos;

    [HideInInspector]
    public bool isUp, isBig;

    public override void Awake()
    {
        base.Awake();
        SetIcon();
    }

    public override void OnCollisionEnter(Collision coll)
    {
        base.OnCollisionEnter(coll);
        if (coll.gameObject.tag == "Car_Coll" && !destroyed)
        {
            warningIcon.DOKill(false);
            ResetIcon();
            iconHolder.gameObject.SetActive(false);
            warningIcon.gameObject.SetActive(false);
            warningIcon.DOKill(false);
        }
    }

    public override void OnTriggerEnter(Collider coll)
    {
        base.OnTriggerEnter(coll);
        // A destroyed cone never raises its icon.
        if (coll.tag == "Car" && !destroyed)
        {
            MoveIcon();
        }
    }

    public override void OnTriggerExit(Collider coll)
    {
        base.OnTriggerExit(coll);
        if (coll.tag == "Car" && !destroyed)
        {
            GoDown();
        }
    }


    void ResetIcon()
    {
        if (warningIcon != null)
        {
            warningIcon.position = startPos;
            iconHolder.gameObject.SetActive(false);
            warningIcon.localScale = Vector3.zero;
            warningIcon.DOKill(false);
            isBig = false;
            isUp = false;
        }
    }

    void SetIcon()
    {
        if (warningIcon != null)
        {
            // Converts the two local offsets to world positions by placing the icon at each one
            // and reading it back. DOMove later targets these world positions, so they match only
            // while the cone stays where it was at Awake.
            endPos = new Vector3(0f, 0.495f, 0f);
            warningIcon.transform.localPosition = endPos;
            endPos = warningIcon.transform.position;
            startPos = new Vector3(0f, -0.40499997f, 0f);
            warningIcon.transform.localPosition = startPos;
            startPos = warningIcon.transform.position;
            warningIcon.localScale = startScale;
            endScale = new Vector3(.5f, 0.5f, 0.5f);
            // The icon starts hidden, with zero scale, at the lower position.
            iconHolder.gameObject.SetActive(false);
        }
    }

    void GoDown()
    {
        // Flipping isUp from true to false stops Blink's loop at its next callback. ResetIcon at
        // the end sets isUp false in every case.
        isUp = !isUp;
        tween = warningIcon.transform.DOMove(startPos, animMoveTime).SetEase(Ease.OutBounce).OnComplete(ResetIcon).OnStart(() =>
        {
            warningIcon.DOScale(0, animMoveTime);
        });
    }

    void MoveIcon()
    {
        if (warningIcon != null)
        {
            if (warningIcon != null)
            {
                iconHolder.gameObject.SetActive(true);
                // Ignores a new entry while the icon is already up, so the rise is not restarted.
                if (!isUp)
                {
                    tween = warningIcon.transform.DOMove(endPos, animMoveTime).SetEase(Ease.OutBounce).OnStart(() =>
                    {
                        isUp = true;
                        warningIcon.DOScale(.2f, animMoveTime);
                    }).OnUpdate(() =>
                    {
                        iconHolder.LookAt(new Vector3(Camera.main.transform.position.x, warningIcon.position.y, Camera.main.transform.position.z));
                    }).OnComplete(Blink);
                }
            }
        }
    }

    /// <summary>
    /// Loops through OnComplete for as long as isUp holds. The first call scales to 0.2, which the
    /// rise already reached, and later calls alternate between 0.5 and 0.2 every 0.35 s.
    /// </summary>
    void Blink()
    {
        if (isUp)
        {
            if (!isBig)
            {
                warningIcon.DOScale(0.2f, animGrowTime).OnComplete(Blink);
            }
            else
            {
                warningIcon.DOScale(0.5f, animGrowTime).OnComplete(Blink);
            }
            isBig = !isBig;
        }
    }
}
