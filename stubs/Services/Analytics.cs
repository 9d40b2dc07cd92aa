// Stand-in for Unity Analytics and Google Analytics v4: each event or screen prints a line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum Gender { }
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        /// <summary>
        /// Every call returns Ok here; Unity Analytics can also return failure results, such as
        /// NotInitialized.
        /// </summary>
        static AnalyticsResult Print(string line) { Console.WriteLine("analytics: " + line); return AnalyticsResult.Ok; }
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            return Print(customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
        public static AnalyticsResult Transaction(string productId, decimal amount, string currency) { return Print("transaction " + productId + " " + amount + " " + currency); }
        public static AnalyticsResult SetUserGender(Gender gender) { return Print("gender " + gender); }
        public static AnalyticsResult SetUserBirthYear(int birthYear) { return Print("birth year " + birthYear); }
    }
}

public class GoogleAnalyticsV4
{
    public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Console.WriteLine("google analytics: event " + eventCategory + " " + eventAction);
    }
    public void LogScreen(string title) { Console.WriteLine("google analytics: screen " + title); }
}
