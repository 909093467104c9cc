/*
 * Main menu scene. It shows a splash screen until it is clicked or 20 seconds pass, then a
 * top-level window that leads either to the list of saved games or to a name prompt for a new
 * game. Choosing a save loads it, and confirming a name starts a new game, both through
 * PlayerProgression, and each then loads the "globe" scene. currentWindow picks which of the three
 * windows OnGUI draws, and the window functions change it. Every button goes through
 * GUIManager.Instance, so a GUIManager must exist in this scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainFrontEnd : MonoBehaviour
{
	private List<string> savedFilenames;
	private float time;
		
	private bool showingSplashScreen;
	public Texture splashScreen;

	private string filename;
	private WindowToShow currentWindow;
	private PlayerProgression playerProgression;
	
	void Start()
	{
		playerProgression = new PlayerProgression();
		// The list of saves is read once here and not refreshed while the menu is open.
		savedFilenames = playerProgression.GetSavedGames();
		
		time = 0f;
		
		showingSplashScreen = true;
		
		this.currentWindow = WindowToShow.TopLevel;		
	}
	
	void Update()
	{
		time += Time.deltaTime;
		// The splash screen ends by itself after 20 seconds of accumulated frame time, or earlier
		// if clicked.
		if (time >= 20)
		{
			showingSplashScreen = false;
		}
	}
	
  void OnGUI()
  {
  	if (showingSplashScreen)
  	{
  		// The splash is a button covering the whole screen in screen pixels, so a click anywhere
  		// dismisses it.
  		if (GUIManager.Instance.Button(new Rect(0,0,Screen.width, Screen.height), new GUIContent(splashScreen)))
  		{
  			showingSplashScreen = false;
  		}
  	}
  	else
  	{
  	
	    switch (this.currentWindow)
	    {
	      case WindowToShow.None:
	        break;
	
	      case WindowToShow.TopLevel:
	        GUI.Window(0, new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width * 0.8f, Screen.height * 0.8f), mainWindowFunction, "VSim 2");
	        break;
	
	      case WindowToShow.FileList:
	        GUI.Window(1, new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width * 0.8f, Screen.height * 0.8f), loadWindowFunction, "Load game");
	        break;
	        
	      case WindowToShow.FileNameRequester:
	        GUI.Window(2, new Rect(Screen.width * 0.1f, Screen.height * 0.2f, Screen.width * 0.8f, Screen.height * 0.4f), nameRequestWindowFunction, "Choose filename");
	        break;
	    }
  	}
  }

  private void mainWindowFunction(int id)
  {
    GUILayout.Label("");
    
    // "Load game" is greyed out when there are no saves. GUI.enabled is then set back to true so
    // "New game" always stays clickable.
    GUI.enabled = (savedFilenames != null && savedFilenames.Count > 0);
    if (GUIManager.Instance.LayoutButton("Load game"))
    {
      this.currentWindow = WindowToShow.FileList;
    }
    GUI.enabled = true;
    if (GUIManager.Instance.LayoutButton("New game"))
    {
      this.currentWindow = WindowToShow.FileNameRequester;
      filename = "New game";
    }
  }

  private void nameRequestWindowFunction(int id)
  {
    GUILayout.Label("");
    GUILayout.Label("Name");  
    // The name is capped at 20 characters, and ".txt" is appended when OK starts the game.
    filename = GUILayout.TextField(filename, 20);
    if (GUIManager.Instance.LayoutButton("OK"))
    {
    	playerProgression.StartNewGame (filename + ".txt");						
    	Application.LoadLevel("globe");
    }
    else if (GUIManager.Instance.LayoutButton("Cancel"))
    {
      this.currentWindow = WindowToShow.TopLevel;
    }
  }

  private void loadWindowFunction(int id)
  {
    GUILayout.Label("");
    foreach (string strFilename in this.savedFilenames)
    {
      if (GUIManager.Instance.LayoutButton(strFilename))
      {
      	// The listed names have ".txt" added back before loading.
      	playerProgression.LoadGame(strFilename + ".txt");
        Application.LoadLevel("globe");
      }
    }
    GUILayout.Label("");
    if (GUIManager.Instance.LayoutButton("Cancel"))
    {
      this.currentWindow = WindowToShow.TopLevel;
    }
  }

  /// <summary>
  /// None draws no window. Nothing in this class sets it.
  /// </summary>
  private enum WindowToShow
  {
    None,
    TopLevel,
    FileList,
    FileNameRequester
  }
}
