/*
 * Draws a laptop overlay for the server-room mission and the content of its window. OnGUI scales
 * the GUI to a 1024x768 layout, draws a four-piece frame while windowOpen is set, choosing the
 * Round3 texture set in the PrivateCloud round, and runs per-round cleanup when the close button
 * is pressed. LaptopWindow takes a window id and fills the window from the current view and round:
 * collected cabinets to discard or consolidate in Consolidation, collected apps to send to the
 * grid in Virtualization, and grid controls in GridView. The grid reference these branches use is
 * looked up once in Start.
 */
using UnityEngine;
using Game;
using static Game.NetworkModel;

public class Laptop : MonoBehaviour {

	#region UI Variables
	public Rect windowRect;
	#endregion

	#region GUI Textures
	public Texture closeButtonTexture;
	public Rect closeButtonRectangle;
	public Texture tivoliTopTexture;
	public Texture tivoliLeftTexture;
	public Texture tivoliRightTexture;
	public Texture tivoliBottomTexture;
	
	public Texture tivoliTopRound3Texture;
	public Texture tivoliLeftRound3Texture;
	public Texture tivoliRightRound3Texture;
	public Texture tivoliBottomRound3Texture;

	#endregion
	
	#region Variables
	public bool windowOpen = false;
	
	private NPC npc;

	private GridLayout grid;
	#endregion

	protected virtual void Start()
	{
		// The grid is looked up only when the round at Start is Virtualization; in every other
		// round the field stays null.
		if((MissionStatus.Instance as ServerRoomMissionStatus).round == ServerRoomLevel.Virtualization)
		{
			this.grid = (GridLayout)FindObjectOfType(typeof(GridLayout));
		}
	}
	
	#region UI
	
	protected virtual void OnGUI()
	{
		Vector3 translation = Vector3.zero;
		Quaternion rotation = Quaternion.identity;
		// All rectangles below are in 1024x768 units and this matrix stretches them to the real
		// screen, e.g. 1920x1080 gives scale factors 1.875 and 1.40625.
		Vector3 scaling = new Vector3((float)Screen.width / 1024.0f, (float)Screen.height / 768.0f, 1.0f);	
		GUI.matrix = Matrix4x4.TRS(translation, rotation, scaling);
		
		if(windowOpen){
			if((MissionStatus.Instance as ServerRoomMissionStatus).round != ServerRoomLevel.PrivateCloud){
				float yOffset = 10f;
	        // The top piece is centred on x = 512, the middle of the 1024-wide layout; texture
	        // widths are ints, so width/2 truncates.
	        Rect tivoliTopRect = new Rect(512-tivoliTopTexture.width/2, yOffset, tivoliTopTexture.width, tivoliTopTexture.height);
	        GUI.Label(tivoliTopRect, tivoliTopTexture, new GUIStyle());
		    // Moving yOffset down by the top piece's height puts both side pieces directly under
		    // it.
		    yOffset += (float)tivoliTopTexture.height;
		    // The left piece uses the top texture's width, so its left edge lines up with the top
		    // piece's left edge, e.g. top width 600 gives x = 212.
		    Rect tivoliLeftRect = new Rect(512-tivoliTopTexture.width/2, yOffset, tivoliLeftTexture.width, tivoliLeftTexture.height);
			GUI.Label(tivoliLeftRect, tivoliLeftTexture, new GUIStyle());
			// The right piece's right edge lines up one pixel past the top piece's right edge,
			// e.g. top width 600 and right width 50 give x = 512 + 300 - 50 + 1 = 763.
			Rect tivoliRightRect = new Rect(512+tivoliTopTexture.width/2-tivoliRightTexture.width+1, yOffset, tivoliRightTexture.width, tivoliRightTexture.height);
			GUI.Label(tivoliRightRect, tivoliRightTexture, new GUIStyle());	
			// The bottom piece is placed under the right side piece, so it is the right texture's
			// height that counts here.
			yOffset += (float)tivoliRightTexture.height;
			Rect tivoliBottomRect = new Rect(512-tivoliBottomTexture.width/2, yOffset, tivoliBottomTexture.width, tivoliBottomTexture.height);
			GUI.Label(tivoliBottomRect, tivoliBottomTexture, new GUIStyle());
			}else{
				// Only the PrivateCloud branch sets a depth; a higher value draws this GUI behind
				// GUI with lower depth.
				GUI.depth = 10;
				float yOffset = 10f;
		        Rect tivoliTopRect = new Rect(512-tivoliTopRound3Texture.width/2, yOffset, tivoliTopRound3Texture.width, tivoliTopRound3Texture.height);
		        GUI.Label(tivoliTopRect, tivoliTopRound3Texture, new GUIStyle());
			    yOffset += (float)tivoliTopRound3Texture.height;
			    Rect tivoliLeftRect = new Rect(512-tivoliTopRound3Texture.width/2, yOffset, tivoliLeftRound3Texture.width, tivoliLeftRound3Texture.height);
				GUI.Label(tivoliLeftRect, tivoliLeftRound3Texture, new GUIStyle());
				Rect tivoliRightRect = new Rect(512+tivoliTopRound3Texture.width/2-tivoliRightRound3Texture.width+1, yOffset, tivoliRightRound3Texture.width, tivoliRightRound3Texture.height);
				GUI.Label(tivoliRightRect, tivoliRightRound3Texture, new GUIStyle());	
				yOffset += (float)tivoliRightRound3Texture.height;
				Rect tivoliBottomRect = new Rect(512-tivoliBottomRound3Texture.width/2, yOffset, tivoliBottomRound3Texture.width, tivoliBottomRound3Texture.height);
				GUI.Label(tivoliBottomRect, tivoliBottomRound3Texture, new GUIStyle());
			}
			
			if(GUIManager.Instance.Button(closeButtonRectangle,closeButtonTexture,new GUIStyle()))
			{
				// In rounds other than Consolidation and Virtualization the switch matches
				// nothing, so the button only plays the click sound and the view does not change.
				if(MissionStatus.Instance as ServerRoomMissionStatus)
				{
					switch ((MissionStatus.Instance as ServerRoomMissionStatus).round) {
					case ServerRoomLevel.Consolidation:
						GUIManager.Instance.ChangeView (GameView.ExploreView);
						OverviewAnalysisGUI.Instance.UpdateHighlights ();
						break;
					case ServerRoomLevel.Virtualization:
						// The grid is cleared before leaving, so the next visit starts with an
						// empty grid.
						grid.ClearGrid ();
						GUIManager.Instance.ChangeView (GameView.ExploreView);
						break;
					}
				}
				else
				{
					GUIManager.Instance.ChangeView (GameView.ExploreView);
				}

				// The click sound plays on every press, whichever branch ran.
				GUIAudio.Instance.PlayButtonClick();
			}
		}
	}
	
	public virtual void LaptopWindow(int windowId)
	{

		int xOffset = 20;
		bool didPlaySound = false;
		// Labels and buttons start black; the cabinet loop switches to white for its labels and
		// back to black for its buttons.
		GUI.contentColor = Color.black;

		if (GUIManager.Instance.CurrentView == GameView.LaptopView)
		{
			// The header strip starts at (20, 30) and is 40 narrower than the window, e.g. a
			// 500-wide window gives a 460-wide strip from x = 20 to 480.
			Rect rect = new Rect(xOffset, xOffset + 10, windowRect.width - 2 * xOffset, 20);
			if ((MissionStatus.Instance as ServerRoomMissionStatus).round == ServerRoomLevel.Consolidation) {
				GUILayout.BeginArea (rect);
				GUILayout.Label ("Collected Cabinets");
				GUILayout.EndArea ();
				
				// Because haveCabinet starts as true, the instructions and buttons below are drawn
				// even when no cabinet has been collected.
				bool haveCabinet = true;
				// Cabinets fill a two-column grid from y = 70; with a 460-wide strip each block is
				// 230 wide, so the blocks sit at x = 20 and x = 250.
				float thisX = rect.xMin, thisY = 70f;
				int cabinetsPerRow = 2;
				float blockWidth = rect.width / cabinetsPerRow;
				float blockHeight = 70f;
				
				foreach (ICabinet cabinet in (MissionStatus.Instance as ServerRoomMissionStatus).CollectedCabinets) {
					// Null entries are skipped and take no grid slot.
					if (cabinet != null) {
						haveCabinet = true;
						GUIStyle cabinetLabelStyle = new GUIStyle ();
						GUI.contentColor = Color.white;
						// The high threshold is checked first, so a value that meets both
						// thresholds shows red; values strictly between the two show yellow.
						if (cabinet.UsedCapacityPercentage >= (MissionStatus.Instance as ServerRoomMissionStatus).highUtilisationPercent) {
							cabinetLabelStyle.normal.textColor = Color.red;
						} else if (cabinet.UsedCapacityPercentage <= (MissionStatus.Instance as ServerRoomMissionStatus).lowUtilisationPercent) {
							cabinetLabelStyle.normal.textColor = Color.blue;
						} else {
							cabinetLabelStyle.normal.textColor = Color.yellow;
						}
					
						Rect availablePieceRectangle = new Rect (thisX, thisY, blockWidth, blockHeight);
						GUILayout.BeginArea (availablePieceRectangle);
						GUILayout.Label (cabinet.Id, cabinetLabelStyle);
						GUILayout.Label (cabinet.Platform, cabinetLabelStyle);
						GUILayout.Label (cabinet.UsedCapacityPercentage + "%", cabinetLabelStyle);
						GUI.contentColor = Color.black;
						// Pressing Discard removes the cabinet through the mission status and
						// refreshes the overview highlights.
						if (GUIManager.Instance.LayoutButton ("Discard")) {
							(MissionStatus.Instance as ServerRoomMissionStatus).DiscardCabinet (cabinet);
							OverviewAnalysisGUI.Instance.UpdateHighlights ();
							didPlaySound = true;
						}
						GUILayout.EndArea ();
						
						thisX += blockWidth;
						// After the second block thisX is 480, and 480 + 230 goes past the right
						// edge at 480, so the next block starts a new row 70 lower.
						if (thisX + blockWidth > rect.xMax) {
							thisX = rect.xMin;
							thisY += blockHeight;
						}
					}
				}
				
				if (haveCabinet) {
					// The button area sits at a fixed y of 325 and does not depend on how many
					// cabinet rows were drawn.
					Rect buttonRect = new Rect (rect.xMin, 325, rect.width, 100);
					GUILayout.BeginArea (buttonRect);
					GUILayout.Label ("Collect up to 6 cabinets in this view. Select the optimum number of cabinets to achieve 100% utilisation on the new cabinet.");
					if ((MissionStatus.Instance as ServerRoomMissionStatus).HaveEnoughCabinetsToConsolidate ()) {
						if (GUIManager.Instance.LayoutButton ("Consolidate Cabinets")) {
							ConsolidationResult consolidationResult = (MissionStatus.Instance as ServerRoomMissionStatus).ConsolidateCabinets ();
							// The view returns to explore before the result is checked; Success
							// shows nothing, each failure shows an error, and unlisted results get
							// a generic message.
							GUIManager.Instance.ChangeView (GameView.ExploreView);

							switch (consolidationResult) {
							case ConsolidationResult.Success:
								break;
							case ConsolidationResult.FailedBecauseSourcesExceedAvailableCapacity:
								GUIManager.Instance.DisplayError ("The selected cabinets are too heavily-loaded to consolidate them into one new cabinet.");
								break;
							case ConsolidationResult.FailedBecauseInsufficientBudgetToBuyCabinet:
								GUIManager.Instance.DisplayError ("There is not enough budget left to buy a new cabinet.");
								break;
							default:
								GUIManager.Instance.DisplayError ("The selected cabinets cannot be consolidated.");
								break;
							}

							didPlaySound = true;
						}
					} else {
						GUILayout.Label ("Collect two or more cabinets to consolidate");
					}
					// Because && short-circuits, the Discard all button is only drawn while at
					// least one cabinet is collected.
					if ((MissionStatus.Instance as ServerRoomMissionStatus).GetNumberOfCollectedCabinets () > 0 && GUIManager.Instance.LayoutButton ("Discard all")) {
						(MissionStatus.Instance as ServerRoomMissionStatus).ClearCollected ();
						OverviewAnalysisGUI.Instance.UpdateHighlights ();
						GUIManager.Instance.ChangeView (GameView.ExploreView);
						didPlaySound = true;
					}
					GUILayout.EndArea ();
				}
				
			} else if ((MissionStatus.Instance as ServerRoomMissionStatus).round == ServerRoomLevel.Virtualization) {
				// The count comes from the grid's pieces, so this branch needs the grid found in
				// Start.
				int numPieces = grid.Pieces.Count;
				GUILayout.BeginArea (rect);
				GUILayout.Label (string.Format("You have collected {0} apps", numPieces));
				GUILayout.EndArea ();
				if (numPieces > 0) {
					Rect buttonRect = new Rect (rect.xMin, 390, rect.width, 50);
					GUILayout.BeginArea (buttonRect);
					// At least two pieces are needed; a single piece gets a hint instead of the
					// button.
					if (numPieces >= 2) {
						if (GUIManager.Instance.LayoutButton ("Virtualize Apps")) {
							// LayoutGrid runs before the switch to GridView, where the GridView
							// branch below draws the window.
							grid.LayoutGrid ();
							GUIManager.Instance.ChangeView (GameView.GridView);
							didPlaySound = true;
						}
					} else {
						GUILayout.Label ("Collect at least two apps to virtualize");
					}
					if (numPieces > 0 && GUIManager.Instance.LayoutButton ("Clear Apps")) {
						grid.ClearPieces ();
						didPlaySound = true;
					}
					GUILayout.EndArea ();
				}
			}
		}else if (GUIManager.Instance.CurrentView == GameView.GridView) {
			int numPieces = grid.Pieces.Count;
			// The taller 150-unit area holds the count and, when pieces exist, the instructions.
			Rect rect = new Rect(xOffset, xOffset+10, windowRect.width-2*xOffset, 150);
			GUILayout.BeginArea(rect);
			GUILayout.Label(string.Format("You have collected {0} Demand Profiles", numPieces));
			if(numPieces > 0)
			{
				string instructions = "In order to consolidate cabinets through Virtualization, you must match Demand Profiles to fill the grid below.\nDrag the selected Profile to the grid.\nPress \"F\" to rotate a Demand Profile";
				GUILayout.Label(instructions);
			}
			GUILayout.EndArea();
			Rect buttonRect = new Rect(rect.xMin, 425, rect.width, 50);
			GUILayout.BeginArea(buttonRect);
			if(numPieces > 0) {
				GUILayout.BeginHorizontal();
				if(GUIManager.Instance.LayoutButton("Virtualize")) {
					// The placed apps are virtualized first, then the grid is cleared, and only
					// then does the view return to explore.
					grid.VirtualizePositionedApps();
					grid.ClearGrid();
					GUIManager.Instance.ChangeView(GameView.ExploreView);
					didPlaySound = true;
				}
				if(GUIManager.Instance.LayoutButton("Clear Profiles")) {
					grid.ClearPieces();
					didPlaySound = true;
				}
				GUILayout.EndHorizontal();
			}

			GUILayout.EndArea();
		}
		
      	// The sound plays at most once per call, even if several actions ran in it.
      	if(didPlaySound)
      	{
      		GUIAudio.Instance.PlayButtonClick();
      	}
	}
	#endregion
	}
