using UnityEngine;

// This class stores the player's name and e-mail

[System.Serializable]
public class PlayerInfo 
{
	/// <summary>
	/// Serialization by Unity only picks up public or SerializeField fields.
	/// </summary>
	private string forename;
	private string surname;
	private string email;
}
