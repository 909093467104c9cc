/*
 * On a mouse press, while clickable, asks the scene's PlanetGUI to show the mission list.
 */
using UnityEngine;

public class MissionListClick : MonoBehaviour {
	
	private PlanetGUI planetGUI;
	
	private bool clickable = true;
	
	public bool Clickable {
		set { clickable = value; }
	}

	void Awake() {
		planetGUI = (PlanetGUI)FindObjectOfType(typeof(PlanetGUI));
	}
	
	void OnMouseDown() {
		if (clickable) {
			planetGUI.ShowMissionList = true;
		}
	}
}
