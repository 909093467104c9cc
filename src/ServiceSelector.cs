/*
 * Logs the Id of the assigned service when the object is clicked.
 */
using UnityEngine;
using Game;

public class ServiceSelector : MonoBehaviour
{
	private CloudableService service;
	
	public CloudableService Service {
		set {
			service = value;
		}
	}
	
	void OnMouseDown() {
		Debug.Log("Selecting " + service.Id);
	}
}
