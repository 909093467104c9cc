/*
 * Logs every trigger entry and sends Test to ServiceDemand-tagged colliders.
 */
using UnityEngine;

public class TestLine : MonoBehaviour
{
	void OnTriggerEnter (Collider c)
	{
		Debug.Log(c.name + " has entered " + this.name);
		
		if (c.tag == "ServiceDemand") {
			c.gameObject.SendMessage("Test");
		}
		
	}
}
