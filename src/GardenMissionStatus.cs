using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mission status for the garden areas; remembers where the player entered each door so the player
/// is placed back there on return.
/// </summary>
public class GardenMissionStatus : MissionStatus 
{
	private struct ExitTransform
	{
		public Vector3 position;
		public Quaternion rotation;
		
		public ExitTransform(Vector3 position, Quaternion rotation)
		{
			this.position = position;
			this.rotation = rotation;
		}
	}
	
	public TextAsset instructions;
	
	private Dictionary<string, ExitTransform> doorEntryPositions = new Dictionary<string, ExitTransform>();
	private string lastLevelName = "";
	
	/// <summary> 
	/// The Awake function is called when the script is loaded. Awake is used to initialize variables or game state before the game starts.
	/// Awake is called only once during the lifetime of the script instance.
	/// Awake is always called before any Start functions. This allows you to order initialization of scripts.
	/// </summary>
	protected override void Awake()
	{
		// Must be set before base.Awake, which may use it.
		sfsRoom = "GardenOfLearning";
		base.Awake();
	}
	
	
	// Use this for initialization
	void Start () 
	{
		// Check if this is the singleton instance, it is possible that this value changed
		// in the derived class
		if(instance == this)
		{
			CameraSwitcher.Instance.SwitchToOverview(true, .0001);
			GUIManager.Instance.ChangeView(GameView.BeginRound);						
		}
	}
	
	protected override bool IsBriefing()
	{
		return false;
	}
	
	protected override void Initialize()
	{
		player =  GameObject.FindWithTag("Player");
		
		// Key is the current level name followed by the previous level name; it must match a
		// doorId passed to EnterDoor to restore a position. On the first load lastLevelName is
		// empty, so no position is restored.
		string doorAndLevel = Application.loadedLevelName + lastLevelName;
		if(!string.IsNullOrEmpty(lastLevelName) && doorEntryPositions.ContainsKey(doorAndLevel))
		{
			player.transform.position = doorEntryPositions[doorAndLevel].position;
			player.transform.rotation = doorEntryPositions[doorAndLevel].rotation;
		}
		
		// Look at the center
		GameObject gardenCenter = GameObject.FindWithTag("GardenCenter");
		if(gardenCenter)
		{
			// Y is taken from the player so LookAt only turns the player around the vertical axis.
			Vector3 lookAtPosition = gardenCenter.transform.position;
			lookAtPosition.y = player.transform.position.y;
			player.transform.LookAt(lookAtPosition);
		}
	}
	
	protected override bool HaveSaveData()
	{
		return false;
	}
	
	public override void TweetLevelComplete()
	{
	}
	
	protected override void SaveGameData()
	{
	}
	
	public override void LoadSavedGame()
	{
		
	}
	
	public override void LoadNextLevel()
	{
		
	}
		
	public override string Instructions()
	{
		return instructions.text;
	}
	
	/// <summary>
	/// Records the player's transform under doorId, replacing any earlier entry, unloads content
	/// viewers, then loads levelName.
	/// </summary>
	public void EnterDoor(string doorId, string levelName)
	{
		// Save the location the player entered the door, we do this so we can restore it
		// when the player comes back
		if(!doorEntryPositions.ContainsKey(doorId))
		{
			doorEntryPositions.Add(doorId, new ExitTransform(player.transform.position, player.transform.rotation));
		}
		else
		{
			doorEntryPositions[doorId] = new ExitTransform(player.transform.position, player.transform.rotation);
		}
		
		
		IContentViewer[] contentViewers = (IContentViewer[])FindObjectsOfType(typeof(IContentViewer));
		Debug.Log("ABOUT TO UNLOAD CONTENT ASSET BUNDLES");
		foreach(IContentViewer viewer in contentViewers)
		{
			viewer.Unload();
		}
		
		// Must be set before the load so Initialize, after the level change, can build the return
		// key.
		lastLevelName = Application.loadedLevelName;
		
		// Start the coroutine loading the target level
		GUIManager.Instance.ChangeView(GameView.Loading);
		StartCoroutine(LoadLevel(levelName));

	}
	
	void OnLevelWasLoaded()
	{
		// Only the singleton instance initializes, so duplicate status objects in a loaded level
		// do nothing.
		if(MissionStatus.instance && MissionStatus.instance == this)
		{
			Initialize();
			GUIManager.Instance.ChangeView(GameView.ExploreView);
		}

	}
}
