/*
 * Loops the object's scale between 1.1 and 0.9 with DOTween, starting in Start, and keeps
 * animating while time is paused.
 */
using UnityEngine;
using DG.Tweening;

public class BouncyButtons : MonoBehaviour 
{
    public enum ButtonType {
        money = 1,
        rewindCoins = 2,
    } 

    public ButtonType buttontype;

    float startSize = 1.1f;
    float endSize = 0.9f;
    bool grow = true;
    float animGrowTime = 1.2f;
	

	void Start () 
	{
		SizeAnim ();
	}

	void SizeAnim()
	{

        if (buttontype == ButtonType.money) {
            // For the money type, grow is flipped at the start of every call, so that type
            // alternates its target scale on each pass.
            grow = !grow;
        }

		if (grow) 
		{
			// The completion callback calls SizeAnim before it sets grow, so the next target is
			// chosen from the flag as it was before this assignment.
			transform.DOScale (startSize, animGrowTime).SetUpdate(true).OnComplete (() => 
			{
                SizeAnim();
                grow = false;
			});
		} 
		else            
		{
			transform.DOScale (endSize, animGrowTime).SetUpdate(true).OnComplete (() => 
			{
                SizeAnim();
                grow = true;
			});
		}
	}
}
