/*
 * Draws a centered results panel for the three server room levels and an overall score, using
 * Unity's immediate-mode GUI. Start reads each level's result once from the DataCenterLevelResults
 * singleton. OnGUI runs on every GUI event and draws on a virtual 1024x768 canvas that is scaled
 * to the screen. It lays out a block of centered label rows for each cached result that is not
 * null, then a final overall-score row. The per-level results are cached at Start, but the overall
 * score is read fresh on each call.
 */
using UnityEngine;

public class DataCenterResultsGUI : MonoBehaviour
{
	public Texture resultsWindowTexture;

	private LevelResult level1Result;

	private LevelResult level2Result;

	private Level3Result level3Result;

	private void Start()
	{
		// If ResultForLevel returns null, the cast also yields null and that level's block is
		// skipped in OnGUI. An object of a non-matching type makes the cast throw
		// InvalidCastException.
		level1Result = (LevelResult)DataCenterLevelResults.Instance.ResultForLevel(ServerRoomLevel.Consolidation);
		level2Result = (LevelResult)DataCenterLevelResults.Instance.ResultForLevel(ServerRoomLevel.Virtualization);
		level3Result = (Level3Result)DataCenterLevelResults.Instance.ResultForLevel(ServerRoomLevel.PrivateCloud);
	}

	private void OnGUI()
	{
		Vector3 pos = Vector3.zero;
		Quaternion identity = Quaternion.identity;
		// At a 1920x1080 screen the scale is 1.875 by 1.40625, so every rect below is given in
		// 1024x768 units.
		Vector3 scale = new Vector3((float)Screen.width / 1024f, (float)Screen.height / 768f, 1f);
		GUI.matrix = Matrix4x4.TRS(pos, identity, scale);
		// Centers the background texture on the virtual canvas using integer division. For
		// example, a 600x400 texture starts at (212, 184).
		GUILayout.BeginArea(new Rect((1024 - resultsWindowTexture.width) / 2, (768 - resultsWindowTexture.height) / 2, resultsWindowTexture.width, resultsWindowTexture.height), resultsWindowTexture);
		// This area is nested, so its rect is relative to the outer area. It insets the content 60
		// units on each side horizontally and 40 units vertically.
		GUILayout.BeginArea(new Rect(60f, 40f, resultsWindowTexture.width - 120, resultsWindowTexture.height - 80));
		if (level1Result != null)
		{
			// In each row, the flexible spaces on both sides center a title or a pair of
			// fixed-width columns (200 for the label, 100 for the value).
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Level 1 Result");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("TCO Savings:", GUILayout.Width(200f));
			GUILayout.Label(Formatter.FormatCurrency(level1Result.TCOSavings), GUILayout.Width(100f));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Operational Cabinets:", GUILayout.Width(200f));
			GUILayout.Label(level1Result.OperationalCabinets.ToString(), GUILayout.Width(100f));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Level Score:", GUILayout.Width(200f));
			GUILayout.Label(level1Result.Score.ToString(), GUILayout.Width(100f));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		if (level2Result != null)
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Level 2 Result");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("TCO Savings:", GUILayout.Width(200f));
			GUILayout.Label(Formatter.FormatCurrency(level2Result.TCOSavings), GUILayout.Width(100f));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Operational Cabinets:", GUILayout.Width(200f));
			GUILayout.Label(level2Result.OperationalCabinets.ToString(), GUILayout.Width(100f));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Level Score:", GUILayout.Width(200f));
			GUILayout.Label(level2Result.Score.ToString(), GUILayout.Width(100f));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		// Level 3 shows investment and services deployed where levels 1 and 2 show TCO savings and
		// operational cabinets.
		if (level3Result != null)
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Level 3 Result");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Investment:", GUILayout.Width(200f));
			GUILayout.Label(Formatter.FormatCurrency(level3Result.Investment), GUILayout.Width(100f));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Services Deployed:", GUILayout.Width(200f));
			GUILayout.Label(level3Result.Deployed.ToString(), GUILayout.Width(100f));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Level Score:", GUILayout.Width(200f));
			GUILayout.Label(level3Result.Score.ToString(), GUILayout.Width(100f));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Overall Score:", GUILayout.Width(200f));
		// Read from the singleton on every GUI pass, unlike the level results cached in Start.
		GUILayout.Label(DataCenterLevelResults.Instance.OverallScore.ToString(), GUILayout.Width(100f));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		// These two EndArea calls close the inner and outer BeginArea calls. Each Begin must be
		// matched on every pass, or GUILayout reports layout errors.
		GUILayout.EndArea();
		GUILayout.EndArea();
	}
}
