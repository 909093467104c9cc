/*
 * Offline NPC state: each tick asks the owner's GoOnlineTrigger and, when it returns true, moves
 * the NPC to a new NPCIdleState.
 */
using UnityEngine;

using StateBehaviour;

public class NPCOfflineState : IState<NPC>{


	// Use this for initialization
	public NPCOfflineState () {
	
	}
	
	public void Enter(NPC owner) {
		Debug.Log(string.Format("{0} is going offline", owner.name));
	}
	
	public void Execute(NPC owner) {
		if (owner.GoOnlineTrigger()) {
			owner.StateMachine.ChangeState(new NPCIdleState());
		}
	}		
	

	public void Exit (NPC owner) {
	
	}
}
