/*
 * A collectible that pulses its star and turns to face the camera. On its first contact with a
 * car-tagged collider, it pays out money and counts a coin when a bonus level is running. It then
 * swaps the star for a money sprite that rises, fades and deactivates the pickup.
 */
using WelbeVel;
using UnityEngine;
using DG.Tweening;

public class StarPickup : MonoBehaviour {
    public int moneyToGet;

    bool hitted;
	public GameObject money;
	public GameObject star;
	Vector3 startpos;
	public int moveUp;
	public float animMoveTime;
	public AudioClip clip;
	bool isBig;

	void Start()
	{
		startpos = transform.position;
		money.SetActive(false);
		star.SetActive (true);
		GrowShrink ();
	}
	void Update()
	{
		transform.LookAt (new Vector3(Camera.main.transform.position.x,transform.position.y,Camera.main.transform.position.z));
	}
	/// <summary>
	/// Each call tweens toward the other size and calls itself again on completion. Because isBig
	/// starts false, the star goes to 1.2 first, then 1, then 1.2, and so on.
	/// </summary>
	void GrowShrink()
	{
		float scale = 0;

		if (isBig) {
			scale = 1f;
			isBig = !isBig;
		} else {
			isBig = !isBig;
			scale = 1.2f;
		}

	Tween scaleStar = star.transform.DOScale (scale, animMoveTime).OnComplete (() => {
				GrowShrink ();
		});
	}
     void OnTriggerEnter(Collider coll) {
        // hitted limits the payout to one, even if the car enters again before the object
        // disappears.
        if (coll.gameObject.tag == "Car" && !hitted) {
            hitted = true;
            AudioManager.instance.PlayOneShot(clip, 1, AudioManager.AudioType.FX);
            GameData.instance.AddMoney(moneyToGet);
			if (BonusLevelManager.instance != null) {
				BonusLevelManager.instance.collectedCoins += 1; 
			}
            // pick el star animar-se um pouco e desaparecer
            AnimationCoin();
			money.gameObject.SetActive (true);
			star.gameObject.SetActive (false);

        }
    }
	void AnimationCoin()
	{
		// The money sprite rises moveUp units above the start position over animMoveTime, with a
		// bounce. The fade starts after 0.5 s and lasts 1 s, and finishing the move deactivates
		// the pickup.
		Vector3 desPos = new Vector3 (startpos.x, startpos.y + moveUp, startpos.z);
		Tween fadeAnimation = money.GetComponent<SpriteRenderer> ().DOFade (0, 1f).SetDelay (0.5f);
		Tween transformPosition = money.transform.DOMove (desPos, animMoveTime).SetEase (Ease.OutBounce).OnComplete(()=>{ gameObject.SetActive(false);});
	}
}
