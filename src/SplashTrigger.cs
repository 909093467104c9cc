/*
 * Sets the scene's Footsteps InWater flag while a collider is inside this trigger.
 */
using UnityEngine;

public class SplashTrigger : MonoBehaviour {
	private Footsteps footsteps;

	private void Awake() {
		footsteps = (Footsteps)FindObjectOfType (typeof(Footsteps));
	}
	
	private void OnTriggerEnter() {
		footsteps.InWater = true;
	}

	private void OnTriggerExit() {
		footsteps.InWater = false;
	}

}
