/*
 * Draws the laptop screen. When the window is open, OnGUI lays out a four-piece frame around the
 * horizontal centre (x 512) plus a close button that returns to ExploreView. LaptopWindow draws
 * nothing while a cabinet or building analysis view is current. Otherwise, once at least one
 * service has been collected, it shows the first collected service's id, its texture and the
 * collected count, with buttons to send the services offsite or clear them. The service texture
 * comes from the analysis GUI found in Start.
 */
using UnityEngine;

using Service = Game.Service;
using NetworkModel = Game.NetworkModel;


public class SmarterBuildingLaptop : Laptop {
	private SmartBuildingCabinetAnalysisGUI analysisGUI;
	
	/// <summary>
	/// LaptopWindow indexes analysisGUI.ServiceTextures, so it depends on this lookup having found
	/// an object.
	/// </summary>
	protected override void Start() {
		analysisGUI = (SmartBuildingCabinetAnalysisGUI) UnityEngine.Object.FindObjectOfType(typeof(SmartBuildingCabinetAnalysisGUI));
	}
	
	protected override void OnGUI()	{
		Vector3 pos = Vector3.zero;
		Quaternion rot = Quaternion.identity;
		Vector3 scale = new Vector3(Screen.width / 1024.0f, Screen.height / 768.0f, 1.0f);
		GUI.matrix = Matrix4x4.TRS(pos, rot, scale);
		
		// PAGE 1: TIVOLI LOGO

		if (windowOpen) {		
			float yTop = 10.0f;
			
			// The frame pieces stack downward from y 10. The top is centred; the left piece aligns
			// with the top's left edge; the right piece ends one unit past the top's right edge.
			// The bottom goes below the side pieces, using the right piece's height. With a
			// 600-wide top: left x = 212 and right x = 812 - right width + 1.
			Rect tivoliTopRect = new Rect(512 - tivoliTopTexture.width / 2, yTop, tivoliTopTexture.width, tivoliTopTexture.height);
			GUI.Label (tivoliTopRect, tivoliTopTexture, new GUIStyle());
			
			yTop += tivoliTopTexture.height;
			
			Rect tivoliLeftRect = new Rect(512 - tivoliTopTexture.width / 2, yTop, tivoliLeftTexture.width, tivoliLeftTexture.height);
			GUI.Label (tivoliLeftRect, tivoliLeftTexture, new GUIStyle());
			
			Rect tivoliRightRect = new Rect(512 + tivoliTopTexture.width / 2 - tivoliRightTexture.width + 1, yTop, tivoliRightTexture.width, tivoliRightTexture.height);
			GUI.Label (tivoliRightRect, tivoliRightTexture, new GUIStyle());
			
			yTop += tivoliRightTexture.height;
			
			Rect tivoliBottomRect = new Rect(512 - tivoliBottomTexture.width / 2, yTop, tivoliBottomTexture.width, tivoliBottomTexture.height);
			GUI.Label (tivoliBottomRect, tivoliBottomTexture, new GUIStyle());
			
			if (GUIManager.Instance.Button(closeButtonRectangle, closeButtonTexture, new GUIStyle())) {
				GUIManager.Instance.ChangeView(GameView.ExploreView);
			}
		}
	}

	public override void LaptopWindow(int windowId) {
		if (GUIManager.Instance.CurrentView == GameView.CabinetAnalysisView || GUIManager.Instance.CurrentView == GameView.BuildingAnalysisView) {
		}
		else {
			int windowBorderWidth = 20;
			GUIStyle textLabelStyle = new GUIStyle();
			textLabelStyle.normal.textColor = Color.black;
			textLabelStyle.fixedHeight = 20;
			// Guarding on Count > 0 is what makes reading CollectedServices[0] below valid.
			if (((SmarterBuildingMissionStatus) MissionStatus.Instance).CollectedServices.Count > 0) {
				Rect infoArea = new Rect(windowBorderWidth, windowBorderWidth + 20, windowRect.width - 2 * windowBorderWidth, 290);
				GUILayout.BeginArea(infoArea);
				string serviceId = ((SmarterBuildingMissionStatus) MissionStatus.Instance).CollectedServices[0].Id;
				GUILayout.BeginHorizontal();
				// Four columns: id, texture, count. The fourth column is an empty vertical group.
				for (int i = 0; i < 4; i++) {
					GUILayout.BeginVertical();
					if (i == 0) {
						GUILayout.Label("Service", textLabelStyle);
						GUILayout.Label(serviceId, textLabelStyle);
					} else if (i == 1) {
						// The empty header keeps the texture level with the values in the other
						// columns.
						GUILayout.Label("", textLabelStyle);
						GUILayout.Label(analysisGUI.ServiceTextures[serviceId], textLabelStyle);
					} else if (i == 2) {
						GUILayout.Label("Collected", textLabelStyle);
						GUILayout.Label(((SmarterBuildingMissionStatus) MissionStatus.Instance).CollectedServices.Count.ToString(), textLabelStyle);
					}
					GUILayout.EndVertical();
				}
				GUILayout.EndHorizontal();
				GUILayout.EndArea();
				
				// The button row starts at y 330 (20 + 20 + 290), directly below the 290-high info
				// area.
				infoArea = new Rect(windowBorderWidth, windowBorderWidth + 20 + 290, windowRect.width - 2 * windowBorderWidth, 100);
				GUILayout.BeginArea(infoArea);
				GUILayout.BeginHorizontal();
				// Send Offsite is offered only when CanSendOffsite holds for the displayed
				// service. On any result other than Success an error is shown, but the view
				// returns to ExploreView either way.
				if (((SmarterBuildingMissionStatus) MissionStatus.Instance).CanSendOffsite(serviceId)) {
					if (GUILayout.Button("Send Offsite")) {
						if (((SmarterBuildingMissionStatus) MissionStatus.Instance).SendServicesOffsite() != NetworkModel.SendOffsiteResult.Success) {
							GUIManager.Instance.DisplayError("Cannot Send High Impact Services Offsite");
						}
						GUIManager.Instance.ChangeView(GameView.ExploreView);
					}
				}
				if (GUILayout.Button("Clear Services")) {
					((SmarterBuildingMissionStatus) MissionStatus.Instance).ClearCollectedServices();
					GUIManager.Instance.ChangeView(GameView.ExploreView);
				}
				GUILayout.EndHorizontal();
				GUILayout.EndArea();
			}
		}
	}
}
