// Stand-in for the Google Play Games plugin's saved games: each named save is a file in a "cloud"
// folder beside persistentDataPath, and every answer arrives on a later frame.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success,
        BadInputError,
        TimeoutError
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        string Description { get; }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }

    public class SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }
        public TimeSpan? UpdatedPlayedTime { get; private set; }

        public class Builder
        {
            readonly SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();

            public Builder WithUpdatedDescription(string description)
            {
                update.UpdatedDescription = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                update.UpdatedPlayedTime = playedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build() => update;
        }
    }

    public class CloudSavedGameMetadata : ISavedGameMetadata
    {
        public string Filename { get; internal set; }
        public string Description { get; internal set; }
        public TimeSpan TotalTimePlayed { get; internal set; }

        public override string ToString() => "[saved game \"" + Filename + "\" " + Description + "]";
    }

    public class CloudSavedGameClient : ISavedGameClient
    {
        /// <summary>The "cloud": a folder beside persistentDataPath, so it outlives the game's data.</summary>
        public static string CloudFolder
        {
            get
            {
                string data = Path.TrimEndingDirectorySeparator(Path.GetFullPath(Application.persistentDataPath));
                return Path.Combine(Path.GetDirectoryName(data), "cloud");
            }
        }

        public static string SavePath(string filename) => Path.Combine(CloudFolder, filename);

        /// <summary>No network: every open answers a failure. Only a test sets it.</summary>
        public static bool Offline;

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // The metadata carries only the filename here, with no description or played time from
            // an existing save, unlike the plugin, which returns the stored save's metadata.
            Engine.NextFrame(() => callback(Offline ? SavedGameRequestStatus.TimeoutError : SavedGameRequestStatus.Success,
                new CloudSavedGameMetadata { Filename = filename }));
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Engine.NextFrame(() =>
            {
                CloudSavedGameMetadata opened = (CloudSavedGameMetadata)metadata;
                Directory.CreateDirectory(CloudFolder);
                File.WriteAllBytes(SavePath(opened.Filename), updatedBinaryData);
                var written = new CloudSavedGameMetadata
                {
                    Filename = opened.Filename,
                    Description = updateForMetadata?.UpdatedDescription ?? opened.Description,
                    TotalTimePlayed = updateForMetadata?.UpdatedPlayedTime ?? opened.TotalTimePlayed
                };
                Debug.Log("Play Games: saved game \"" + written.Filename + "\" written, " + updatedBinaryData.Length + " bytes");
                callback(SavedGameRequestStatus.Success, written);
            });
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            Engine.NextFrame(() =>
            {
                string path = SavePath(metadata.Filename);
                if (File.Exists(path))
                    completedCallback(SavedGameRequestStatus.Success, File.ReadAllBytes(path));
                else
                    completedCallback(SavedGameRequestStatus.BadInputError, null);
            });
        }
    }
}
