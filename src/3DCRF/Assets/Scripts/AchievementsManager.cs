/*
 * Tracks local achievement progress, saves it with cumulative distance and play time to
 * PlayerPrefs, and mirrors progress to the platform Social achievement service. Callers pass a
 * type and points to ProgressAchievement. Every matching Achievement is updated, its percentage is
 * reported through SocialManager's ID mapping, and onNotification fires once when it fills.
 * OnAchievements rebuilds SyncedAchievements from the service and counts completed achievements
 * with unclaimed rewards. Scene changes feed distance and whole minutes in as reset-style
 * progress, so those achievements hold totals rather than increments.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel;
using WelbeVel.Menus;
using UnityEngine.SocialPlatforms;
using WelbeVel.Serialize;
using WelbeVel.iCloud;

public class AchievementsManager : Singleton<AchievementsManager>
{
	public enum AchievementState
	{
		HIDDEN,
		REVEALED,
		UNLOCKED
	}
	public enum AchievementsType
	{
		none,
		ParkCar,
		SwitchGear,
		TakeDamage,
		RewindTime,
		CompleteLevel,
		DriveDistance,
		PlayMinutes,
		BuyACar,
		BuyIAP,
		Lose,
		Win,
		ChangeSettings,
		ClaimAchievement,
		FacebookShare

	}

	/// <summary>
	/// Serialized to XML by Save; points counts progress from startPoints, so an achievement is
	/// full when points reaches endPoints minus startPoints.
	/// </summary>
	[Serializable]
	public class Achievement
	{
		public string GlobalID;

		public AchievementsType type;
		public string name;
		public string description;
		public int reward;
		public int startPoints;
		public int endPoints;
		public bool Completed;
		public bool rewardClaimed;
		public int points;
		public bool notificationShown;
	}
	[Serializable]
	public class SocialAchievement
	{
		public string id = string.Empty;
		public AchievementState state;
		public double percentCompleted;
		public DateTime lastReportedDate;
		public Achievement myAchievement;
	}
	public List<Achievement> achievements = new List<Achievement>();
	public List<SocialAchievement> SyncedAchievements;
	public Action<Achievement> onNotification;
	public Action<int> onAchievementsToClaim;
	public Action OnAchievementsLoaded;
	/// <summary>
	/// OnAchievements writes this field directly, so listeners are told the count once at the end
	/// rather than on each increment.
	/// </summary>
	private int _achievementsToClaim;
	private float totalTime;
	private float startTime;
	private float totalDistance;
	public int failToConnectMenu;

	public int achievementsToClaim
	{
		get
		{
			return _achievementsToClaim;
		}
		set
		{
			_achievementsToClaim = value;
			if (onAchievementsToClaim != null)
				onAchievementsToClaim(value);
		}
	}
	public float DrivenDistance
	{
		get
		{
			return totalDistance;
		}
		// Assigning adds to the running total, so setting DrivenDistance to 5 twice gives 10.
		set
		{
			totalDistance += value;
		}
	}

	void ShowMessage(string message)
	{
		MessageMenu messageMenu = (MenuManager.instance.OpenMenu(failToConnectMenu, false, true)).menu.GetComponent<MessageMenu>();
		messageMenu.message = message;
	}
	protected override void Awake()
	{
		base.Awake();
		// Load runs first so scene changes build on persisted totals; startTime anchors play-time
		// accumulation from here.
		Load();
		LoadingScreen.instance.onSceneChanged += OnSceneChanged;
		startTime = Time.time;
	}
	public void AltStart()
	{
		// Progressing type none with zero points touches only entries of that type, then saves.
		ProgressAchievement(AchievementsType.none, 0);
		GetSocialAchievements();
	}
	public void GetSocialAchievements()
	{
		Social.LoadAchievements(OnAchievements);
	}
	void OnAchievements(IAchievement[] Iachievements)
	{
		if (SyncedAchievements == null)
			SyncedAchievements = new List<SocialAchievement>();
		else
			SyncedAchievements.Clear();

		if (Iachievements == null)
			return;
		if (Iachievements.Length == 0)
		{
			if (OnAchievementsLoaded != null)
				OnAchievementsLoaded();
			return;
		}
		_achievementsToClaim = 0;

		Debug.Log("Got " + Iachievements.Length + " achievement instances");
		for (int i = 0; i < Iachievements.Length; i++)
		{
			SocialAchievement sAc = new SocialAchievement();
			sAc.id = Iachievements[i].id;
			sAc.percentCompleted = Iachievements[i].percentCompleted;
			sAc.lastReportedDate = Iachievements[i].lastReportedDate;
			// Service IDs without a GlobalID mapping are skipped; a mapped ID needs a local
			// achievement with that GlobalID, or FindIndex yields -1 and indexing fails.
			string GlobalID = Singleton<SocialManager>.instance.GetAchievementGlobalID(sAc.id);
			if (GlobalID == string.Empty)
				continue;
			sAc.myAchievement = achievements[achievements.FindIndex(item => item.GlobalID == GlobalID)];
			if (Iachievements[i].completed)
			{
				sAc.state = AchievementState.UNLOCKED;
				if (!sAc.myAchievement.rewardClaimed)
					_achievementsToClaim++;
			}
			else if (Iachievements[i].hidden)
			{
				sAc.state = AchievementState.HIDDEN;
			}
			else
			{
				sAc.state = AchievementState.REVEALED;
			}
			SyncedAchievements.Add(sAc);
		}
		if (OnAchievementsLoaded != null)
			OnAchievementsLoaded();
		if (onAchievementsToClaim != null)
			onAchievementsToClaim(_achievementsToClaim);
	}
	public virtual void ProgressAchievement(AchievementsType type, int points, bool reset = false)
	{
		foreach (Achievement a in achievements)
		{
			if (a.type == type)
			{
				// With reset, progress becomes an absolute value: a span of 100 and points 250
				// sets progress to exactly 100.
				if (reset)
					a.points = 0;
				// Each call adds at most the span and never subtracts: with startPoints 10,
				// endPoints 60 and points 30, progress rises by 30.
				a.points += Mathf.Clamp(points, 0, a.endPoints - a.startPoints);
				if (points >= a.startPoints)
					HandleAchievement(a, points - a.startPoints, reset);
				if (a.points >= a.endPoints - a.startPoints && !a.notificationShown)
				{
					a.notificationShown = true;
					if (onNotification != null)
						onNotification(a);
				}
			}
		}
		Save();
	}
	void HandleAchievement(Achievement achievement, int points, bool overwrite = false)
	{
		// Progress over span, with the span floored at 1 to avoid dividing by zero: progress 25 of
		// span 50 reports 50.0.
		double percent = 100.0 * achievement.points / Mathf.Max(achievement.endPoints - achievement.startPoints, 1);
		Social.ReportProgress(Singleton<SocialManager>.instance.GetAchievementID(achievement.GlobalID), percent, null);
	}
	void OnSceneChanged(string sceneName)
	{
		Debug.Log(sceneName + ": is loaded");
		ProgressAchievement(AchievementsType.DriveDistance, (int)totalDistance, true);
		float ctime = Time.time;
		totalTime += ctime - startTime;
		startTime = ctime;
		// The cast applies to totalTime before dividing, so 150.7 seconds becomes 150 and then 2
		// minutes.
		int minutes = (int)totalTime / 60;

		ProgressAchievement(AchievementsType.PlayMinutes, minutes, true);
		Save();
		Debug.LogWarning("Total time : " + totalTime);
	}
	public virtual void Save()
	{
		PlayerPrefs.SetString("Achievements", SerializeToString.XmlSerializeToString(achievements));
		PlayerPrefs.SetFloat("TotalDistanceDriven", totalDistance);
		PlayerPrefs.SetFloat("TotalPlayedTime", totalTime);
	}
	public virtual void Load()
	{
		// If nothing is stored or deserialization yields null, the list set in the inspector is
		// kept.
		achievements = SerializeToString.XmlDeserializeFromString<List<Achievement>>(PlayerPrefs.GetString("Achievements")) ?? achievements ?? new List<Achievement>();
		totalDistance = PlayerPrefs.GetFloat("TotalDistanceDriven", 0);
		totalTime = PlayerPrefs.GetFloat("TotalPlayedTime", 0);
	}
}
