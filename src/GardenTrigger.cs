/*
 * Shows a centered yes/no popup after this object's collider is clicked in the overview view,
 * asking to go to or return to a named garden. Choosing yes while already on the target level
 * switches to explore view. Otherwise it hands a door key built from the current and target level
 * names to GardenMissionStatus.EnterDoor, which saves the player's place and loads the target
 * level. The showGoToGarden flag is the only state, and it drives OnGUI.
 */
using UnityEngine;

public class GardenTrigger : MonoBehaviour 
{
	public Texture popupBackground;
	public Texture closeButton;
	
	private bool showGoToGarden;
	public string levelToLoad = "";
	public string gardenName = "";
	
	void OnMouseDown()
	{
		Debug.Log("Gardern Trigger Mouse Down");
		
		if(GUIManager.Instance.CurrentView == GameView.Overview)
		{
			showGoToGarden = true;
		}
	}
	
	
	void OnGUI () 
	{
		if(showGoToGarden)
		{
			GUI.depth = 100;
			
			Vector3 position = Vector3.zero;
			Quaternion rotation = Quaternion.identity;
			Vector3 scale = new Vector3(Screen.width / 1024.0f, Screen.height / 768.0f, 1);
			GUI.matrix = Matrix4x4.TRS(position, rotation, scale);
			
			// Integer division centers the popup on the 1024x768 virtual screen, so a 500-wide
			// texture gives x = 262.
			float xBackground = (1024 - popupBackground.width) / 2;
			float yBackground = (768 - popupBackground.height) / 2;
			
			Rect backgroundRect = new Rect(xBackground, 
			                               yBackground, 
			                               popupBackground.width, 
			                               popupBackground.height);
			
			GUILayout.BeginArea(backgroundRect, popupBackground);
			
			Rect menuRect = new Rect(20, 20, popupBackground.width - 40, popupBackground.height - 40);
			GUILayout.BeginArea(menuRect);
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			string question = "";
			if(Application.loadedLevelName == levelToLoad)
			{
				question = string.Format("Return To {0}?", gardenName);
			}
			else
			{
				question = string.Format("Go To {0}?", gardenName);
			}
			GUILayout.Label(question);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// The door key is the current level plus the target level, such as A+B. Initialize
			// rebuilds the same key as loaded level plus last level when the player comes back to
			// A from B, which restores the place they left.
			if(GUILayout.Button("Yes"))
			{
				// If the level is already loaded then close this trigger's GUI
				if(Application.loadedLevelName == levelToLoad)
				{
					GUIManager.Instance.ChangeView(GameView.ExploreView);
					showGoToGarden = false;				
				}
				else
				{					
					((GardenMissionStatus)GardenMissionStatus.Instance).EnterDoor(Application.loadedLevelName + levelToLoad, levelToLoad);
				}
			}
			if(GUILayout.Button("No"))
			{
				showGoToGarden = false;
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			
			GUILayout.EndArea();
			GUILayout.EndArea();
		}
		
	}
	
	private void OnEnable()
	{
		showGoToGarden = false;
	}
	
	private void OnDisable()
	{
		showGoToGarden = false;
	}
}
