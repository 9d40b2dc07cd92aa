/*
 * Holds the shop camera and spawn point; shopItem is runtime-only and not serialized.
 */
using UnityEngine;
using WelbeVel;

public class ShopItemSpawn : MonoBehaviour {
	public Camera shopCamera;
	public Transform spawnPoint;

	[System.NonSerialized]
	public ShopItem shopItem;

}
