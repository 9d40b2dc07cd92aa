/*
 * Forwards analytics calls to Unity Analytics and, when its instance exists, to GoogleAnalyticsV4.
 * CreateEvent reaches both, while transactions, gender and birth year go only to Unity Analytics
 * and screens only to GoogleAnalyticsV4.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsManager : WelbeVel.Singleton<AnalyticsManager>
{
	public void CreateEvent(string Category, string Name)
	{
		if (GoogleAnalyticsV4.instance != null)
			GoogleAnalyticsV4.instance.LogEvent(Category, Name, string.Empty, 0);
		Analytics.CustomEvent(Category, new Dictionary<string, object> { { Category, Name } });
	}
	public void Transaction(string productID, decimal amount, string currency)
	{
		Analytics.Transaction(productID, amount, currency);
	}
	public void Transaction(Gender gender)
	{
		Analytics.SetUserGender(gender);
	}
	public void SetUserBirthYear(int birthYear)
	{
		Analytics.SetUserBirthYear(birthYear);
	}
	public void CreateScreen(string Name)
	{
		if (GoogleAnalyticsV4.instance != null)
			GoogleAnalyticsV4.instance.LogScreen(Name);
	}
}
