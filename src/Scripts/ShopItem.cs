/*
 * Per-vehicle shop data: identity, lock state, price and driving stats.
 */
using UnityEngine;
using WelbeVel;

public class ShopItem : MonoBehaviour {
	public string itemName;
	public int id;
	public bool locked;
	public int softCost;
	public float engine;
	public float brake;
	public float steering;
	public float health = 3f;

}
