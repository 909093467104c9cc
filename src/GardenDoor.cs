/*
 * Shows an Enter button while the player stands in the door's trigger; a click hands this door and
 * its destination level to the mission status.
 */
using UnityEngine;

public class GardenDoor : MonoBehaviour {
	public string levelName;
	public string gardenName;

	private string doorId;
	private bool showEnterGarden;

	void Awake() {
		// Joins the current and destination level names into one door key.
		doorId = Application.loadedLevelName + levelName;
	}

	void OnTriggerEnter() {
		// Ignore initial collider hit, for some reason it's called immediately after loading assets
		if (Time.timeSinceLevelLoad > 2.0f)
			showEnterGarden = true;
	}

	void OnTriggerExit(Collider c) {
		showEnterGarden = false;
	}

	void OnGUI() {
		if (showEnterGarden) {
			Rect enterGardenButton = new Rect(Screen.width/2 - 100, Screen.height/2 + 15, 200, 30);
			if (GUI.Button(enterGardenButton, "Enter " + gardenName)) {
				showEnterGarden = false;
				((GardenMissionStatus)MissionStatus.Instance).EnterDoor(doorId, levelName);
			}
		}
	}
}
