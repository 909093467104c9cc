/*
 * Draws the in-game HUD each GUI pass on a virtual 1024x768 canvas that is scaled to the real
 * screen. Every rectangle is placed relative to the side dock, the map frame or the bottom dock,
 * so moving one of these shifts the controls placed on it. Clicks on the lozenge buttons switch
 * views through GUIManager, or pause or advance the round through MissionStatus. After the
 * controls, the tooltip for GUI.tooltip is looked up in controlIndexToToolTip and drawn beside its
 * control, and a click sound plays if a flagged button was pressed.
 */
using UnityEngine;


public class SmarterBuildingHUD : HUDScript {
	protected override void OnGUI() {
		Vector3 pos = Vector3.zero;
		Quaternion rot = Quaternion.identity;
		// All layout numbers below are in 1024x768 units; on a 2048x1536 screen the scale is (2,
		// 2), so a control at x 233 draws at pixel 466.
		Vector3 scale = new Vector3(Screen.width / 1024.0f, Screen.height / 768.0f, 1.0f);
		GUI.matrix = Matrix4x4.TRS(pos, rot, scale);

		bool paused = MissionStatus.Instance.IsPaused;
		bool roundStarted = MissionStatus.Instance.RoundPhase != RoundPhase.Setup;
		bool buttonClicked = false;

		// Reset at the start of every pass, before any control is drawn.
		controlIndex = 0;

		float markerSize = 75.0f;
		float columnHeight = 100.0f;

		int buttonWidth = 55;
		int buttonHeight = 50;

		int watchWidth = 96;
		int watchHeight = 96;

		// Bounds for the sidebar
		Rect sideDock		= new Rect(-20, 14, 233, 722);		

		// The map frame
		Rect mapFrame = new Rect(712, 610.5f, 307.0f, 153.5f);
		// Grows the frame 4 units left and 3 up (moving xMin and yMin also grows the size), then
		// 4 right and 3 down, so it overhangs the map by 4 on the sides and 3 top and bottom.
		mapFrame.xMin -= 4.0f;
		mapFrame.yMin -= 3.0f;
		mapFrame.width += 4.0f;
		mapFrame.height += 3.0f;

		// The powered-by texture
		Rect poweredByVELVEREN = new Rect(0.0f, 768 - poweredByG2G3Texture.height, poweredByG2G3Texture.width, poweredByG2G3Texture.height);

		int bottomDockWidth = 455;
		int bottomDockHeight = 128;

		// Bottom dock, centred between the side dock and the map frame
		Rect bottomDock		= new Rect(sideDock.xMax + (mapFrame.xMin - sideDock.xMax - bottomDockWidth) / 2, 768 - bottomDockHeight + 8, bottomDockWidth, bottomDockHeight);
			
		// Refreshed every pass from the bottom dock; the click handler in this document ignores
		// world clicks for which hud.InIgnoreRect holds.
		ignoreRect = bottomDock;

		
		// Round timer
		Rect roundTimer	= new Rect(995.0f - markerSize, 14, markerSize, columnHeight);

		// Help button
		Rect helpButton		= new Rect(bottomDock.xMin + 34, bottomDock.yMin + 34, buttonWidth, buttonHeight);

		// Chat button
		Rect chatButton		= new Rect(bottomDock.xMin + 103, bottomDock.yMin + 34, buttonWidth, buttonHeight);

		// Twitter button
		Rect twitterButton	= new Rect(bottomDock.xMin + 173, bottomDock.yMin + 34, buttonWidth, buttonHeight);

		// Laptop button
		Rect laptopButton	= new Rect(bottomDock.xMin + 243, bottomDock.yMin + 34, buttonWidth, buttonHeight);

		// Toggle button
		Rect toggleRect = new Rect(bottomDock.xMin + 360, bottomDock.yMin + 20, 76, 76);

		// Start button
		Rect startButton = new Rect(bottomDock.xMin + 309, bottomDock.yMin + 18, 35, 30);
		
		// Pause button
		Rect pauseButton = new Rect(bottomDock.xMin + 309, bottomDock.yMin + 70, 35, 30);		
		
		// Power Section (widget + other stuff)
		Rect powerCap = new Rect(sideDock.xMin + 46, sideDock.yMin + 215, 68, 90);

		// Sits near the foot of the side dock: y = 14 + 620 = 634, so its 96-unit height ends at
		// 730.
		Rect watch = new Rect(sideDock.xMin + 30, sideDock.yMin + 620, watchWidth, watchHeight);
		
		//////////////////////////////////////////////////
		// Actual drawing code
		
		Texture(sideDock, sideDockTexture);
		Texture(bottomDock, bottomDockTexture);
		Texture(poweredByVELVEREN, poweredByG2G3Texture);

		// The map frame is drawn only while the overview camera's object is active and the ops
		// screen is not the current view.
		if (CameraSwitcher.Instance.overviewCamera.gameObject.active && GUIManager.Instance.CurrentView != GameView.OpsScreenView) {
			Texture(mapFrame, mapFrameTexture);
		}

		// Round Timer

		if (Lozenge (roundTimer, timerTexture, "Remaining time", HUDScript.TooltipLocation.Left, timer.TimeLeft)) {
		}

		// One rectangle serves two buttons. In the overview it is labelled "Normal view" and
		// returns to ExploreView; otherwise it is labelled "Analysis view", plays the transition
		// clip and opens Overview. Neither sets buttonClicked, so no click sound plays.
		if (CameraSwitcher.Instance.IsInOverview()) {
			if (Lozenge(toggleRect, null, "Normal view", HUDScript.TooltipLocation.Above)) {
				if (roundStarted && !paused) {
					GUIManager.Instance.ChangeView(GameView.ExploreView);
				}
			}
		} else {
			if (Lozenge(toggleRect, null, "Analysis view", HUDScript.TooltipLocation.Above)) {
				if (roundStarted && !paused) {
					GUIAudio.Instance.PlayTransitionClip();
					GUIManager.Instance.ChangeView(GameView.Overview);
				}
			}
		}

		// Help button
		if (Lozenge(helpButton, null, "Help", HUDScript.TooltipLocation.Above)) {
			// Like the Twitter and Chat buttons, Help toggles between its own view and
			// ExploreView, and only once the round has left Setup and is not paused.
			if (roundStarted && !paused) {
				if (GUIManager.Instance.CurrentView == GameView.InstructionsView) {
					GUIManager.Instance.ChangeView(GameView.ExploreView);
				}
				else {
					GUIManager.Instance.ChangeView(GameView.InstructionsView);
				}
				buttonClicked = true;
			}
		}

		// Laptop button
		if (Lozenge(laptopButton, null, "Laptop", HUDScript.TooltipLocation.Above)) {
			if (roundStarted && !paused) {
				if (GUIManager.Instance.CurrentView == GameView.LaptopView) {
					GUIManager.Instance.ChangeView(GameView.ExploreView);
				}
				else {
					// Any open view is first replaced by ExploreView before LaptopView is opened.
					// A click also stops the laptop flash.
					GUIManager.Instance.ChangeView(GameView.ExploreView);
					GUIManager.Instance.ChangeView(GameView.LaptopView);
				}
				buttonClicked = true;
				flashLaptopButton = false;
			}
		}

		// Twitter button
		if (Lozenge(twitterButton, null, "Twitter", HUDScript.TooltipLocation.Above)) {
			if (roundStarted && !paused) {
				if (GUIManager.Instance.CurrentView == GameView.TwitterView) {
					GUIManager.Instance.ChangeView(GameView.ExploreView);
				}
				else {
					GUIManager.Instance.ChangeView(GameView.TwitterView);
				}
				buttonClicked = true;
			}
		}

		// Chat button
		if (Lozenge(chatButton, null, "Chat", HUDScript.TooltipLocation.Above)) {
			if (roundStarted && !paused) {
				if (GUIManager.Instance.CurrentView == GameView.ChatView) {
					GUIManager.Instance.ChangeView(GameView.ExploreView);
				}
				else {
					GUIManager.Instance.ChangeView(GameView.ChatView);
				}
				buttonClicked = true;
			}
		}

		// Start button
		if (Lozenge(startButton, null, "Play", HUDScript.TooltipLocation.Above)) {
			// Three cases: in the Setup phase the phase is ended with EndPhase(true); once the
			// round has started and is paused, Pause() is called; while the round runs nothing
			// happens except that flashStartButton is cleared.
			if (paused && roundStarted != false) {
				MissionStatus.Instance.Pause();
			} else if (!roundStarted) {
				MissionStatus.Instance.EndPhase(true);
			}
			flashStartButton = false;
		}

		// Pause button
		if (Lozenge(pauseButton, null, "Pause", HUDScript.TooltipLocation.Below)) {
			// Pause() is called only when the round has started and is not paused, but
			// buttonClicked is set on every click, so the sound plays even when nothing changed.
			if (!paused) {
				if (roundStarted) {
					MissionStatus.Instance.Pause();
				}
			}
			buttonClicked = true;
		}

		// Power consumption
		float targetPower = ((SmarterBuildingMissionStatus)MissionStatus.Instance).TargetPower;
		// Both the target and the usage are multiplied by 1000 before formatting: TargetPower 250
		// reaches FormatWattage as 250000. The gauge gets the current usage, the initial usage and
		// the target.
		if (TargetedLozenge(powerCap, null, ((SmarterBuildingMissionStatus)MissionStatus.Instance).PowerUsage, ((SmarterBuildingMissionStatus)MissionStatus.Instance).InitialPower, targetPower, string.Format("Power Consumption (target {0})", Formatter.FormatWattage(targetPower * 1000.0f)), HUDScript.TooltipLocation.Right, Formatter.FormatWattage(((SmarterBuildingMissionStatus)MissionStatus.Instance).PowerUsage * 1000.0f))) {

		}

		// The flash overlays are drawn after the buttons so they sit on top. The start flash
		// starts 18 left of and 14 above the button and is 11 smaller than its texture in each
		// direction.
		if (flashStartVisible) {
			Rect flashStartArea = new Rect(startButton.x - 18, startButton.y - 14, flashingStartTexture.width - 11, flashingStartTexture.height - 11);
			Texture(flashStartArea, flashingStartTexture);
		}
		
		if (flashLaptopVisible) {
			Rect flashLaptopArea = new Rect(laptopButton.x - 12, laptopButton.y - 8, flashingLaptopTexture.width - 12, flashingLaptopTexture.height - 12);
			Texture(flashLaptopArea, flashingLaptopTexture);
		}

		// The face comes from GetEmotion on the fixed stage, and the score text always reads
		// "Level Score: 0".
		Lozenge(watch, GetEmotion(GetStage()), string.Format("Level Score: {0}", 0), HUDScript.TooltipLocation.Right);

		// The tooltip rectangle is 30 high and 300 wide (500 when Wide). It is placed on the
		// requested side of the control's rectangle and centred along that side. Example: the Help
		// button at (267, 682, 55, 50) with Above gives x = (267 + 322 - 300) / 2 = 144.5 and y =
		// 682 - 30 = 652.
		if (!string.IsNullOrEmpty(GUI.tooltip)) {
			GUI.depth = 0;
			Tooltip t = controlIndexToToolTip[GUI.tooltip];
			int tooltipWidth = 300;
			if (t.Width == HUDScript.TooltipWidth.Wide) {
				tooltipWidth = 500;
			}
			int tooltipHeight = 30;
			Rect tooltipRect;
			switch (t.Location) {
			case HUDScript.TooltipLocation.Right:
				tooltipRect = new Rect(t.ParentLocation.xMax, (t.ParentLocation.yMin + t.ParentLocation.yMax - tooltipHeight) / 2, tooltipWidth, tooltipHeight);
				break;
			case HUDScript.TooltipLocation.Left:
				tooltipRect = new Rect(t.ParentLocation.xMin - tooltipWidth, (t.ParentLocation.yMin + t.ParentLocation.yMax - tooltipHeight) / 2, tooltipWidth, tooltipHeight);
				break;
			case HUDScript.TooltipLocation.Above:
				tooltipRect = new Rect((t.ParentLocation.xMin + t.ParentLocation.xMax - tooltipWidth) / 2, t.ParentLocation.yMin - tooltipHeight, tooltipWidth, tooltipHeight);
				break;
			case HUDScript.TooltipLocation.Below:
			default:
				tooltipRect = new Rect((t.ParentLocation.xMin + t.ParentLocation.xMax - tooltipWidth) / 2, t.ParentLocation.yMax, tooltipWidth, tooltipHeight);
				break;
			}
			// The background texture is drawn first. The text is then drawn centred in black over
			// the same rectangle, and the colours are reset to white so later GUI drawing is
			// unaffected.
			style.alignment = TextAnchor.UpperLeft;
			GUI.contentColor = Color.white;
			GUI.backgroundColor = Color.white;
			if (t.Width == HUDScript.TooltipWidth.Wide) {
				GUI.Label(tooltipRect, wideTooltipTexture, style);
			} else {
				GUI.Label(tooltipRect, tooltipTexture, style);
			}
			GUI.depth = -1;
			style.alignment = TextAnchor.MiddleCenter;
			GUI.contentColor = Color.black;
			GUI.backgroundColor = Color.white;
			GUI.Label(tooltipRect, t.Text, style);
			GUI.contentColor = Color.white;
			GUI.backgroundColor = Color.white;
		}

		// Set only by the Help, Laptop, Twitter, Chat and Pause buttons.
		if (buttonClicked) {
			GUIAudio.Instance.PlayButtonClick();
		}
	}	

	// For watch texture
	protected override int GetStage() {
		// Constant stage, so the watch always shows the same face.
		return 1;
	}
}
