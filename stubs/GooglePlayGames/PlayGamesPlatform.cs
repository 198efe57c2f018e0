// Stand-in for the Google Play Games plugin: configuration, platform, sign-in, scores and achievements.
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
        public readonly bool IsSavedGamesEnabled;

        PlayGamesClientConfiguration(bool savedGames)
        {
            IsSavedGamesEnabled = savedGames;
        }

        public class Builder
        {
            bool savedGames;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration(savedGames);
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        /// <summary>Every ReportScore, in order.</summary>
        public static readonly List<(string board, long score)> Scores = new List<(string, long)>();

        /// <summary>Every ReportProgress (achievement), in order.</summary>
        public static readonly List<(string id, double progress)> Progress = new List<(string, double)>();

        /// <summary>Every board opened, in order: "leaderboard" or "achievements".</summary>
        public static readonly List<string> BoardsShown = new List<string>();

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        PlayGamesPlatform(PlayGamesClientConfiguration config)
        {
            if (config.IsSavedGamesEnabled)
                SavedGame = new CloudSavedGameClient();
        }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            instance = new PlayGamesPlatform(config);
        }

        public static PlayGamesPlatform Instance =>
            instance ??= new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build());

        public static void Activate()
        {
            Social.Active = Instance;
        }

        /// <summary>Null unless the configuration enabled saved games.</summary>
        public ISavedGameClient SavedGame { get; }

        public ILocalUser localUser => user;

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Progress.Add((achievementID, progress));
            Debug.Log("Play Games: achievement " + achievementID + " progress " + progress);
            // The callback always reports true, at once and during the call, unlike the plugin,
            // which answers later and reports false when the report fails, for example when no
            // player is signed in.
            callback?.Invoke(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores.Add((board, score));
            Debug.Log("Play Games: score " + score + " to leaderboard " + board);
            callback?.Invoke(true);
        }

        public void ShowAchievementsUI()
        {
            BoardsShown.Add("achievements");
            Debug.Log("Play Games: achievements board shown");
        }

        public void ShowLeaderboardUI()
        {
            BoardsShown.Add("leaderboard");
            Debug.Log("Play Games: leaderboard board shown");
        }

        public void SignOut()
        {
            // Signing out only logs here, unlike the plugin, which ends the player's session.
            Debug.Log("Play Games: signed out");
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("Play Games: signed in");
            // Sign-in always succeeds at once here, with no sign-in screen, unlike the plugin,
            // which can fail or be cancelled by the player.
            callback?.Invoke(true);
        }

        public class PlayerStats { }
    }
}
