/*
 * Runs the services overview: a button per portfolio service selects it, and every cabinet glows
 * in that service's colour if it runs the service, otherwise its glow is switched off. Start waits
 * until the end of the frame, then registers this object as the shared instance and enters
 * Services mode.
 */
using System.Collections;

using UnityEngine;


using Service = Game.Service;
using ICabinet = Game.ICabinet;


public class SmarterBuildingOverviewAnalysisGUI : OverviewAnalysisGUI {
	private Service selectedService;

	protected override IEnumerator Start() {
		yield return new WaitForEndOfFrame();
		OverviewAnalysisGUI.instance = this;
		analysisMode = AnalysisMode.Services;
		UpdateHighlights();
	}

	public override void windowFunction(int id) {
		foreach (Service service in ((SmarterBuildingMissionStatus) MissionStatus.Instance).ServicePortfolio.Services) {
			if (GUIManager.Instance.LayoutButton(string.Format("Service {0}", service.Id))) {
				this.selectedService = service;
				UpdateHighlights();
			}
		}
	}

	public override void UpdateHighlights() {
		foreach (ICabinet cabinet in ((SmarterBuildingMissionStatus) MissionStatus.Instance).GameState.Network.Cabinets) {
			GameObject go = GameObject.Find(cabinet.Id);
			// Cabinets without a scene object of the same name, or without an AnimatedGlow, are
			// skipped.
			if (go) {
				AnimatedGlow animGlow = go.GetComponentInChildren<AnimatedGlow>();
				if (animGlow) {
					switch (analysisMode) {
					case AnalysisMode.Services:
						// With no service selected, glows are left unchanged in Services mode. A
						// service whose colour is exactly black also counts as off.
						if (this.selectedService != null) {
							Color glowColor = Color.black;
							if (cabinet.RunsAppId(this.selectedService.Id)) {
								glowColor = new Color(this.selectedService.R, this.selectedService.G, this.selectedService.B);
							}
							if (glowColor != Color.black) {
								animGlow.SetCustomGlow(glowColor);
							}
							else {
								animGlow.Glow = GlowType.Off;
							}
						}
						break;
					default:
						animGlow.Glow = GlowType.Off;
						break;
					}
				}
			}
		}
	}
}
