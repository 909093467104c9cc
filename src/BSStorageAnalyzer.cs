/*
 * Draws a centred immediate-mode panel for the business service passed in through Service: a
 * five-button option toolbar, three sliders showing that option's preset active, inactive and
 * archive values, and two graph textures below. Nothing draws until Service is set. Changing the
 * toolbar choice tells both graphs, found in the scene on Awake, to alter their points.
 */
using UnityEngine;
using StorageGame;
using System.Collections.Generic;

public class BSStorageAnalyzer : MonoBehaviour
{
    /// <summary>
    /// Labels double as keys into storageTimeSettings, so the toolbar index maps to a preset
    /// through this array.
    /// </summary>
    private string[] optionChoices = new string[] { "1", "2", "3", "4", "5" };

    /// <summary>
    /// Each preset holds three fractions in 0 to 1, in the order active, inactive, archive,
    /// matching the slider rows.
    /// </summary>
    Dictionary<string, float[]> storageTimeSettings = new Dictionary<string, float[]>();

    int selectedOption;

    BusinessPerformanceGraph performanceGraph;
    TotalCostOfStorageGraph tcosGraph;

    StorageGame.BusinessServiceStorage service;

    public StorageGame.BusinessServiceStorage Service
    {
        set
        {
            service = value;
        }
    }
    
	// Use this for initialization
	void Awake () 
    {
        storageTimeSettings["1"] = new float[] { 0.2f, 0.6f, 0.9f };
        storageTimeSettings["2"] = new float[] { 0.6f, 0.9f, 0.4f };
        storageTimeSettings["3"] = new float[] { 0.4f, 0.1f, 0.7f };
        storageTimeSettings["4"] = new float[] { 0.1f, 0.7f, 0.2f };
        storageTimeSettings["5"] = new float[] { 0.8f, 0.2f, 0.1f };

        performanceGraph = (BusinessPerformanceGraph)FindObjectOfType(typeof(BusinessPerformanceGraph));
        tcosGraph = (TotalCostOfStorageGraph)FindObjectOfType(typeof(TotalCostOfStorageGraph));
	}

    void OnGUI()
    {
        if (service != null)
        {
            // The 400 by 200 panel is centred; for example, on a 1024 by 768 screen it starts at
            // (312, 284).
            Rect panelRect = new Rect((Screen.width - 400) / 2,
            (Screen.height - 200) / 2, 400, 200);

            GUILayout.BeginArea(panelRect);
            GUILayout.Label(service.Id.ToUpper());

            GUILayout.BeginHorizontal();
            GUILayout.Space(80);
            // Comparing with the index from before the toolbar call detects a click in this GUI
            // pass, so the graphs update once per change rather than every frame.
            int previousOption = selectedOption;
            selectedOption = GUILayout.Toolbar(selectedOption, optionChoices);
            if (previousOption != selectedOption)
            {
                tcosGraph.AlterGraphPoints();
                performanceGraph.AlterGraphPoints();
            }
            GUILayout.EndHorizontal();


            GUILayout.BeginHorizontal();
            GUILayout.Label("Active", GUILayout.Width(80));
            GUILayout.HorizontalSlider(storageTimeSettings[optionChoices[selectedOption]][0], 0, 1);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Inactive", GUILayout.Width(80));
            GUILayout.HorizontalSlider(storageTimeSettings[optionChoices[selectedOption]][1], 0, 1);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Archive", GUILayout.Width(80));
            GUILayout.HorizontalSlider(storageTimeSettings[optionChoices[selectedOption]][2], 0, 1);
            GUILayout.EndHorizontal();

            GUILayout.EndArea();

            GUIStyle style = new GUIStyle();
            style.normal.textColor = Color.black;

            // The graph boxes sit 110 pixels below screen centre, 10 below the panel's bottom
            // edge; the cost graph starts 150 left of centre and the performance graph 22 right of
            // it.
            Rect tcosRect = new Rect(Screen.width / 2 - 150, Screen.height / 2 + 110,
                128, 128);

            GUILayout.BeginArea(tcosRect, tcosGraph.GetTexture());
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label("Total Cost of Storage", style);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal(); 
            GUILayout.EndArea();
            
            Rect perfRect = new Rect(Screen.width / 2 + 22, Screen.height / 2 + 110,
            128, 128);

            GUILayout.BeginArea(perfRect, performanceGraph.GetTexture());
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label("Business Performance", style);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }
    }
}
