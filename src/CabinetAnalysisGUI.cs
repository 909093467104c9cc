using UnityEngine;
using Game;

/// <summary>
/// The analysis window of the cabinet the player clicked: its figures, and a button that collects
/// it for consolidation when the laptop has room and it runs on the platform already collected.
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
		int xOffset = 20;

		if (cabinetInfo && cabinetInfo.Cabinet != null) {
			ServerRoomMissionStatus status = MissionStatus.Instance as ServerRoomMissionStatus;
			ICabinet cabinet = cabinetInfo.Cabinet;
			GUI.contentColor = Color.black;
			GUILayout.BeginArea(new Rect(xOffset, 30, analysisWindowRect.width - 2 * xOffset, analysisWindowRect.height - 40));
			GUILayout.Label("Cabinet " + cabinet.Id);
			GUILayout.Label(cabinetInfo.CabinetMetrics);
			GUILayout.Label("Platform: " + cabinet.Platform);
			GUILayout.Label("Utilisation: " + cabinet.UsedCapacityPercentage + "%");
			GUILayout.Label("Power: " + Formatter.FormatWattage(cabinet.PowerConsumption * 1000));
			GUILayout.Label("TCO: " + Formatter.FormatCurrency(cabinet.Tco));

			// A cabinet joins the collected ones only on their platform, and only while a slot is free.
			string platform = status.CollectedPlatform();
			if (cabinetInfo.Collected) {
				GUILayout.Label("Collected");
			} else if (!status.CanCollectCabinet()) {
				GUILayout.Label(string.Format("You can only collect {0} cabinets: consolidate or discard them on the laptop.", status.maxCabinets));
			} else if (platform != null && platform != cabinet.Platform) {
				GUILayout.Label(string.Format("Only cabinets of one platform can be consolidated together: you have collected {0} cabinets.", platform));
			} else if (GUIManager.Instance.LayoutButton("Collect")) {
				status.CollectCabinet(cabinet, cabinetInfo);
				(FindObjectOfType(typeof(HUDScript)) as HUDScript).FlashButton("Laptop");
				GUIAudio.Instance.PlayButtonClick();
				GUIManager.Instance.ChangeView(GameView.ExploreView);
			}
			GUILayout.EndArea();
		}
	}

	public virtual void StartAnalysis()
	{
		if (toClone) {
			cabinetInfo = toClone.GetComponent<CabinetInfo>();
		}
	}

	public virtual void EndAnalysis()
	{
		cabinetInfo = null;
		OverviewAnalysisGUI.Instance.UpdateHighlights();
	}
}
