using System;
using UnityEngine;

using StateBehaviour;

public class NPCIdleState : IState<NPC>{
			
	float callTime;
	MissionTimer timer;

	// Use this for initialization
	public NPCIdleState () {
	
	}
	
	public virtual void Enter(NPC owner) {
		timer = (MissionTimer)UnityEngine.Object.FindObjectOfType(typeof(MissionTimer));
		//call random time
		if (owner is ManagerNPC) {
			Debug.Log("Entering Idle state for manager npc");
			// The manager's call time is now, so its call condition holds at once.
			callTime = timer.ElapsedTime;
			//when the round has finished, display an end of mission dialogue.
			if (MissionStatus.Instance.RoundPhase == RoundPhase.Finished) {
				owner.Dialogue = "That's the end of the consolidation round of your mission. Hopefully you have done a good job. If not you tried your best I am sure. Time to move on to ServerRoomLevel 2";
			}
		} else {			
			// Other NPCs call 30 to 60 seconds from now on the mission timer, the clock Execute
			// compares against.
			callTime = timer.ElapsedTime + UnityEngine.Random.Range(30,60);
			Debug.Log("Will call at: " + callTime);
		}		
	}
	
	public virtual void Execute(NPC owner) {
		// Phone and timer may be missing; both are checked before the time comparison.
		if (owner.Phone && timer && timer.ElapsedTime >= callTime) {
			//send call			
		}
	}		

	public void Exit (NPC owner) {
		//n/a
	}
}
