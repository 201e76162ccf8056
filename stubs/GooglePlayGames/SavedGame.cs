// Stand-in for the Google Play Games saved-game client (not its code): the cloud server is not rebuilt;
// each saved game is the file "<name>.sav" in the folder named by the environment variable AHRI_CLOUD
// (default "cloudsaves" in the working folder), read each time it is needed. Callbacks run at once.
using System;
using System.IO;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseLongestPlaytime }
    public enum SavedGameRequestStatus { Success, InternalError }
    public enum SelectUIStatus { SavedGameSelected, UserClosedUI }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    // Only the bytes are kept, so the played time and description are dropped.
    public class SavedGameMetadataUpdate
    {
        public class Builder
        {
            public Builder WithUpdatedPlayedTime(TimeSpan playedTime) => this;
            public Builder WithUpdatedDescription(string description) => this;
            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate();
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback);
        void ShowSelectSavedGameUI(string title, uint maxDisplayed, bool allowCreate, bool allowDelete,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
    }

    sealed class FolderSavedGameClient : ISavedGameClient
    {
        const string Extension = ".sav";

        sealed class Metadata : ISavedGameMetadata
        {
            public Metadata(string filename) => Filename = filename;
            public string Filename { get; }
        }

        static string Folder()
        {
            string folder = Environment.GetEnvironmentVariable("AHRI_CLOUD");
            return string.IsNullOrEmpty(folder) ? "cloudsaves" : folder;
        }

        static string PathOf(ISavedGameMetadata metadata) => Path.Combine(Folder(), metadata.Filename + Extension);

        // A name that has no file yet is a new saved game; it gets its file on the first CommitUpdate.
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback) =>
            callback(SavedGameRequestStatus.Success, new Metadata(filename));

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            var status = SavedGameRequestStatus.Success;
            try
            {
                Directory.CreateDirectory(Folder());
                File.WriteAllBytes(PathOf(metadata), data);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                status = SavedGameRequestStatus.InternalError;
            }
            callback(status, metadata);
        }

        // A saved game that was never written holds no data yet.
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

        // Picks the first saved game in the folder (by name), as if the player had chosen it.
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
            callback(SelectUIStatus.SavedGameSelected, new Metadata(Path.GetFileNameWithoutExtension(files[0])));
        }
    }
}
