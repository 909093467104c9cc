	/*
	 * State for a Laptop that, on Enter, stops its audio if it is playing.
	 */
	using UnityEngine;
using Game;
using StateBehaviour;

public class PhoneIdleState : IState<Laptop> {

	public void Enter(Laptop owner) {
		if(owner.audio && owner.audio.isPlaying) {
			owner.audio.Stop();
		}
	}

	public void Execute(Laptop owner) {
	}

	public void Exit(Laptop owner) {
	}
}
