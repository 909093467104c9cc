/*
 * Abstract base for a mission scene that keeps one shared instance, finds the player and timer,
 * and joins a SmartFox room on waking. EndPhase moves the round from Setup to Running to Finished,
 * starting the timer and movement when running begins and freezing them with an end view when it
 * finishes. Pause toggles movement, view and timer state together. Subclasses supply saving,
 * loading, the briefing check, instructions and the level-complete tweet.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Utils;
using Game;
using AdobePrinting;
using InteractiveNotebook;

public abstract class MissionStatus : MonoBehaviour {
	
	protected string sfsRoom = "Hub";	
	
    //Protected set in derived classes it is set to true is save data from file was automatically selected or false if 
    protected bool useSavedData = false;
	
	protected bool paused = false;
	
	/// <summary>
	/// Shared by all subclasses; Awake sets it to the first instance that wakes, and Unity's null
	/// check makes a destroyed instance count as unset.
	/// </summary>
	protected static MissionStatus instance;
    protected RoundPhase roundPhase;

	protected GameObject player;
	protected MissionTimer timer;
	
	private string loadingLevelName;
	
	//Directory where save data and briefing will be saved
	protected string saveDataDir = Application.dataPath + "/SaveData/";
	
    protected abstract bool IsBriefing();

    protected abstract void SaveGameData();
    public abstract void LoadSavedGame();

    public abstract void LoadNextLevel();

    protected abstract bool HaveSaveData();

	public abstract string Instructions();

	public abstract void TweetLevelComplete();
	
	public bool IsPaused {
		get { return paused; }
	}
	
	public static MissionStatus Instance {
		get { return instance; }
	}
		
	public string SaveDataDir {
		get { return saveDataDir; }
	}
	
	public RoundPhase RoundPhase {
		get { return roundPhase; }
	}
	
	public MissionTimer Timer {
		get { return timer; }
	}
	
	#region EndPhase	
	/// <summary>
	/// completed only matters in Running; in Finished, or any phase not listed, nothing happens.
	/// </summary>
	public virtual void EndPhase(bool completed) {
		switch (roundPhase)
		{
		case RoundPhase.Setup:
			StartCoroutine(EnterRunningPhase());			
			break;
		case RoundPhase.Running:
			//Disable movement
			player.SendMessage("DisableMovement");
			//Show time's up screen			
			if (completed) {
				GUIManager.Instance.ChangeView(GameView.RoundFinishedLevelComplete);					
			} else {
				GUIManager.Instance.ChangeView(GameView.RoundFinishedTimeUp);
			}
			roundPhase = RoundPhase.Finished;			
			//Pause the timer
			if (timer.StateMachine.IsInState(typeof(TimerRunningState))) {
				timer.StateMachine.ChangeState(new PausedTimerState());
			}
			
			TweetLevelComplete();
			break;
		}		
	}
	
	/// <summary>
	/// Uses the player and timer found by Initialize; both stay null in briefing scenes.
	/// </summary>
	protected virtual IEnumerator EnterRunningPhase() {
		Debug.Log("MissionStatus EnterRunningPhase");
		roundPhase = RoundPhase.Running;
		
		//Start timer here, setup round isn't timed
		player.SendMessage("EnableMovement");
		timer.StateMachine.ChangeState(new TimerRunningState());
		GUIManager.Instance.ChangeView(GameView.ExploreView);
		yield return 0;
	}	
	#endregion EndPhase

	protected virtual void Awake () {
		// A second MissionStatus, for example one in a newly loaded scene while the first still
		// exists, destroys its own object and skips setup.
		if (instance && instance != this) {
			Destroy(gameObject);
		} else {
			if (!instance) {				
				instance = this;
			}
			Initialize();					
			StartCoroutine(JoinSmartFoxRoom());
		}				
	}
	
	/// <summary>
	/// The name is stored first so LoadingProgress can report stream progress while the web player
	/// waits here frame by frame.
	/// </summary>
	protected IEnumerator LoadLevel(string levelName) {		
		loadingLevelName = levelName;
		if (Application.platform == RuntimePlatform.OSXWebPlayer ||
			Application.platform == RuntimePlatform.WindowsWebPlayer) 
		{
			while (!Application.CanStreamedLevelBeLoaded(levelName))
				yield return 0;			
		}
		
		Application.LoadLevel(levelName);
	}
		
	public float LoadingProgress() {
		return Application.GetStreamProgressForLevel(loadingLevelName);
	}
		
	IEnumerator JoinSmartFoxRoom() {
		// The room name is read only after this wait, so a value assigned to sfsRoom later in the
		// same frame is the one joined.
		yield return new WaitForEndOfFrame();
		if (SmartFox.Instance) {
			while (!SmartFox.Instance.Connected) {			
				yield return new WaitForSeconds(2);
			}
			Debug.Log("Joining SFS Room!!!!!!!!!!!!!!!!!!!! " + sfsRoom);
			SmartFox.Instance.Connection.JoinRoom(sfsRoom);
		} else {
			Debug.Log("No SmartFox Instance");	
		}
		
	}
	
	protected virtual void Update () {
		if (Input.GetKeyDown(KeyCode.F12)) {
			Screen.fullScreen = !Screen.fullScreen;
		}
	}
	
	void OnApplicationQuit () {
		//So MissionTimer.Save isn't called
		//and save data doesn't get corrupted if the playerQuit in the middle of the round
		if (Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.OSXPlayer ||
			Application.isEditor)
		{
			// Saving happens only in standalone players and the editor, not in web players.
			SaveGameData();
		}
		
		Destroy(gameObject);
	}
	
	#region Pause	
	/// <summary>
	/// Unpausing switches the timer to running whenever it has any state, and pausing switches it
	/// to paused in the same way.
	/// </summary>
	public virtual void Pause () {
		if (paused) {
			player.SendMessage("EnableMovement");
			GUIManager.Instance.RevertToPreviousView();			
			if (timer.StateMachine.CurrentState != null) {
				timer.StateMachine.ChangeState(new TimerRunningState());
			}
			paused = false;
		} else {
			player.SendMessage("DisableMovement");
			GUIManager.Instance.ChangeView(GameView.Paused);
			if (timer.StateMachine.CurrentState != null) {
				timer.StateMachine.ChangeState(new PausedTimerState());
			}
			paused = true;
		}				
	}
	#endregion Pause
	
	#region Initialize
	//When load level can't find player or timer and log error
	protected virtual void Initialize() {
		// In briefing scenes nothing is looked up, so player and timer stay null.
		if (!IsBriefing()) {			
			Debug.Log("initialize gettig plaeyr");
			player = GameObject.FindWithTag("Player");			
            timer = (MissionTimer)FindObjectOfType(typeof(MissionTimer));
			
			if (player) {
				player.SendMessage("DisableMovement");
			}
			
			if (!player) {
				Debug.LogError("No Player Found");
			}			
			
			if (!timer) {
				Debug.LogError("No Timer Found");
			}									
		}
	}
	#endregion Initialize
	
	public void ReturnToHub() {
		GUIManager.Instance.ChangeView(GameView.Loading);
		// Destroying this clears the shared instance, so the MissionStatus in the loaded scene can
		// take Instance.
		Destroy(gameObject);
		Application.LoadLevel("globe");
	}
}
