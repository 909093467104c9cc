/*
 * Abstract base for NPCs: subclasses set the state machine and phone in Awake, Update ticks the
 * machine every frame, and GoOnlineTrigger defaults to false.
 */
using UnityEngine;
using StateBehaviour;

public abstract class NPC : MonoBehaviour{
	protected StateMachine<NPC> stateMachine;
	protected Laptop phone;
	protected string dialogue = "hello. bah blah virtualiZation. blah";			
	
	protected NPC () {
	
	}
	
	public string Dialogue {
		get { return dialogue; }
		set { dialogue = value; }
	}

	public StateMachine<NPC> StateMachine {
		get { return stateMachine; }
	}
	
	public Laptop Phone {
		get { return phone; }
	}

	public void StartConversation () {
		
	}
	
	public void EndConversation () {
		
	}
	
	void Update () {
		// The state machine must be created before the first frame.
		stateMachine.Update();
	}	
	
	public virtual bool GoOnlineTrigger () {
		return false;
	}

}
