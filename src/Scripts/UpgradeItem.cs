/*
 * One upgrade row in the garage UI. It forwards its button clicks to OnClick while enabled, and
 * exposes the price, colors and level blocks that the upgrade menu draws.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeItem : MonoBehaviour {

	public  Button button;
	public Image[] blocks;

	public Color blockBought;
	public Color blockNotBought;
	public Color blockSelected;
	public Text price;
	public int basePrice;

	public event Action OnClick;

	public void OnEnable(){
		button.onClick.AddListener (Click);
	}
	public void OnDisable(){
		button.onClick.RemoveListener (Click);
	}
	public void Click(){
		if(OnClick != null)
		{
			OnClick();
		}
	}
}
