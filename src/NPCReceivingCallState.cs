/*
 * Ringing state that answers after a short random delay on the mission timer by switching the
 * owner to NPCDialogueState.
 */
using System;
using UnityEngine;

using StateBehaviour;

public class NPCReceivingCallState : IState<NPC> {
		
	private float answerCallTime;
	private MissionTimer timer;

	// Use this for initialization
	public NPCReceivingCallState () {
	
	}
	
	public void Enter(NPC owner) {
		timer = (MissionTimer)UnityEngine.Object.FindObjectOfType(typeof(MissionTimer));
		// Integer Random.Range excludes its maximum, so the delay is 1 to 9 seconds; at elapsed 20
		// the answer falls between 21 and 29.
		answerCallTime = timer.ElapsedTime + UnityEngine.Random.Range(1, 10);
	}
	
	public void Execute(NPC owner) {
		if (timer.ElapsedTime >= answerCallTime) {
			Debug.Log("Answering Call");
			owner.StateMachine.ChangeState(new NPCDialogueState());
		}
	}		

	public void Exit (NPC owner) {
		
	}
}
