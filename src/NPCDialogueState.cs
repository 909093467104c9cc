using UnityEngine;

using StateBehaviour;

public class NPCDialogueState : IState<NPC>{


	// Use this for initialization
	public NPCDialogueState () {
	
	}
	
	public void Enter(NPC owner) {
		owner.StartConversation();
	}
	
	public void Execute(NPC owner) {
	}		

	/// <summary>
	/// Moves to the next round only when a manager conversation ends after the round has finished.
	/// </summary>
	public void Exit (NPC owner) {
		owner.EndConversation();
		
		//In the mission the manager interrupts with dialogue about adobe from time to time,
		//when the round is over and execution is returned to this basic dialogue state, it will take them to the next round		
		if (MissionStatus.Instance.RoundPhase == RoundPhase.Finished
			 &&	owner is ManagerNPC) {
			GUIManager.Instance.ChangeView(GameView.NextRound);
		} 		
	}
}
