/*
 * Groups scene references for the left storage screen's analysis text, pie chart, scan button,
 * graphs, compliance indicator and service analysis, with no logic.
 */
using UnityEngine;

public class LeftStorageScreen: MonoBehaviour {
    public AutoTyper analysisText;
    public PieChart analysisPieChart;
    public ScanButton scanButton;
    public GameObject costsGraph;
    public GameObject impactGraph;
    public GameObject complianceIndicator;
    public ServiceAnalysis serviceAnalysis;
}
