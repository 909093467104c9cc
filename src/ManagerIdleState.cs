using UnityEngine;
using StateBehaviour;

public class ManagerIdleState : NPCIdleState {
// Use this for initialization
	public ManagerIdleState () {
	
	}
	
	//NPC runs Networking.OnJoinZone method which would change state to currentState, so enter is empty
	public override void Enter(NPC owner) {

	}
	
	public override void Execute(NPC owner) {
		
	}

}
