/*
 * Draws the planet screen's immediate-mode GUI on a fixed 1024x768 virtual canvas that is scaled
 * to the real screen each frame. It shows a bottom-left texture, an optional top logo, bottom
 * buttons, and one centred panel that holds either the options or the mission list. Awake gathers
 * the mission names once and maps each to its ClickZoom, so the list buttons can call Zoom on the
 * chosen one. The bool flags are the state shared between OnGUI and the setters that other code
 * calls. OnLevelWasLoaded swaps in this screen's music clip.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlanetGUI : MonoBehaviour {

	public AudioClip planetMusic;	
	public Font boldFont, italic, smallFont;
	public Texture poweredByVELVEREN, ibmLogo, optionsBackground;
		
	/// <summary>
	/// When false, the Mission List and Options buttons are not drawn, but an open panel still
	/// shows.
	/// </summary>
	private bool buttonsClickable = true;
	private bool showOptions = false, showMissionList = false;
	
	private bool showIbm = true;
	
	private GameMusic music;
	
	private GUIStyle italicStyle,smallStyle,boldStyle;
	private Matrix4x4 tMatrix;
	
	private float minWebplayerWidth = 600;
	private float minWebplayerHeight = 480;
	
	private float maxWebplayerWidth = 1024;
	private float maxWebplayerHeight = 768;
	
	/// <summary>
	/// Keyed by each CircularText's text, which is also the label shown in the list.
	/// </summary>
	private Dictionary<string, ClickZoom> missions = new Dictionary<string, ClickZoom>();
	/// <summary>
	/// Holds the same names as the keys of missions, sorted so the list order does not depend on
	/// scene order.
	/// </summary>
	private List<string> missionList = new List<string>();

	public bool ButtonsClickable {
		set {
			buttonsClickable = value;
		}
	}
	
	public bool ShowIbm {
		set {
			showIbm = value;
		}
	}
	
	public bool ShowOptions {
		set {
			showOptions = value;
		}
	}
	
	/// <summary>
	/// Opening the mission list closes options, but setting ShowOptions does not close the list; if
	/// both flags are true, OnGUI draws only the options.
	/// </summary>
	public bool ShowMissionList {
		set {
			showMissionList = value;
			if (showMissionList) {
				showOptions = false;
			}
		}
	}

	void Awake() {		
		italicStyle = new GUIStyle();
		italicStyle.font = italic;
		italicStyle.alignment = TextAnchor.MiddleCenter;
		italicStyle.normal.textColor = Color.white;
		
		boldStyle = new GUIStyle();
		boldStyle.font = boldFont;
		boldStyle.alignment = TextAnchor.MiddleCenter;
		boldStyle.normal.textColor = Color.white;
		
		smallStyle = new GUIStyle();
		smallStyle.font = smallFont;
		smallStyle.alignment = TextAnchor.MiddleCenter;
		smallStyle.normal.textColor = Color.white;
		
		// May find nothing, so every later use of music checks it first.
		music = (GameMusic) FindObjectOfType(typeof(GameMusic));
		
		CircularText[] missionObjects = (CircularText[]) FindObjectsOfType(typeof(CircularText));
		foreach (CircularText m in missionObjects) {
			missionList.Add(m.text);
			// Two CircularText objects with the same text make Dictionary.Add throw.
			missions.Add(m.text, m.GetComponent<ClickZoom>());
		}
		missionList.Sort();
	}
	
	void OnGUI() {
		//update scaling
		Vector3 scale = Vector3.zero;
		Quaternion rotation = Quaternion.identity;
		scale.x = Screen.width / 1024f;
		scale.y = Screen.height /  768f;
		scale.z = 1.0f;
		// Maps the 1024x768 layout onto the screen, so every hard-coded Rect below is in canvas
		// units; at 1280x720 the scale is 1.25 by 0.9375.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, rotation, new Vector3(scale.x,scale.y,1));
		
		if (poweredByVELVEREN) {
			Rect poweredByPos = new Rect(0, 768 - poweredByVELVEREN.height, poweredByVELVEREN.width, poweredByVELVEREN.height);
			GUI.Label(poweredByPos, poweredByVELVEREN, new GUIStyle());
		}
		
		if (ibmLogo && showIbm) {
			// Draws the logo at half size, centred on x 512: a 400-pixel-wide texture lands at x
			// 412 with width 200.
			Rect ibmPos = new Rect(512 - ibmLogo.width / 4, ibmLogo.height / 2, ibmLogo.width / 2, ibmLogo.height / 2);
			GUI.Label(ibmPos, ibmLogo, new GUIStyle());
		}
		
		if (buttonsClickable) {
			Rect missionsButton = new Rect(442, 738, 70, 30);
			if (GUI.Button(missionsButton, "[Mission List]", smallStyle)) {
				// The two buttons toggle their own panel and close the other, so at most one is
				// open after a click.
				showMissionList = !showMissionList;
				showOptions = false;
				
				GUIAudio.Instance.PlayButtonClick();
			}
		}
		
		if (buttonsClickable) {
			Rect optionsButton = new Rect(512, 738, 70, 30);
			if (GUI.Button(optionsButton, "[Options]", smallStyle)) {
				showOptions = !showOptions;
				showMissionList = false;
				
				GUIAudio.Instance.PlayButtonClick();
			}
		}
		
		// Quit is hidden in web player builds.
		if (Application.platform != RuntimePlatform.WindowsWebPlayer && Application.platform != RuntimePlatform.OSXWebPlayer) {
			Rect quitPos = new Rect(974, 738, 40, 30);
			if (GUI.Button(quitPos,"[Quit]", smallStyle)) {
				Application.Quit();
			}
		}
		
		if (showOptions || showMissionList) {
			// Centres the background texture on the canvas centre (512, 384); the inner area below
			// leaves a 20-unit margin.
			Rect optionsPos = new Rect(512 - optionsBackground.width / 2, 384 - optionsBackground.height / 2, optionsBackground.width, optionsBackground.height);
			GUILayout.BeginArea(optionsPos, optionsBackground);
			
				Rect optionsContentPos = new Rect(20, 20, optionsBackground.width - 40, optionsBackground.height - 40);
				GUILayout.BeginArea(optionsContentPos);
					if (showOptions) {
						GUILayout.FlexibleSpace();
						
						string musicText = "On";
						if (music && !music.MusicOn()) {
							musicText = "Off";
						}
						GUILayout.BeginHorizontal();
							GUILayout.Label("Music:", GUILayout.Width(100));
							if (GUILayout.Button(musicText)) {
								GUIAudio.Instance.PlayButtonClick();
								
								if (music) {
									music.ToggleMusic();
								}
							}
						GUILayout.EndHorizontal();
						
						GUILayout.BeginHorizontal();
							// Shows volume on a 0 to 10 scale rounded up, so 0.55 reads "06".
							GUILayout.Label("Volume: " + Mathf.CeilToInt(AudioListener.volume * 10).ToString("00"), GUILayout.Width(100));
							// RepeatButton returns true on each GUI pass while held, so holding it
							// steps volume by 0.01 per pass; Clamp01 keeps it within 0 to 1.
							if (GUILayout.RepeatButton("-")) {
								AudioListener.volume = Mathf.Clamp01(AudioListener.volume - 0.01f);
							}
							if (GUILayout.RepeatButton("+")) {
								AudioListener.volume = Mathf.Clamp01(AudioListener.volume + 0.01f);
							}
						GUILayout.EndHorizontal();

						GUILayout.BeginHorizontal();
							GUILayout.Label("Quality: " + QualitySettings.currentLevel, GUILayout.Width(100));
							if (GUILayout.Button("-")) {
								GUIAudio.Instance.PlayButtonClick();
								
								QualitySettings.DecreaseLevel();
							}
							if (GUILayout.Button("+")) {
								GUIAudio.Instance.PlayButtonClick();
								
								QualitySettings.IncreaseLevel();
							}
						GUILayout.EndHorizontal();
						
						if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
							GUILayout.BeginHorizontal();
								GUILayout.Label("Player Size:", GUILayout.Width(100));
								if (GUILayout.Button("-")) {
									GUIAudio.Instance.PlayButtonClick();
									// Asks the page for a player size 10% smaller, clamped to the
									// min and max sizes: a width of 800 gives 720, and 600 stays
									// at 600.
									Application.ExternalCall(
										"shrinkPlayerSize",
										Mathf.Clamp(Screen.width * 0.9f, minWebplayerWidth, maxWebplayerWidth),
										Mathf.Clamp(Screen.height * 0.9f, minWebplayerHeight, maxWebplayerHeight)
									);
								}
								if (GUILayout.Button("+")) {
									GUIAudio.Instance.PlayButtonClick();
									// Same call with a 10% larger size: a width of 1000 gives
									// 1100, clamped to 1024.
									Application.ExternalCall(
										"shrinkPlayerSize",
										Mathf.Clamp(Screen.width * 1.1f, minWebplayerWidth, maxWebplayerWidth),
										Mathf.Clamp(Screen.height * 1.1f, minWebplayerHeight, maxWebplayerHeight)
									);
								}
							GUILayout.EndHorizontal();
						}
						else {
							// Outside the web player, a full-screen toggle takes the place of the
							// size buttons.
							GUILayout.BeginHorizontal();
								GUILayout.FlexibleSpace();
									string fullScreenText = "View Full Screen";
									if (Screen.fullScreen) {
										fullScreenText = "Exit Full Screen";
									}
									if (GUILayout.Button(fullScreenText)) {
										Screen.fullScreen = !Screen.fullScreen;
									}
								GUILayout.FlexibleSpace();
							GUILayout.EndHorizontal();
						}
						
						GUILayout.FlexibleSpace();
						GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
								if (GUILayout.Button("Close")) {
									GUIAudio.Instance.PlayButtonClick();
										
									showOptions = false;
								}
							GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();
					} else {
						GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
								GUILayout.Label("Available Missions");
							GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();
						
						int i = 0;
						foreach (string m in missionList) {
							i++;
							// Buttons are numbered from 1 in sorted order.
							if (GUILayout.Button(string.Format("{0}: {1}", i, m))) {
								showMissionList = false;
								// Closes the list first, then calls Zoom on the ClickZoom stored
								// for the chosen name.
								missions[m].Zoom();
							}
						}
						
						GUILayout.FlexibleSpace();
						GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
								if (GUILayout.Button("Close")) {
									GUIAudio.Instance.PlayButtonClick();
									
									showMissionList = false;
								}
							GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();
					}
				GUILayout.EndArea();
				
			GUILayout.EndArea();
		}
	}
	
	//Check for fullscreen toggle.
	void Update() {
		// F12 toggles full screen on any platform, even when the options panel is closed.
		if (Input.GetKeyDown(KeyCode.F12)) {
			Screen.fullScreen = !Screen.fullScreen;
		}
	}
	
	/// <summary>
	/// Unity calls this after a scene loads; it restarts the shared music source with planetMusic,
	/// looping, at a capped volume of 0.15.
	/// </summary>
	void OnLevelWasLoaded() {
		if (music) {
			music.audio.Stop();
			music.audio.clip = planetMusic;
			music.audio.maxVolume = 0.15f;
			music.audio.loop = true;
			music.audio.Play();
		}
	}
}
