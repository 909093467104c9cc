using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The player's saved games: one file each under the save folder.
/// </summary>
public class PlayerProgression
{
	private string SaveFolder { get { return Application.dataPath + "/SaveData/"; } }

	/// <summary>
	/// The saved games' names without ".txt", or null when there are none.
	/// </summary>
	public List<string> GetSavedGames()
	{
		if (!Directory.Exists(SaveFolder))
		{
			return null;
		}
		List<string> names = new List<string>();
		foreach (string file in Directory.GetFiles(SaveFolder, "*.txt"))
		{
			names.Add(Path.GetFileNameWithoutExtension(file));
		}
		names.Sort();
		return names.Count > 0 ? names : null;
	}

	/// <summary>
	/// A new game has no progress: its file is saved empty, making the save folder when needed.
	/// </summary>
	public void StartNewGame(string fileName)
	{
		Directory.CreateDirectory(SaveFolder);
		File.WriteAllText(SaveFolder + fileName, "");
	}

	/// <summary>
	/// Reads the saved game; a file gone since the list was made throws, so the front end stays.
	/// </summary>
	public void LoadGame(string fileName)
	{
		File.ReadAllLines(SaveFolder + fileName);
	}
}
