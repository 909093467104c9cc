using UnityEngine;

using StateBehaviour;

//Not sure if this one is used, but I think the plan was to have a state for the NPC that was calling you
//So when you answer, you'd be hooked into the specific NPC instead of one that was already in the call.
public class NPCCallingState : IState<NPC> {

	// Use this for initialization
	public NPCCallingState () {
	
	}
	
	public void Enter(NPC owner) {
		
	}
	
	public void Execute(NPC owner) {
		
	}		

	public void Exit (NPC owner) {
		
	}
}
