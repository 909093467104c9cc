using UnityEngine;

/// <summary>
/// Reacts to tagged colliders crossing the timeline marker.
/// </summary>
public class TimelineMarker : MonoBehaviour
{
	GraphGenerator graphGenerator;
	
	void Awake() {
		
	}
	
	void OnTriggerEnter (Collider c)
	{
		// RequireReceiver makes Unity report an error if the hit object has no matching method.
		if (c.tag == "DemandChange") {
			// Move the marker up to show changes in the demand over time
			c.gameObject.SendMessage("MoveMarker", SendMessageOptions.RequireReceiver);
		} else if (c.tag == "VerticalDemand") {
			// Assumes every VerticalDemand collider carries a DemandTrigger; without one this
			// throws.
			DemandTrigger demandTrigger = c.GetComponent<DemandTrigger>();
			int time = demandTrigger.Time;
			
			// Lose any capacity landing on time
			c.gameObject.SendMessage("TriggerLoss", time, SendMessageOptions.RequireReceiver);
		}
	}
}
