// Stand-in for the Google Play Games plug-in (not its code): the sign-in service is not rebuilt, so
// signing in always succeeds; reported scores are kept per board for the session and ShowLeaderboardUI
// prints the board; SavedGame keeps saved games as files (see SavedGame.cs).
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }

    public enum DataSource { ReadCacheOrNetwork }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        readonly LocalUser user = new LocalUser();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        // Each InitializeInstance starts a new session: signed out, no scores.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => instance = new PlayGamesPlatform();
        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        public static void Activate() => Social.Active = Instance;

        public ILocalUser localUser => user;
        public ISavedGameClient SavedGame { get; } = new FolderSavedGameClient();

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            callback?.Invoke(true);
        }

        public void ShowLeaderboardUI(string board) =>
            Console.WriteLine("Leaderboard " + board + ": " + (scores.TryGetValue(board, out long score) ? score.ToString() : "no score"));

        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback?.Invoke(true);
            }
        }
    }
}
