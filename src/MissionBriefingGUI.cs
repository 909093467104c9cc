/*
 * Draws a sticky-note briefing panel with immediate-mode GUI: it can first ask whether to load a
 * saved game, then types the briefing one character at a time, keeps the last two finished lines
 * on screen, and offers Start Mission or Replay Briefing. PlayBriefing is the entry point; it
 * enables the component and either shows the load prompt or starts TypeBriefing. Start Mission
 * hides the panel and runs a two-phase camera fly-through on PopupCamera's state, then hands
 * control to the player camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class MissionBriefingGUI : MonoBehaviour
{
	public Texture guiBackground;
	private string briefingText;
	public string BriefingText {
		set {
			briefingText = value;
		}
	}	
	private string typingMessage;
	private float typingPause = 0.1f;
	private float briefingDelay = 1.5f;
	private List<string> briefingLines = new List<string>();
	private int maxLinesDisplayed = 2;
	private bool showButtons;
	private bool showLoadSavedGame;
	private bool loadingSavedGame;
	
	private Camera playerCam;
	private Camera dcCamera;
	private Camera startPointCamera;
	
	private GameObject briefingScreen;
	
	void Start() {
		briefingScreen = GameObject.Find ("MissionBriefingScreen");
		dcCamera = GameObject.Find ("DatacenterCamera").GetComponent<Camera>();
		// For example, a screen mesh 4 wide and 3 high gives an aspect of about 1.33.
		dcCamera.aspect = briefingScreen.renderer.bounds.size.x / briefingScreen.renderer.bounds.size.y; // fov is always relative to the vertical
		playerCam = GameObject.FindWithTag("Player").GetComponentInChildren<Camera>();
		startPointCamera = GameObject.Find ("StartPointCamera").GetComponent<Camera>();
		// The start point camera only renders during the first phase of the fly-through.
		startPointCamera.enabled = false;
	}
	private void OnGUI() {
		
		#region Make our continue button scaled relative to the current resolution.
		Vector3 pos = Vector3.zero;
		Quaternion q = Quaternion.identity;
		// All GUI rects below are laid out in a virtual 1024 by 768 space; at 1920 by 1080 this
		// scale is 1.875 by 1.40625.
		Vector3 scale = new Vector3(Screen.width / 1024f, Screen.height / 768f, 1);
		GUI.matrix = Matrix4x4.TRS(pos, q, scale);
		#endregion
		
		// The panel is centred horizontally, and its top edge sits half the texture height plus 50
		// above the bottom of the virtual screen.
		Rect stickyNoteSize = new Rect (
			512 - guiBackground.width/2, 
			768 - guiBackground.height/2 - 50, 
			guiBackground.width, 
			guiBackground.height);
		
		GUILayout.BeginArea(stickyNoteSize, guiBackground);
		
		Rect textArea = new Rect (20, 40, (guiBackground.width - 40), (guiBackground.height - 60));
		
		GUILayout.BeginArea (textArea);
		// The speaker label is hidden during the load prompt and while loading.
		if (!showLoadSavedGame && !loadingSavedGame) {
			Rect label = new Rect (0, 0, 100, (guiBackground.height - 60));
			GUILayout.BeginArea (label);
			GUILayout.Label ("Mrs Manager:");
			GUILayout.EndArea ();
		}

		// The text column starts at 100, just right of the 100-wide label area.
		Rect text = new Rect (100, 0, guiBackground.width - 140, (guiBackground.height - 60));
		GUILayout.BeginArea(text);
		
		if (showLoadSavedGame) {
			GUILayout.Label ("Load Saved Game?");
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Yes")) {
				// Nothing in this class clears this flag, so "Loading..." stays on screen from
				// here on.
				loadingSavedGame = true;
				showLoadSavedGame = false;
				MissionStatus.Instance.LoadSavedGame();
			}
			
			GUILayout.Space(5);
			
			if (GUILayout.Button("No")) {
				showLoadSavedGame = false;
				PlayBriefing(false);
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		else if (loadingSavedGame) {
			GUILayout.Label ("Loading...");
		}
		else {
			foreach (string line in briefingLines) {
				GUILayout.Label(line);
			}
			
			if (showButtons) {
				GUILayout.BeginHorizontal();
				if (GUILayout.Button("Start Mission")) {
					// Disabling the component stops OnGUI, so the panel disappears while the
					// fly-through runs.
					enabled = false;
					StartCoroutine(MissionStartCameraFlyThrough());
				}
				
				GUILayout.Space(5);
				
				if (GUILayout.Button("Replay Briefing")) {
					PlayBriefing(false);
				}
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			}
			// The line still being typed appears below the finished lines.
			GUILayout.Label(typingMessage);
		}

		
		
		// These three calls close the text, textArea and sticky-note areas; the label area is
		// closed inside its own branch.
		GUILayout.EndArea();
		GUILayout.EndArea();
		GUILayout.EndArea();
	}
	
	public void PlayBriefing(bool askLoadSaved) {
		showButtons = false;
		// Re-enables OnGUI in case Start Mission disabled it.
		enabled = true;
		briefingLines.Clear ();
		if (askLoadSaved) {
			showLoadSavedGame = true;
		}
		else {
			StartCoroutine(TypeBriefing());
		}
	}
	
	IEnumerator TypeBriefing() {
		yield return new WaitForSeconds(briefingDelay);
		// BriefingText must be set before this point; each newline-separated line is typed in
		// turn, and each TypeLine finishes before the next starts.
		string[] lines = briefingText.Split('\n');
		for (int i = 0; i < lines.Length; i++) {
			yield return StartCoroutine(TypeLine(lines[i]));
		}
		showButtons = true;	
	}
	
	IEnumerator TypeLine(string line) {
		for(int charCounter = 0; charCounter < line.Length; charCounter++) {
			// Each character waits typingPause, so a 30-character line takes about 3 seconds plus
			// one final pause.
			typingMessage += line[charCounter];
			yield return new WaitForSeconds(typingPause);
		}
		briefingLines.Add(typingMessage);
		// Only the newest two finished lines are kept; adding a third drops the oldest.
		if (briefingLines.Count > maxLinesDisplayed) {
			briefingLines.RemoveAt(0);
		}
		typingMessage = "";
		yield return new WaitForSeconds (typingPause);
	}
	
	
	#region NICE ANIMATION
	IEnumerator MissionStartCameraFlyThrough() {
		float delta = 0;
		CameraState end = PlayerHolder.GetCameraStateFromCamera(startPointCamera);
		CameraState cut = PopupCamera.Instance.CamState;
		CameraState start = PlayerHolder.GetCameraStateFromCamera(dcCamera);
		
		playerCam.enabled = false;
		dcCamera.enabled = false;
		
		startPointCamera.enabled = true;
		
		while (delta < 1)
		{
			// As delta runs from 0 to 1, the sine argument sweeps 0 to 5π/2, so the sine reaches 1
			// at 0.2, -1 at 0.6 and 1 again at 1. The cubic ease maps 1 to 1 and -1 to -7, so the
			// factor swings well past cut before settling on end, over about one second.
			double curve = Math.Sin(delta * (5.0 * Math.PI / 2.0));
			curve = (float)(1.0 - Math.Pow(1.0 - curve, 3));
			PopupCamera.Instance.CamState = CameraState.Interpolate(cut, end, (float)curve);
			delta += Time.deltaTime;
			yield return null;
		}

		startPointCamera.enabled = false;

		// Speed scales with the aspect ratio: at 16:9 delta rises about 5.33 per second, a phase
		// of roughly 0.19 seconds, and at 4:3 it rises 4 per second, or 0.25 seconds.
		for (delta = 0; delta < 1; delta += Time.deltaTime * (3f * Screen.width/Screen.height)) {
			PopupCamera.Instance.CamState = CameraState.Interpolate(end, start, delta);
			yield return null;
		}
		
		dcCamera.enabled = false;
		playerCam.enabled = true;
		
		PopupCamera.Instance.TransitionState = TransitionState.Transitioning;
	}
	#endregion	
}
