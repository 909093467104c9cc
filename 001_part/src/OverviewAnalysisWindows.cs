using UnityEngine;

public partial class OverviewAnalysisGUI : MonoBehaviour
{
	/// <summary>
	/// The consolidation round's analysis window: cabinets glow by load.
	/// </summary>
	private void ConsolidationAnalysis(int id)
	{
	}

	/// <summary>
	/// The virtualisation round's analysis window: cabinets hosting an app of the chosen shape glow.
	/// </summary>
	private void ServicesAnalysis(int id)
	{
	}
}
