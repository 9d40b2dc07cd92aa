using System.Globalization;

public static class UtilityFunctions
{
    /// <summary>
    /// The amount with its thousands grouped: 1000 is "1,000".
    /// </summary>
    public static string ConvertToMoney(int value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A leaderboard value as the timer shows a time.
    /// </summary>
    public static string FormatedToTime(long value)
    {
        return TimerUI.FormatedTimeString(value);
    }
}
