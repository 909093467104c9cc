using UnityEngine;

/// <summary>
/// The analysis window of the cabinet the player clicked.
/// </summary>
public class CabinetAnalysisGUI : MonoBehaviour
{
	public Rect analysisWindowRect;
	protected GameObject toClone;
	protected CabinetInfo cabinetInfo;

	public GameObject ToClone
	{
		set { toClone = value; }
	}

	public virtual void AnalysisWindow(int winId)
	{
	}

	public virtual void StartAnalysis()
	{
	}

	public virtual void EndAnalysis()
	{
	}
}
