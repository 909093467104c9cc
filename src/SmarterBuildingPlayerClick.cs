/*
 * Turns a left click in the explore view into opening cabinet analysis for the cabinet under the
 * cursor. Clicks are ignored while an error dialog is up, and over the map viewport or the HUD's
 * ignore rectangle.
 */
using UnityEngine;

public class SmarterBuildingPlayerClick : PlayerClick {
	protected override void Update()
	{
		if (GUIManager.Instance.CurrentView == GameView.ExploreView && !GUIManager.Instance.ErrorDialogActive() && GUIManager.Instance.GetMouseButtonClicked(0) && !map.InMapViewport(Input.mousePosition) && !hud.InIgnoreRect(Input.mousePosition))
		{
			RaycastHit hitInfo;
			int layerMask = -1;
			// All layers except 14 and 15 are hit, up to 10000 units.
			layerMask &= ~(1<<14); // No 3DText.
			layerMask &= ~(1<<15);

			if (Physics.Raycast(playerCamera.ScreenPointToRay(Input.mousePosition), out hitInfo, 10000, layerMask)) {
				if (hitInfo.collider.tag == "Cabinet" || hitInfo.collider.tag == "CabinetPart") {
					AnimatedGlow animGlow;
					// A hit on a cabinet part uses the parent object, so the whole cabinet is
					// cloned and glows.
					if (hitInfo.collider.tag == "CabinetPart") {
						cabinetAnalysis.ToClone = hitInfo.transform.parent.gameObject;
						animGlow = hitInfo.transform.parent.GetComponentInChildren<AnimatedGlow>();
					}
					else {
						cabinetAnalysis.ToClone = hitInfo.collider.gameObject;
						animGlow = hitInfo.transform.GetComponentInChildren<AnimatedGlow>();
					}
					GUIManager.Instance.ChangeView(GameView.CabinetAnalysisView);
					if (animGlow) {
						animGlow.SetCustomGlow(selectedColor);
					}
				}
			}
		}
	}
}
