// Stand-in for Play Games' saved games service: each saved game is a file in the data folder
// (Application.persistentDataPath/SavedGames/<name>.dat, its metadata beside it in <name>.meta).
// Opening gives an open metadata of the stored version; a commit from an older opening than the stored
// version is kept as the unmerged version, and the next opening resolves the conflict by its strategy.
using System;
using System.IO;
using System.Text.Json;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames
{
	internal class SavedGameClient : ISavedGameClient
	{
		readonly PlayGamesPlatform platform;

		internal SavedGameClient(PlayGamesPlatform platform)
		{
			this.platform = platform;
		}

		/// <summary>The metadata as stored beside the data, and as handed to the game.</summary>
		internal class Metadata : ISavedGameMetadata
		{
			public string Filename { get; set; }
			public string Description { get; set; }
			public long PlayedTimeTicks { get; set; }
			public DateTime LastModifiedTimestamp { get; set; }
			public int Version { get; set; }

			[System.Text.Json.Serialization.JsonIgnore]
			public bool IsOpen { get; set; }

			[System.Text.Json.Serialization.JsonIgnore]
			public TimeSpan TotalTimePlayed
			{
				get { return TimeSpan.FromTicks(PlayedTimeTicks); }
			}

			public override string ToString()
			{
				return "[Saved game " + Filename + ", version " + Version + ", " + Description + ", played " + TotalTimePlayed + (IsOpen ? ", open]" : ", closed]");
			}
		}

		static string Folder
		{
			get { return Path.Combine(Application.persistentDataPath, "SavedGames"); }
		}

		static string DataPath(string filename, bool unmerged)
		{
			return Path.Combine(Folder, filename + (unmerged ? ".unmerged" : string.Empty) + ".dat");
		}

		static string MetaPath(string filename, bool unmerged)
		{
			return Path.Combine(Folder, filename + (unmerged ? ".unmerged" : string.Empty) + ".meta");
		}

		static Metadata LoadMetadata(string filename, bool unmerged)
		{
			string path = MetaPath(filename, unmerged);
			if (!File.Exists(path))
			{
				return null;
			}
			return JsonSerializer.Deserialize<Metadata>(File.ReadAllText(path));
		}

		static void Store(Metadata metadata, byte[] data, bool unmerged)
		{
			Directory.CreateDirectory(Folder);
			File.WriteAllBytes(DataPath(metadata.Filename, unmerged), data);
			File.WriteAllText(MetaPath(metadata.Filename, unmerged), JsonSerializer.Serialize(metadata));
		}

		/// <summary>
		/// The source argument is ignored, so every opening reads the same files, while Play Games
		/// uses it to choose between its cache and the network; the completed callback also runs
		/// here before this method returns, whereas Play Games calls it later, once the request has
		/// finished.
		/// </summary>
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
		{
			if (!platform.localUser.authenticated)
			{
				completedCallback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}
			if (string.IsNullOrEmpty(filename))
			{
				completedCallback(SavedGameRequestStatus.BadInputError, null);
				return;
			}

			Metadata unmerged = LoadMetadata(filename, true);
			if (unmerged != null)
			{
				if (resolutionStrategy == ConflictResolutionStrategy.UseUnmerged)
				{
					Metadata original = LoadMetadata(filename, false);
					unmerged.Version = original == null ? 1 : original.Version + 1;
					Store(unmerged, File.ReadAllBytes(DataPath(filename, true)), false);
				}
				File.Delete(DataPath(filename, true));
				File.Delete(MetaPath(filename, true));
				Debug.Log("PlayGames: saved game " + filename + " conflict resolved, " + resolutionStrategy);
			}

			Metadata opened = LoadMetadata(filename, false);
			if (opened == null)
			{
				opened = new Metadata();
				opened.Filename = filename;
				opened.Description = string.Empty;
			}
			opened.IsOpen = true;
			Debug.Log("PlayGames: opened " + opened);
			completedCallback(SavedGameRequestStatus.Success, opened);
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			Metadata opened = metadata as Metadata;
			if (!platform.localUser.authenticated)
			{
				completedCallback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}
			if (opened == null || !opened.IsOpen)
			{
				completedCallback(SavedGameRequestStatus.BadInputError, null);
				return;
			}
			string path = DataPath(opened.Filename, false);
			completedCallback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
		}

		/// <summary>Writes the data and updated metadata; the metadata given is closed by the commit.</summary>
		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
		{
			Metadata opened = metadata as Metadata;
			if (!platform.localUser.authenticated)
			{
				completedCallback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}
			if (opened == null || !opened.IsOpen || updatedBinaryData == null)
			{
				completedCallback(SavedGameRequestStatus.BadInputError, null);
				return;
			}
			opened.IsOpen = false;

			Metadata committed = new Metadata();
			committed.Filename = opened.Filename;
			committed.Description = updateForMetadata.UpdatedDescription ?? opened.Description;
			committed.PlayedTimeTicks = (updateForMetadata.UpdatedPlayedTime ?? opened.TotalTimePlayed).Ticks;
			committed.LastModifiedTimestamp = DateTime.Now;

			Metadata stored = LoadMetadata(opened.Filename, false);
			int storedVersion = stored == null ? 0 : stored.Version;
			bool conflict = opened.Version != storedVersion;
			committed.Version = conflict ? opened.Version : storedVersion + 1;
			Store(committed, updatedBinaryData, conflict);
			Debug.Log("PlayGames: committed " + committed + (conflict ? " as unmerged (stored version is " + storedVersion + ")" : string.Empty));
			completedCallback(SavedGameRequestStatus.Success, committed);
		}
	}
}
