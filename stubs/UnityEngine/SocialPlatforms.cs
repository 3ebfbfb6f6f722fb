// Engine stand-in (not Unity): Social and UnityEngine.SocialPlatforms - no platform account here; the local one is not signed in.
using System;

namespace UnityEngine.SocialPlatforms
{
    public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }
    public enum UserScope { Global, FriendsOnly }
    public enum TimeScope { Today, Week, AllTime }
    public partial struct Range { public int from; public int count; public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; } }

    public interface IUserProfile { string userName { get; } string id { get; } bool isFriend { get; } UserState state { get; } Texture2D image { get; } }
    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
        void LoadFriends(Action<bool> callback);
        IUserProfile[] friends { get; }
        bool authenticated { get; }
        bool underage { get; }
    }
    public interface IAchievement
    {
        void ReportProgress(Action<bool> callback);
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
        bool hidden { get; }
        DateTime lastReportedDate { get; }
    }
    public interface IAchievementDescription
    {
        string id { get; set; }
        string title { get; }
        Texture2D image { get; }
        string achievedDescription { get; }
        string unachievedDescription { get; }
        bool hidden { get; }
        int points { get; }
    }
    public interface IScore
    {
        void ReportScore(Action<bool> callback);
        string leaderboardID { get; set; }
        long value { get; set; }
        DateTime date { get; }
        string formattedValue { get; }
        string userID { get; }
        int rank { get; }
    }
    public interface ILeaderboard
    {
        void SetUserFilter(string[] userIDs);
        void LoadScores(Action<bool> callback);
        bool loading { get; }
        string id { get; set; }
        UserScope userScope { get; set; }
        Range range { get; set; }
        TimeScope timeScope { get; set; }
        IScore localUserScore { get; }
        uint maxRange { get; }
        IScore[] scores { get; }
        string title { get; }
    }
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        IAchievement CreateAchievement();
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
        ILeaderboard CreateLeaderboard();
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
        void Authenticate(ILocalUser user, Action<bool> callback);
        void Authenticate(ILocalUser user, Action<bool, string> callback);
        void LoadFriends(ILocalUser user, Action<bool> callback);
        void LoadScores(ILeaderboard board, Action<bool> callback);
        bool GetLoading(ILeaderboard board);
    }

    /// <summary>The platform when none is installed: nobody signs in, lists are empty.</summary>
    public partial class Local : ISocialPlatform
    {
        partial class LocalUser : ILocalUser
        {
            public string userName { get { return "Local"; } }
            public string id { get { return "0"; } }
            public bool isFriend { get { return false; } }
            public UserState state { get { return UserState.Offline; } }
            public Texture2D image { get { return null; } }
            public IUserProfile[] friends { get { return new IUserProfile[0]; } }
            public bool authenticated { get { return false; } }
            public bool underage { get { return false; } }
            /// <summary>
            /// Every sign-in here fails and authenticated stays false; Unity's Local platform signs
            /// the local user in and reports success to the callback.
            /// </summary>
            public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
            public void Authenticate(Action<bool, string> callback) { callback?.Invoke(false, "not signed in"); }
            public void LoadFriends(Action<bool> callback) { callback?.Invoke(false); }
        }
        readonly LocalUser m_user = new LocalUser();
        public ILocalUser localUser { get { return m_user; } }
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { callback?.Invoke(new IUserProfile[0]); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { callback?.Invoke(new IAchievementDescription[0]); }
        public void LoadAchievements(Action<IAchievement[]> callback) { callback?.Invoke(new IAchievement[0]); }
        /// <summary>
        /// Gives null in this stub, unlike Unity's Local platform, which returns a new achievement
        /// object (CreateLeaderboard does the same with a leaderboard).
        /// </summary>
        public IAchievement CreateAchievement() { return null; }
        public void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
        public void LoadScores(string leaderboardID, Action<IScore[]> callback) { callback?.Invoke(new IScore[0]); }
        public ILeaderboard CreateLeaderboard() { return null; }
        public void ShowAchievementsUI() { }
        public void ShowLeaderboardUI() { }
        public void Authenticate(ILocalUser user, Action<bool> callback) { callback?.Invoke(false); }
        public void Authenticate(ILocalUser user, Action<bool, string> callback) { callback?.Invoke(false, "not signed in"); }
        public void LoadFriends(ILocalUser user, Action<bool> callback) { callback?.Invoke(false); }
        public void LoadScores(ILeaderboard board, Action<bool> callback) { callback?.Invoke(false); }
        public bool GetLoading(ILeaderboard board) { return false; }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;
    public static partial class Social
    {
        static ISocialPlatform s_active;
        public static ISocialPlatform Active { get { return s_active ?? (s_active = new Local()); } set { s_active = value; } }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { Active.LoadUsers(userIDs, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { Active.LoadAchievementDescriptions(callback); }
        public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { Active.LoadScores(leaderboardID, callback); }
        public static ILeaderboard CreateLeaderboard() { return Active.CreateLeaderboard(); }
        public static IAchievement CreateAchievement() { return Active.CreateAchievement(); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}
