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
            public Builder EnableSavedGames()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }

    public enum DataSource
    {
        ReadCacheOrNetwork
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        private readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        private readonly ISavedGameClient savedGame = new FolderSavedGameClient();

        // Each InitializeInstance starts a new session: signed out, no scores.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Instance
        {
            get { return instance ??= new PlayGamesPlatform(); }
        }

        public static void Activate()
        {
            Social.Active = Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public ISavedGameClient SavedGame
        {
            get { return savedGame; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            if (callback != null)
                callback(true);
        }

        public void ShowLeaderboardUI(string board)
        {
            long score;
            Console.WriteLine(scores.TryGetValue(board, out score)
                ? "Leaderboard " + board + ": " + score
                : "Leaderboard " + board + ": no score");
        }

        private class PlayGamesLocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                if (callback != null)
                    callback(true);
            }
        }
    }
}
