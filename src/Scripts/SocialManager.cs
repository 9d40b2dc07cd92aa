/*
 * Maps game-wide IDs to platform IDs for leaderboards and achievements. Each lookup returns an
 * empty string when nothing matches.
 */
using WelbeVel;
using System.Collections.Generic;
using UnityEngine;

public class SocialManager : Singleton<SocialManager> {


	public List<LeaderBoard> LeaderBoards;
	public List<LeaderBoard> achievementBoard;

	public string GetLeaderBoardID(string id){
		// GetID returns the Android ID, so both forward lookups yield the Android value for the
		// matching Global_ID.
		LeaderBoard leaderboard = LeaderBoards.Find(item => item.Global_ID == id);
		if(leaderboard != null)
			return leaderboard.GetID();

		return string.Empty;
	}

	public string GetAchievementID(string id){
		LeaderBoard leaderboard = achievementBoard.Find(item => item.Global_ID == id);
		if(leaderboard != null)
			return leaderboard.GetID();

		return string.Empty;

	}
	public string GetAchievementGlobalID(string id){
		// Reverse lookup: finds an achievement by its Android ID and returns its Global_ID.
		LeaderBoard leaderboard = achievementBoard.Find(item => item.Android_ID == id);
		if(leaderboard != null)
			return leaderboard.GetGlobalID();
		
		return string.Empty;
	}
}
[System.Serializable]
public class LeaderBoard
{
	//This is the global ld we will use to call the boad the updated nget requent
	public string Global_ID;
	public string Android_ID;
	public string iOS_ID;		

	public string GetID(){return Android_ID;}
	public string GetGlobalID(){return Global_ID;}

}
