// Stand-in for Play Games' saved game enums and interfaces (ConflictResolutionStrategy,
// SavedGameRequestStatus, ISavedGameMetadata, ISavedGameClient).
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
	/// <summary>
	/// Which version wins when a saved game has two: the original (the one stored) or the unmerged one
	/// (a commit made from an older opening of the file).
	/// </summary>
	public enum ConflictResolutionStrategy
	{
		UseOriginal,
		UseUnmerged
	}

	public enum SavedGameRequestStatus
	{
		Success,
		AuthenticationError,
		BadInputError
	}

	public interface ISavedGameMetadata
	{
		bool IsOpen { get; }
		TimeSpan TotalTimePlayed { get; }
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
	}
}
