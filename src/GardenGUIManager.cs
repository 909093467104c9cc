/*
 * Adds garden behaviour to the shared GUI manager. View changes stop tip clicking during popups,
 * draw trail maps and instructions on BeginRound and Overview and clear them on leaving, and
 * toggle the trails flag. OnGUI adds the instructions and a popup that shows the selected tip or a
 * form to post a new one. Closing the popup resets the form and returns to ExploreView.
 */
using UnityEngine;
using System.Collections.Generic;

public class GardenGUIManager : GUIManager {
	public Texture arrowTexture;

	private bool showAddTip;
	private bool playClick;
	private bool showTrails;

	private string enteredName = "";
	private string enteredTip = "";

	private Camera playerCam;

	private UserTip[] tips;
	private UserTipList tipsList;
	private ContentTrailManager contentTrailManager;
	private ContentTrailMap trailMap;

	private Tip selectedTip;

	private GUIStyle overviewLabelStyle;

	public Tip SelectedTip {
		set { selectedTip = value; }
	}

	protected override void ChangeIntoView(GameView changeTo) {
		base.ChangeIntoView(changeTo);
		switch(changeTo) {
		case GameView.PopupView:
			foreach (UserTip tip in tips) {
				tip.Clickable = false;
			}
			break;
		case GameView.BeginRound:
		case GameView.Overview:
			showOverviewAnalysis = true;
			showInstructions = true;
			// Trails already drawn are skipped, so entering Overview after BeginRound adds no
			// duplicate segments.
			trailMap.DrawMapsWithPrimitives();
			break;
		case GameView.TrailsView:
			showTrails = true;
			break;
		}
	}
	
	/// <summary>
	/// Unlike ChangeIntoView, this switches on currentView rather than changeTo; the BeginRound and
	/// Overview case undoes what entering those views set up.
	/// </summary>
	protected override void ChangeOutOfView(GameView changeTo) {
		base.ChangeOutOfView(changeTo);
		switch(currentView) {
		case GameView.PopupView:
			foreach (UserTip tip in tips) {
				tip.Clickable = true;
			}
			break;
		case GameView.BeginRound:
		case GameView.Overview:
			trailMap.ClearMaps();
			showOverviewAnalysis = false;
			showInstructions = false;
			break;
		case GameView.TrailsView:
			showTrails = false;
			break;
		}
	}

	protected override void Start() {
		chat = (ChatGUI)FindObjectOfType(typeof(ChatGUI));
		whosOnline = (WhosOnlineGUI)FindObjectOfType(typeof(WhosOnlineGUI));
		laptop = (Laptop)FindObjectOfType(typeof(Laptop));
		errorMessages = new List<string>();
		
		// Tips are gathered once here, so only these have Clickable toggled around the popup.
		tips = (UserTip[])FindObjectsOfType(typeof(UserTip));
		tipsList = (UserTipList)FindObjectOfType(typeof(UserTipList));
		contentTrailManager = (ContentTrailManager)FindObjectOfType(typeof(ContentTrailManager));
		trailMap = (ContentTrailMap)FindObjectOfType(typeof(ContentTrailMap));

		overviewLabelStyle = new GUIStyle();
		overviewLabelStyle.normal.textColor = new Color(1.0f, 0.58431375f, 0.07450981f);
		overviewLabelStyle.alignment = TextAnchor.MiddleCenter;
		overviewLabelStyle.font = messageFont;

		playerCam = player.GetComponentInChildren<Camera>();
	}
	
	/// <summary>
	/// Adds to the base views the instructions, and the popup of the selected tip with its form
	/// for adding a tip.
	/// </summary>
	protected override void OnGUI() {
		base.OnGUI();
		if (showInstructions) {
			GUI.Label(new Rect(112, 20, 800, 120), MissionStatus.Instance.Instructions(), overviewLabelStyle);
		}
		if (showPopup) {
			GUILayout.BeginArea(new Rect(312, 234, 400, 300));
			// Two modes: the add-tip form, or the selected tip, which must be set through
			// SelectedTip before the popup opens.
			if (showAddTip) {
				GUILayout.Label("Your name:");
				enteredName = GUILayout.TextField(enteredName);
				GUILayout.Label("Your tip:");
				enteredTip = GUILayout.TextField(enteredTip);
				if (LayoutButton("Post Tip")) {
					tipsList.PostNewTip(enteredName, enteredTip);
					ClosePopup();
				}
			} else {
				GUILayout.Label("From: " + selectedTip.fromName);
				GUILayout.Label(selectedTip.text);
				if (LayoutButton("Add a Tip")) {
					showAddTip = true;
				}
			}
			if (LayoutButton("Close")) {
				ClosePopup();
			}
			GUILayout.EndArea();
		}
		// ClosePopup only sets the flag; the sound plays here at the end of the same pass.
		if (playClick) {
			playClick = false;
			GUIAudio.Instance.PlayButtonClick();
		}
	}

	private void ClosePopup() {
		showAddTip = false;
		enteredName = "";
		enteredTip = "";
		
		ChangeView(GameView.ExploreView);
		playClick = true;
	}
}
