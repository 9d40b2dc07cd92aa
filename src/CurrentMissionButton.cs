/*
 * Pulses the mission button between scales 1.1 and 0.9 every 0.8 seconds, independent of
 * timeScale, starting with a shrink.
 */
using UnityEngine;
using DG.Tweening;

public class CurrentMissionButton : MonoBehaviour {

    bool grow = false;
    float startSize = 1.1f;
    float endSize = 0.9f;
    float animGrowTime = 0.8f;

    void Start () {
        SizeAnim();
    }

    void SizeAnim()
    {
        if (grow)
        {
            // The next SizeAnim runs before grow changes, so its direction follows the earlier
            // value of grow.
            transform.DOScale(startSize, animGrowTime).SetUpdate(true).OnComplete(() =>
            {
                SizeAnim();
                grow = false;
            });
        }
        else
        {
            transform.DOScale(endSize, animGrowTime).SetUpdate(true).OnComplete(() =>
            {
                SizeAnim();
                grow = true;
            });
        }
    }
}
