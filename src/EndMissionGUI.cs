using UnityEngine;

public class EndMissionGUI : MonoBehaviour
{
	void OnGUI() {
        if(GUIManager.Instance.LayoutButton("End Mission")) {
			// Returns to the globe scene.
			Application.LoadLevel("globe"); // Go back to main game
		}
	
	}	
}
