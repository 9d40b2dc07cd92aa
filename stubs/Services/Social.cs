// Stand-in for Unity's Social API and Google Play Games: one local player who signs in and out,
// leaderboards that keep each player's best score, and achievements that keep their progress.
// The platform's state is kept in social.json in the data folder; answers come on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }
    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        bool completed { get; }
        bool hidden { get; }
        DateTime lastReportedDate { get; }
    }
    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
    }
    public interface ILeaderboard
    {
        string id { get; set; }
        void LoadScores(Action<bool> callback);
        IScore localUserScore { get; }
        IScore[] scores { get; }
    }

    namespace GameCenter
    {
        public static class GameCenterPlatform
        {
            /// <summary>
            /// Empty here; on Game Center this turns the system banner shown on completing an
            /// achievement on or off.
            /// </summary>
            public static void ShowDefaultAchievementCompletionBanner(bool value) { }
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        internal class State
        {
            public Dictionary<string, Dictionary<string, long>> boards { get; set; } = new Dictionary<string, Dictionary<string, long>>();
            public Dictionary<string, double> achievements { get; set; } = new Dictionary<string, double>();
        }
        class LocalUser : ILocalUser
        {
            public string userName { get { return "Player"; } }
            public string id { get { return "local-player"; } }
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback)
            {
                // Sign-in always succeeds here; the real platforms can report false, for example
                // when the player cancels.
                Engine.Later(() => { authenticated = true; callback?.Invoke(true); });
            }
        }
        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public int rank { get; set; }
        }
        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100; } }
            public bool hidden { get { return false; } }
            /// <summary>
            /// This is never set here, so it stays DateTime.MinValue; the real platforms give the
            /// time of the last report.
            /// </summary>
            public DateTime lastReportedDate { get; set; }
        }
        class Leaderboard : ILeaderboard
        {
            public string id { get; set; }
            public IScore localUserScore { get; private set; }
            public IScore[] scores { get; private set; } = new IScore[0];
            public void LoadScores(Action<bool> callback)
            {
                Engine.Later(() =>
                {
                    data.boards.TryGetValue(id ?? string.Empty, out Dictionary<string, long> board);
                    scores = (board ?? new Dictionary<string, long>()).OrderByDescending(p => p.Value)
                        .Select((p, i) => (IScore)new Score { userID = p.Key, value = p.Value, rank = i + 1 }).ToArray();
                    localUserScore = scores.FirstOrDefault(s => s.userID == user.id) ?? new Score { userID = user.id };
                    callback?.Invoke(true);
                });
            }
        }

        static readonly LocalUser user = new LocalUser();
        static State state;
        static State data { get { return state ?? (state = JsonFile.Load<State>("social.json")); } }
        static void Save() { JsonFile.Save("social.json", data); }
        internal static void Reset() { state = null; user.authenticated = false; }
        internal static void SignOut() { user.authenticated = false; }

        public static ILocalUser localUser { get { return user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!data.boards.TryGetValue(board, out Dictionary<string, long> scores)) data.boards[board] = scores = new Dictionary<string, long>();
            // Only a higher score replaces the stored one here, while real leaderboards can be set
            // up so that lower scores rank better.
            if (!scores.TryGetValue(user.id, out long best) || score > best) scores[user.id] = score;
            Save();
            Engine.Later(() => callback?.Invoke(true));
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            data.achievements.TryGetValue(achievementID, out double old);
            data.achievements[achievementID] = Math.Max(old, Math.Min(progress, 100));
            Save();
            Engine.Later(() => callback?.Invoke(true));
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            IAchievement[] list = data.achievements.Select(p => (IAchievement)new Achievement { id = p.Key, percentCompleted = p.Value }).ToArray();
            Engine.Later(() => callback?.Invoke(list));
        }

        public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            // Only the local player's ID gives a profile here; the real API also returns profiles
            // for the IDs of other players.
            IUserProfile[] users = userIDs.Where(i => i == user.id).Select(i => (IUserProfile)user).ToArray();
            Engine.Later(() => callback?.Invoke(users));
        }

        public static void ShowAchievementsUI() { Console.WriteLine("platform: achievements"); }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public void ShowLeaderboardUI(string leaderboardId) { Console.WriteLine("platform: leaderboard " + leaderboardId); }
        public void SignOut() { UnityEngine.Social.SignOut(); Console.WriteLine("platform: signed out"); }
    }
}
