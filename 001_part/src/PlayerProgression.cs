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

	public void StartNewGame(string fileName)
	{
	}

	public void LoadGame(string fileName)
	{
	}
}
