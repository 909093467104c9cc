/*
 * Counts elapsed mission time through a state machine that Update ticks each frame, with the
 * states writing back through ElapsedTime. Start sets the mission length from the current mission
 * status type. TimerStartTrigger switches to TimerRunningState when the player enters it, and that
 * state adds frame time until the length is reached. TimerTimeUpState then pins the clock and, in
 * a server-room mission, ends the phase. TimeLeft turns the remainder into text for the GUI
 * window.
 */
using UnityEngine;

/// <summary>
/// A timer that displays the elapsed time and "time left".
/// </summary>
public class MissionTimer : MonoBehaviour
{
	public float missionTime = 0.0f;
	private float elapsedTime = 0.0f;

	// rect to make a GUI Window.
	public Rect windowRect = new Rect(20, 20, 200, 20);

	private StateBehaviour.StateMachine<MissionTimer> stateMachine;
	public StateBehaviour.StateMachine<MissionTimer> StateMachine { get { return stateMachine; } }

	// Use this for initialization
	void Start ()
	{
		stateMachine = new StateBehaviour.StateMachine<MissionTimer>(this);

		// The as-cast yields null for other status types, so this branch runs only in a
		// server-room mission. Lengths are in seconds: 900 for Consolidation, 600 for
		// Virtualization and 300 for any other round.
		if (MissionStatus.Instance as ServerRoomMissionStatus)
		{
			switch (((ServerRoomMissionStatus)MissionStatus.Instance).round)
			{
				case ServerRoomLevel.Consolidation:
					missionTime = 900.0f;
					break;
				case ServerRoomLevel.Virtualization:
					missionTime = 600.0f;
					break;
				default:
					missionTime = 300.0f;
					break;
			}
		}
		else if (MissionStatus.Instance as SmarterBuildingMissionStatus)
		{
			missionTime = 600.0f;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (stateMachine != null)
		{
			stateMachine.Update();
		}
	}

	public void TimerWindow(int winId)
	{
    Rect labelRect = new Rect(20, 20, 200, 20);
    GUI.Label (labelRect, "Time Left: " + TimeLeft );
	}

  public float ElapsedTime 
  { 
    get { return elapsedTime; } 
	  set	{ elapsedTime = value; }
  }

	public string TimeLeft
	{
		get	
		{ 
			// Truncates toward zero and floors at 0: 300 s with 287.6 elapsed gives 12, and with
			// 310 elapsed gives -10, shown as 0.
			int secondsLeft = (int)( missionTime - elapsedTime );
			secondsLeft = Mathf.Clamp( secondsLeft, 0, secondsLeft );

			return Formatter.FormatTime( secondsLeft );
		}
	}
}


/// <summary>
/// PausedTimerState.  This state does not ACTUALLY pause it
/// </summary>
public class PausedTimerState : StateBehaviour.IState<MissionTimer>
{
	public void Enter(MissionTimer owner)
	{
		Debug.Log("pausing mission timer");
	}

	public void Execute(MissionTimer owner)
	{
	}

	public void Exit(MissionTimer owner)
	{
		Debug.Log("un-pausing mission timer");
	}
}


/// <summary>
/// TimerRunningState.
/// </summary>
public class TimerRunningState : StateBehaviour.IState<MissionTimer>
{
	public void Enter(MissionTimer owner)
	{
		Debug.Log("Starting the mission timer");
	}
	
	public void Execute(MissionTimer owner)
	{
		owner.ElapsedTime += Time.deltaTime;
		
		// Reaching the length switches states, so this state stops adding time after this frame.
		if (owner.ElapsedTime >= owner.missionTime)
		{
			// time's up
			owner.StateMachine.ChangeState(new TimerTimeUpState());
		}	   
	}
	
	public void Exit(MissionTimer owner)
	{
	}
}


/// <summary>
/// Starts the timer running when the player enters it
/// </summary>
public class TimerStartTrigger : MonoBehaviour
{
	MissionTimer timer;

	void Awake()
	{
		// Takes one MissionTimer found in the scene at Awake, so one must exist.
		timer = (MissionTimer)FindObjectOfType(typeof(MissionTimer));
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player")	
	    {
			Debug.Log("Timer Start Triggered");
			timer.StateMachine.ChangeState(new TimerRunningState());
			GUIManager.Instance.ProgressMessage = "Mission Timer Has Started";
	      	// Destroying the trigger lets it start the timer only once.
	      	Destroy(gameObject);
	    }
	}
}


/// <summary>
/// TimerTimeUpState.  
/// </summary>
public class TimerTimeUpState : StateBehaviour.IState<MissionTimer>
{
	public void Enter(MissionTimer owner)
	{
		// Replaces the last frame's overshoot, so TimeLeft reads exactly zero.
		owner.ElapsedTime = owner.missionTime;

		if (MissionStatus.Instance as ServerRoomMissionStatus)
		{
			((ServerRoomMissionStatus)MissionStatus.Instance).EndPhase(false);
		}
	}
	
	public void Execute(MissionTimer owner)
	{
	}
	
	public void Exit(MissionTimer owner)
	{
	}
}
