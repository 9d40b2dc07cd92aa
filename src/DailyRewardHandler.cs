/*
 * Handlers that add money or free coins to GameData and save straight away, so the grant persists
 * even if the game quits afterwards.
 */
using UnityEngine;
using WelbeVel;

public class DailyRewardHandler : MonoBehaviour {
	
	public void AddMoney(int amount)
	{
		Singleton<GameData> .instance.AddMoney(amount);
        Singleton<GameData>.instance.Save();
	}

    public void AddRewind(int amount)
    {
        Singleton<GameData>.instance.AddFreeCoin(amount);
        Singleton<GameData>.instance.Save();
    }
}
