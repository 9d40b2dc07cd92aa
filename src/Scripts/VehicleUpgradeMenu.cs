/*
 * Garage screen for buying engine, brake and turbo upgrade levels for one car. SetVariables loads
 * each level from PlayerPrefs under a prefix plus the car name, then redraws the three rows. A
 * click checks funds and opens the confirm menu. Confirming runs OnBuyX, which charges the player,
 * raises the level and saves; saving reloads and redraws everything. The next level always costs
 * basePrice times the current level.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;

public class VehicleUpgradeMenu : MonoBehaviour {

		
	public UpgradeItem engineBox;
	public UpgradeItem brakeBox;
	public UpgradeItem turboBox;
	public ConfirmUpgradePurchase confirmMenu;
	public NoMoneyPopup NoMoneyPopup;
	public GarageMenu garage;

	int amountEngine;
	int amountBrake;
	int amountTurbo;
	[HideInInspector]
	public string currentCarName;
	/// <summary>
	/// Row clicks reach the Buy methods only while this menu is enabled.
	/// </summary>
	void OnEnable()
	{
		engineBox.OnClick += BuyEngine;
		brakeBox.OnClick += BuyBrake;
		turboBox.OnClick += BuyTurbo;
			
	}
	void OnDisable()
	{
		engineBox.OnClick -= BuyEngine;
		brakeBox.OnClick -= BuyBrake;
		turboBox.OnClick -= BuyTurbo;
	}


	public void SetVariables(string carName)
	{
		currentCarName = carName;
		// Levels start at 1 for a car with no saved data, so the first purchase costs exactly
		// basePrice.
		amountEngine = PlayerPrefs.GetInt("engineUpgrades"+currentCarName,1);
		amountBrake =  PlayerPrefs.GetInt("brakeUpgrades"+currentCarName,1);
		amountTurbo =  PlayerPrefs.GetInt("turboUpgrades"+currentCarName,1);
		Debug.Log(amountEngine);
		SetEngine ();
		SetBrake ();
		SetTurbo ();
	}

	public void BuyEngine()
	{
		bool conformMenuState;
		// Example: basePrice 500 at level 3 costs 1500. This only checks funds; money is taken
		// after confirmation.
		conformMenuState = ChecIfCanBuy(engineBox.basePrice * amountEngine);
		if (conformMenuState == true) {
			confirmMenu.gameObject.SetActive (true);
			confirmMenu.SetText (engineBox.basePrice * amountEngine);

			// The confirm menu raises buyUpgrade when the player accepts; OnBuyEngine then charges
			// the same computed price.
			confirmMenu.buyUpgrade += OnBuyEngine;
		}else{
			ShowNoMoneyPopup ();
		}


	}

	void ShowNoMoneyPopup(){
		NoMoneyPopup.gameObject.SetActive (true);
	}

	void OnBuyEngine()
	{		
		// Funds are checked again here, because the balance may have changed while the confirm
		// menu was open.
		if(BuyUpgrade(engineBox.basePrice * amountEngine))
		{
			amountEngine +=1;
			SaveUpgrade();
			AudioManager.instance.PlayOneShot(garage.buySound, 1f, AudioManager.AudioType.FX);
		}				
	}

	public void BuyBrake()
	{
		bool conformMenuState;
		conformMenuState = ChecIfCanBuy(brakeBox.basePrice * amountBrake);
		if (conformMenuState == true) {
			confirmMenu.gameObject.SetActive (true);
			confirmMenu.SetText (brakeBox.basePrice * amountBrake);
			confirmMenu.buyUpgrade += OnBuyBrake;
		}else{
			ShowNoMoneyPopup ();
		}
	}
	void OnBuyBrake()
	{
		if(BuyUpgrade(brakeBox.basePrice * amountBrake))
		{
			amountBrake +=1;
			SaveUpgrade();
			AudioManager.instance.PlayOneShot(garage.buySound, 1f, AudioManager.AudioType.FX);
		}				
	}

	public void BuyTurbo()
	{
		bool conformMenuState;
		conformMenuState = ChecIfCanBuy(turboBox.basePrice * amountTurbo);
		if (conformMenuState == true) {
			confirmMenu.gameObject.SetActive (true);
			confirmMenu.SetText (turboBox.basePrice * amountTurbo);
			confirmMenu.buyUpgrade += OnBuyTurbo;
		} else {
			ShowNoMoneyPopup ();
		}
	}
	void OnBuyTurbo()
	{
		if(BuyUpgrade(turboBox.basePrice * amountTurbo))
		{
			amountTurbo +=1;
			SaveUpgrade();
			AudioManager.instance.PlayOneShot(garage.buySound, 1f, AudioManager.AudioType.FX);
		}				
	}

	/// <summary>
	/// Read-only check; a price equal to the balance counts as affordable.
	/// </summary>
	public bool ChecIfCanBuy(int moneyNeeded)
	{

		if(moneyNeeded <= GameData.instance.totalmoney)
		{
			return true;
		}
		return false;
	}
	public bool BuyUpgrade(int moneyNeeded)
	{

		if(moneyNeeded <= GameData.instance.totalmoney)
		{
			// Money is deducted by adding a negative amount.
			GameData.instance.AddMoney(-moneyNeeded);
			return true;
		}
		return false;
	}
		
	void SetEngine()
	{

		engineBox.price.text = "$"+(engineBox.basePrice * amountEngine);
		engineBox.button.interactable = true;
		// Once the level reaches the number of blocks, the row cannot be bought any further.
		if(amountEngine >= engineBox.blocks.Length)
		{
			engineBox.button.interactable = false;
		}
		// With 5 blocks at level 2, blocks 0 and 1 show bought, block 2 shows selected as the next
		// purchase, and blocks 3 and 4 show not bought.
		for(int i = 0; i < engineBox.blocks.Length; i++)
		{
			if(i < amountEngine)
			{
				engineBox.blocks[i].color = engineBox.blockBought;
			}else if(i == amountEngine)
			{
				engineBox.blocks[i].color = engineBox.blockSelected;
			}else{
				engineBox.blocks[i].color = engineBox.blockNotBought;
			}
			
		}
	

	}

	void SetBrake()
	{
		brakeBox.button.interactable = true;
		if(amountBrake >= brakeBox.blocks.Length)
		{
			brakeBox.button.interactable = false;
		}
		brakeBox.price.text = "$"+(brakeBox.basePrice * amountBrake);
		for(int i = 0; i < brakeBox.blocks.Length; i++)
		{
			if(i < amountBrake)
			{
				brakeBox.blocks[i].color = brakeBox.blockBought;
			}else if(i == amountBrake)
			{
				brakeBox.blocks[i].color = brakeBox.blockSelected;
			}else{
				brakeBox.blocks[i].color = brakeBox.blockNotBought;
			}

		}

	}

	void SetTurbo()
	{
		turboBox.button.interactable = true;
		if(amountTurbo >= turboBox.blocks.Length)
		{
			turboBox.button.interactable = false;
		}
		turboBox.price.text = "$"+(turboBox.basePrice * amountTurbo);
		for(int i = 0; i < turboBox.blocks.Length; i++)
		{
			if(i < amountTurbo)
			{
				turboBox.blocks[i].color = turboBox.blockBought;
			}else if(i == amountTurbo)
			{
				turboBox.blocks[i].color = turboBox.blockSelected;
			}else{
				turboBox.blocks[i].color = turboBox.blockNotBought;
			}

		}

	}

	/// <summary>
	/// Saves all three levels for the current car, then reloads them through SetVariables so prices
	/// and blocks reflect the new level.
	/// </summary>
	void SaveUpgrade()
	{
		PlayerPrefs.SetInt("engineUpgrades"+currentCarName,amountEngine);
		PlayerPrefs.SetInt("brakeUpgrades"+currentCarName,amountBrake);
		PlayerPrefs.SetInt("turboUpgrades"+currentCarName,amountTurbo);
		SetVariables (currentCarName);
	}

}
