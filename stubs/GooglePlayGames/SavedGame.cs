// Stand-in for the Google Play Games plugin's saved games: each named save is a file in a "cloud"
// folder beside persistentDataPath, and every answer arrives on a later frame.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success = 1,
        TimeoutError = -1,
        InternalError = -2,
        AuthenticationError = -3,
        BadInputError = -4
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

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // A single device never writes conflicting copies, so there is nothing to resolve.
            Engine.NextFrame(() =>
            {
                if (string.IsNullOrEmpty(filename) || filename.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                    callback(SavedGameRequestStatus.BadInputError, null);
                else
                    callback(SavedGameRequestStatus.Success, new CloudSavedGameMetadata { Filename = filename });
            });
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Engine.NextFrame(() =>
            {
                if (!(metadata is CloudSavedGameMetadata opened) || updatedBinaryData == null)
                {
                    callback(SavedGameRequestStatus.BadInputError, null);
                    return;
                }
                try
                {
                    Directory.CreateDirectory(CloudFolder);
                    File.WriteAllBytes(SavePath(opened.Filename), updatedBinaryData);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    Debug.LogWarning("Play Games: cloud write failed: " + e.Message);
                    callback(SavedGameRequestStatus.InternalError, null);
                    return;
                }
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
                if (!(metadata is CloudSavedGameMetadata opened) || !File.Exists(SavePath(opened.Filename)))
                {
                    completedCallback(SavedGameRequestStatus.BadInputError, null);
                    return;
                }
                byte[] data;
                try
                {
                    data = File.ReadAllBytes(SavePath(opened.Filename));
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    Debug.LogWarning("Play Games: cloud read failed: " + e.Message);
                    completedCallback(SavedGameRequestStatus.InternalError, null);
                    return;
                }
                completedCallback(SavedGameRequestStatus.Success, data);
            });
        }
    }
}
