using UnityEngine;
using StateBehaviour;

public class ManagerNPC : NPC {

	// Use this for initialization
	public ManagerNPC () {	
		
	}
	
	void Awake () {		
		Debug.Log("Manager Awake");
		phone = (Laptop)FindObjectOfType(typeof(Laptop));
		if (!phone) {
			Debug.LogError("No Phone Found");
		}
		stateMachine = new StateMachine<NPC>(this, new NPCOfflineState());	
	}	
	
	//We won't go online and pick up the phone
	//in this mission.  we will just have a cut scene
	//before they being.
	//so this function returns false and this level we'll just call the manager
	//directly.
	public override bool GoOnlineTrigger () {
		return false;
	}
}
