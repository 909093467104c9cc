/*
 * Draws the garden's bottom dock with Info, Chat, Twitter and Laptop buttons and a logo, laid out
 * on a virtual 1024 by 768 screen scaled to the real one. Each button switches between its view
 * and ExploreView through GUIManager.Instance, and Info also steps out of BeginRound. A hovered
 * control's tooltip is drawn beside its button, and one click sound plays at the end if any button
 * was pressed.
 */
using UnityEngine;

public class GardenHUD : HUDScript {
	protected override void OnGUI() {
		Vector3 translation = Vector3.zero;
		Quaternion rotation = Quaternion.identity;
		// Rectangles below are in 1024x768 units; on a 2048x1536 screen both scales are 2, so the
		// dock centre at x 512 lands at 1024.
		Vector3 scale = new Vector3((float) Screen.width/1024, (float) Screen.height/768, 1);

		GUI.matrix = Matrix4x4.TRS (translation, rotation, scale);
		
		const bool disabled = false;
		const bool enabled = true;

		// Control index needs to be set zero because it's used for id
		controlIndex = 0;

		int buttonWidth = 55;
		int buttonHeight = 50;
		
		// The logo sits in the bottom-left corner.
		Rect g2g3Logo = new Rect(0, 768 - poweredByG2G3Texture.height, poweredByG2G3Texture.width, poweredByG2G3Texture.height);
		
		// The dock is centred on x 512 and sunk 13 units below the bottom edge; the buttons sit at
		// fixed offsets inside it.
		Rect bottomDock = new Rect(512 - bottomDockTexture.width/2, 768 - bottomDockTexture.height + 13,
		                           bottomDockTexture.width, bottomDockTexture.height);
		ignoreRect = bottomDock;

		Rect infoButton = new Rect(bottomDock.xMin + 29, bottomDock.yMin + 24,
		                           buttonWidth, buttonHeight);
		Rect chatButton = new Rect(bottomDock.xMin + 106, bottomDock.yMin + 24,
		                           buttonWidth, buttonHeight);
		Rect twitterButton = new Rect(bottomDock.xMin + 187, bottomDock.yMin + 24,
		                              buttonWidth, buttonHeight);
		Rect laptopButton = new Rect(bottomDock.xMin + 264, bottomDock.yMin + 24,
		                             buttonWidth, buttonHeight);
		
		Texture(bottomDock, bottomDockTexture);
		
		Texture(g2g3Logo, poweredByG2G3Texture);
		
		bool playClick = false;
		
		// Info
		if (Lozenge(infoButton, null, "Info")) {
			// Both constants make this condition true, so every click acts.
			if (enabled && !disabled) {
				// From BeginRound one click passes through Overview into ExploreView; otherwise
				// Info flips between Overview and ExploreView.
				if(GUIManager.Instance.CurrentView == GameView.BeginRound) {
					GUIManager.Instance.ChangeView(GameView.Overview);
					GUIManager.Instance.ChangeView(GameView.ExploreView);
				} else if(GUIManager.Instance.CurrentView == GameView.Overview) {
					GUIManager.Instance.ChangeView(GameView.ExploreView);
				} else {
					GUIManager.Instance.ChangeView(GameView.Overview);
				}
				playClick = true;
			}
		}
		
		// Laptop
		if (Lozenge(laptopButton, null, "Laptop")) {
			if (enabled && !disabled) {
				if(GUIManager.Instance.CurrentView == GameView.LaptopView) {
					GUIManager.Instance.ChangeView(GameView.ExploreView);
				} else {
					GUIManager.Instance.ChangeView(GameView.LaptopView);
				}
				playClick = true;
			}
		}
		
		// Twitter
		if (Lozenge(twitterButton, null, "Twitter")) {
			if (enabled && !disabled) {
				if(GUIManager.Instance.CurrentView == GameView.TwitterView) {
					GUIManager.Instance.ChangeView(GameView.ExploreView);
				} else {
					GUIManager.Instance.ChangeView(GameView.TwitterView);
				}
				playClick = true;
			}
		}

		// Chat
		if (Lozenge(chatButton, null, "Chat")) {
			if (enabled && !disabled) {
				Debug.Log("chat clicked");
				if(GUIManager.Instance.CurrentView == GameView.ChatView) {
					GUIManager.Instance.ChangeView(GameView.ExploreView);
				} else {
					GUIManager.Instance.ChangeView(GameView.ChatView);
				}
				playClick = true;
			}
		}

		// GUI.tooltip holds the key to the hovered control's Tooltip in controlIndexToToolTip.
		if (!string.IsNullOrEmpty(GUI.tooltip)) {
			GUI.depth = 0;

			Tooltip tip = controlIndexToToolTip[GUI.tooltip];
			int width = 300;
			if (tip.Width == TooltipWidth.Wide) {
				width = 500;
			}
			int height = 30;

			Rect tooltipRect;
			// The box is placed against the parent rectangle and centred on the other axis; Right
			// with parent y from 700 to 750 puts x at the parent's right edge and y at
			// (700+750-30)/2 = 710.
			switch (tip.Location) {
			case TooltipLocation.Right:
				tooltipRect = new Rect(tip.ParentLocation.xMax, (tip.ParentLocation.yMin + tip.ParentLocation.yMax - height) / 2, width, height);
				break;
			case TooltipLocation.Left:
				tooltipRect = new Rect(tip.ParentLocation.xMin - width, (tip.ParentLocation.yMin + tip.ParentLocation.yMax - height) / 2, width, height);
				break;
			case TooltipLocation.Above:
				tooltipRect = new Rect((tip.ParentLocation.xMin + tip.ParentLocation.xMax - width) / 2, tip.ParentLocation.yMin - height, width, height);
				break;
			case TooltipLocation.Below:
			default:
				tooltipRect = new Rect((tip.ParentLocation.xMin + tip.ParentLocation.xMax - width) / 2, tip.ParentLocation.yMax, width, height);
				break;
			}

			// Background texture first, then the black text over it at depth -1; colours return to
			// white afterwards for later GUI code.
			style.alignment = TextAnchor.UpperLeft;
			GUI.contentColor = Color.white;
			GUI.backgroundColor = Color.white;
			if (tip.Width == TooltipWidth.Wide) {
				GUI.Label(tooltipRect, wideTooltipTexture, style);
			} else {
				GUI.Label(tooltipRect, tooltipTexture, style);

			}

			GUI.depth = -1;
			
			style.alignment = TextAnchor.MiddleCenter;
			GUI.contentColor = Color.black;
			GUI.backgroundColor = Color.white;
			GUI.Label(tooltipRect, tip.Text, style);
			
			GUI.contentColor = Color.white;
			GUI.backgroundColor = Color.white;
		}
		
		// Play sound after rest of OnGui has finished so that matrices no longer affected.
		if (playClick)
			GUIAudio.Instance.PlayButtonClick();
	}
}
