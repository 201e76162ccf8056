// Stand-in for the Google Play Games saved-game client (not its code): the cloud server is not rebuilt;
// each saved game is a file "<name>.sav" in the folder named by the environment variable AHRI_CLOUD
// (default "cloudsaves" in the working folder), read each time it is needed. Callbacks run at once.
using System;
using System.IO;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public enum SavedGameRequestStatus
    {
        Success,
        InternalError
    }

    public enum SelectUIStatus
    {
        SavedGameSelected,
        UserClosedUI
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    // The stand-in keeps only the bytes, so the update's played time and description are dropped.
    public class SavedGameMetadataUpdate
    {
        public class Builder
        {
            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                return this;
            }

            public Builder WithUpdatedDescription(string description)
            {
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback);
        void ShowSelectSavedGameUI(string title, uint maxDisplayed, bool allowCreate, bool allowDelete,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
    }

    internal class FolderSavedGameClient : ISavedGameClient
    {
        private const string Extension = ".sav";

        private class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
        }

        private static string Folder()
        {
            string folder = Environment.GetEnvironmentVariable("AHRI_CLOUD");
            return string.IsNullOrEmpty(folder) ? "cloudsaves" : folder;
        }

        private static string PathOf(ISavedGameMetadata metadata)
        {
            return Path.Combine(Folder(), metadata.Filename + Extension);
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            callback(SavedGameRequestStatus.Success, new Metadata { Filename = filename });
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            try
            {
                Directory.CreateDirectory(Folder());
                File.WriteAllBytes(PathOf(metadata), data);
                callback(SavedGameRequestStatus.Success, metadata);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                callback(SavedGameRequestStatus.InternalError, metadata);
            }
        }

        // A saved game opened but never written holds no data yet.
        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback)
        {
            byte[] data;
            try
            {
                string path = PathOf(metadata);
                data = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                callback(SavedGameRequestStatus.InternalError, null);
                return;
            }
            callback(SavedGameRequestStatus.Success, data);
        }

        public void ShowSelectSavedGameUI(string title, uint maxDisplayed, bool allowCreate, bool allowDelete,
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            string folder = Folder();
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*" + Extension) : new string[0];
            if (files.Length == 0)
            {
                callback(SelectUIStatus.UserClosedUI, null);
                return;
            }
            Array.Sort(files, StringComparer.Ordinal);
            callback(SelectUIStatus.SavedGameSelected, new Metadata { Filename = Path.GetFileNameWithoutExtension(files[0]) });
        }
    }
}
