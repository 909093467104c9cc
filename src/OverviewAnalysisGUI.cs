/*
 * Drives cabinet highlighting for the overview analysis screen according to the current mission
 * round. Start registers the singleton and sets the mode; in the Consolidation round it also fills
 * the load menu labels and, after an end-of-frame wait, calls UpdateHighlights. UpdateHighlights
 * sets each cabinet's AnimatedGlow from analysisMode and selectedLoad, or from selectedShape in
 * the Virtualization round, and windowFunction routes window drawing by the same round check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game;

[System.Serializable]
public class TetrisShape
{
	public string name;
	public Texture2D image;
}

public partial class OverviewAnalysisGUI : MonoBehaviour
{
	// Text Display
	protected enum AnalysisMode { None = 0, CabinetTypes, CabinetLoads, Services } ;
	/// <summary>
	/// In UpdateHighlights only CabinetLoads produces load glows; None or any other mode switches
	/// uncollected cabinets off.
	/// </summary>
	protected AnalysisMode analysisMode = AnalysisMode.None;
		
	private enum LoadType { All = 0, Low, Medium, High, None } ;
	/// <summary>
	/// None matches no load band, so even in CabinetLoads mode every uncollected cabinet stays off
	/// until this changes.
	/// </summary>
	private LoadType selectedLoad = LoadType.None;
		
	public Rect windowRectangle;
		
	public Texture defaultTexture;
	public Texture loadsTexture;
	public Texture typesTexture;

	/// <summary>
	/// Menu labels keyed by load type; built only in the Consolidation round, with no entry for
	/// None.
	/// </summary>
	private Dictionary<LoadType, string> loadTypesAndNamesForMenu;
		
	// Singleton Instance
	protected static OverviewAnalysisGUI instance;

	/// <summary>
	/// Singleton instance
	/// </summary>
	public static OverviewAnalysisGUI Instance {
		get {
			return instance;
		}
	}

	protected virtual IEnumerator Start ()
	{
		// Assigned before the round check, so Instance is set in every round once Start runs.
		instance = this;
				
		if (((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.Consolidation)
		{
			analysisMode = AnalysisMode.None;
			selectedLoad = LoadType.None;
			
			loadTypesAndNamesForMenu = new Dictionary<LoadType, string> ();
			loadTypesAndNamesForMenu.Add (LoadType.All, "Show All");
			loadTypesAndNamesForMenu.Add (LoadType.High, "High");
			loadTypesAndNamesForMenu.Add (LoadType.Medium, "Medium");
			loadTypesAndNamesForMenu.Add (LoadType.Low, "Low");
			
			yield return new WaitForEndOfFrame ();
			UpdateHighlights ();
		} else if (((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.Virtualization) {
			analysisMode = AnalysisMode.Services;
		}
	}

	public virtual void UpdateHighlights ()
	{
		if (((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.Consolidation)
		{
			// Copied into a local list so each cabinet can be tested with Contains.
			List<ICabinet> collectedCabinets = new List<ICabinet> (((ServerRoomMissionStatus)MissionStatus.Instance).CollectedCabinets);
			foreach (ICabinet cabinet in ((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.Cabinets) {
								
				GameObject cabinetObject = GameObject.Find (cabinet.Id);
				if (cabinetObject) {
					AnimatedGlow glow = cabinetObject.GetComponentInChildren<AnimatedGlow> ();
					if (glow) {
						if (collectedCabinets.Contains (cabinet)) {
							// Collected cabinets take this fixed custom glow whatever the analysis
							// mode or selected load.
							glow.SetCustomGlow (new Color (0.8f, 0.6f, 1.0f));
						} else {
							switch (analysisMode) {
							case AnalysisMode.CabinetLoads:
								GlowType gt = GlowType.Off;
	
								// At or above highUtilisationPercent counts as High, at or below
								// lowUtilisationPercent as Low, otherwise Medium; e.g. with
								// thresholds 80 and 20, a cabinet at 85 glows Hot only when All or
								// High is selected.
								if (cabinet.UsedCapacityPercentage >= ((ServerRoomMissionStatus)MissionStatus.Instance).highUtilisationPercent) {
									if (selectedLoad == LoadType.All || selectedLoad == LoadType.High)
										gt = GlowType.Hot;
								} else if (cabinet.UsedCapacityPercentage <= ((ServerRoomMissionStatus)MissionStatus.Instance).lowUtilisationPercent) {
									if (selectedLoad == LoadType.All || selectedLoad == LoadType.Low)
										gt = GlowType.Cold;
								} else {
									if (selectedLoad == LoadType.All || selectedLoad == LoadType.Medium)
										gt = GlowType.Average;
								}
								// A cabinet with an empty Platform is forced off whatever its
								// load.
								if(cabinet.Platform == "")
								{
									gt = GlowType.Off;
								}
								glow.Glow = gt;
								break;
							default:
								glow.Glow = GlowType.Off;
								break;
							}
						}
					}
				}
			}
		} else if (((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.Virtualization) {
			foreach (ICabinet cabinet in ((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.Cabinets) {
				// Virtualised cabinets are skipped and keep whatever glow they already had.
				if (cabinet is VirtualisedCabinet == false)
				{
					bool glow = false;
					foreach (App app in cabinet.Apps) {
						if (app.Shape == selectedShape) {
							glow = true;
							break;
						}
					}
					GameObject go = GameObject.Find (cabinet.Id);
					if (go) {
						AnimatedGlow ag = go.GetComponentInChildren<AnimatedGlow> ();
						if (ag) {
							if (glow) {
								ag.Glow = GlowType.Hot;
							} else {
								ag.Glow = GlowType.Off;
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Rounds other than Consolidation and Virtualization draw nothing in the window.
	/// </summary>
	public virtual void windowFunction (int id)
	{
		if (((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.Consolidation) {
			ConsolidationAnalysis (id);
		} else if (((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.Virtualization) {
			ServicesAnalysis (id);
		}	
	}

	//TETRIS SHAPE GUI STUFF
	//make editable from unity
	public TetrisShape[] tetrisShapes;
	private string selectedShape;
}
