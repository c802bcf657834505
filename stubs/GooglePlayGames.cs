// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): a sign-in of one local
// player and leaderboards, kept in memory for the run. No service is reached.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
        internal static PlayGamesPlatform instance;
        public static bool DebugLogEnabled;
        readonly Dictionary<string, long> boards = new Dictionary<string, long>();
        bool signedIn;

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { _ = Instance; }
        public static void Activate() { Social.Active = Instance; }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return signedIn; } }
        public string id { get { return "local player"; } }
        public void Authenticate(Action<bool> callback) {
            signedIn = true;
            callback(true);
        }

        // Keeps the player's best score on each board.
        public void ReportScore(long score, string board, Action<bool> callback) {
            if (signedIn) boards[board] = Math.Max(score, boards.GetValueOrDefault(board));
            callback(signedIn);
        }

        public void LoadScores(string board, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback) {
            bool posted = boards.TryGetValue(board, out long best);
            Score own = new Score { userID = id, value = best };
            callback(new LeaderboardScoreData { PlayerScore = own, Scores = posted ? new IScore[] { own } : new IScore[0] });
        }

        public void ShowLeaderboardUI() {
            if (boards.Count == 0) Debug.Log("Leaderboard: no scores");
            foreach (KeyValuePair<string, long> b in boards) Debug.Log("Leaderboard " + b.Key + ": " + id + " " + b.Value);
        }

        class Score : IScore {
            public string userID { get; set; }
            public long value { get; set; }
            public string formattedValue { get { return value.ToString(); } }
        }
    }
}

namespace GooglePlayGames.BasicApi {
    public enum LeaderboardStart { TopScores, PlayerCentered }
    public enum LeaderboardCollection { Public, Social }
    public enum LeaderboardTimeSpan { Daily, Weekly, AllTime }

    public class LeaderboardScoreData {
        public IScore PlayerScore;
        public IScore[] Scores;
    }

    public class PlayGamesClientConfiguration {
        public class Builder {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}
