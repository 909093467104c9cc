/*
 * Gives the expert NPC the scene's Laptop as its phone and starts its state machine in the offline
 * state.
 */
using UnityEngine;
using StateBehaviour;

public class ExpertNPC : NPC{
	
	public ExpertNPC() {}
	// Use this for initialization
	public virtual void Awake () {		
		Debug.Log("Expert Awake");
		phone = (Laptop)FindObjectOfType(typeof(Laptop));
		if (!phone) {
			Debug.LogError("No Phone Found");
		}
		stateMachine = new StateMachine<NPC>(this, new NPCOfflineState());		
	}

}
