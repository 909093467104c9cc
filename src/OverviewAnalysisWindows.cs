using UnityEngine;
using System.Collections.Generic;

public partial class OverviewAnalysisGUI : MonoBehaviour
{
	/// <summary>
	/// The consolidation round's analysis window: cabinets glow by load.
	/// </summary>
	private void ConsolidationAnalysis(int id)
	{
		GUILayout.BeginArea(new Rect(10, 30, windowRectangle.width - 20, windowRectangle.height - 40));
		GUILayout.Label(loadsTexture);
		foreach (KeyValuePair<LoadType, string> item in loadTypesAndNamesForMenu) {
			if (GUIManager.Instance.LayoutButton(item.Value)) {
				analysisMode = AnalysisMode.CabinetLoads;
				selectedLoad = item.Key;
				UpdateHighlights();
			}
		}
		GUILayout.EndArea();
	}

	/// <summary>
	/// The virtualisation round's analysis window: cabinets hosting an app of the chosen shape glow.
	/// </summary>
	private void ServicesAnalysis(int id)
	{
		GUILayout.BeginArea(new Rect(10, 30, windowRectangle.width - 20, windowRectangle.height - 40));
		foreach (TetrisShape shape in tetrisShapes) {
			if (GUIManager.Instance.LayoutButton(shape.image)) {
				selectedShape = shape.name;
				UpdateHighlights();
			}
		}
		GUILayout.EndArea();
	}
}
