/*
 * Shows a centred instructions panel at start and calls DisableMovement on the object tagged
 * Player. The Start button calls EnableMovement and destroys this object.
 */
using UnityEngine;

public class WhatToDo : MonoBehaviour {

	public Texture instructionsBackground;
	
	private GameObject player;
	private bool showInstructions;

	void Awake() {
		player = GameObject.FindWithTag("Player");
	}
	
	void Start() {
		ShowInstructions();
	}
	
	public void ShowInstructions() {
		player.SendMessage("DisableMovement");
		showInstructions = true;
	}
	
	void OnGUI() {
		if (showInstructions) {
			// Centres the texture-sized area: with a 400-pixel texture on a 1024-pixel screen, x =
			// 512 - 200 = 312.
			Rect background = new Rect(Screen.width / 2 - instructionsBackground.width / 2, Screen.height / 2 - instructionsBackground.height / 2, instructionsBackground.width, instructionsBackground.height);
			GUILayout.BeginArea(background, instructionsBackground);
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			GUILayout.Space(20);
			GUILayout.Label("Click on the lights to access content");
			GUILayout.Space(20);
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			GUILayout.Space(20);
			if (GUILayout.Button("Start")) {
				player.SendMessage("EnableMovement");
				// Destroying the object ends OnGUI, so the panel is never drawn again.
				Destroy(this.gameObject);
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
			GUILayout.EndArea();
		}
	}
}
