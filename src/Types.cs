/*
 * Shared data types with no logic: a bounds struct, a score interface, a movement-toggle
 * interface, and enums for game views, storage screens and their modes, server-room levels and
 * metrics, policy numbers, round phases, trail content kinds and glow levels.
 */
using UnityEngine;

public struct GridBounds {
	/// <summary>
	/// Plain fields with no checks, so nothing keeps top, left, right and bottom in any particular
	/// order.
	/// </summary>
	public float top, left, right, bottom,distance;
}

public interface DataCenterLevelResult
{
	int Score { get; }
}
	
public enum GameView
{
	ExploreView,
	CabinetAnalysisView,
	GridView,
	OpsScreenView,
	NotebookView,
	LaptopView,
	BuildingAnalysisView,
    Overview,
    ChatView,
    Paused,
    RoundFinishedTimeUp,
    RoundFinishedLevelComplete,
    TwitterView,
    InstructionsView,
	OptionsView,
    PopupView,
	PreBeginRound,
	BeginRound,
	NextRound,
	TrailsView,
	Loading
}

interface IPlayerMover 
{
	void DisableMovement();
	void EnableMovement();
}

public enum StorageScreen
{
    None,
    LeftScreen,
    CenterScreen,
    RightScreen
}

public enum StorageScreenMode
{
    None,
    CentreScreenBriefing,
    LeftScreenPreScan,
    LeftScreenScanning,
    LeftScreenScanAnalysis,
    LeftScreenPrePolicySelction,
    LeftScreenPolicySelection
}


[System.Serializable]
public enum ServerRoomLevel 
{
    MissionBriefing,
    Consolidation,
    Virtualization,
    PrivateCloud
}
public enum PolicyNumber
{
	/// <summary>
	/// Values start at 0, so One is stored as 0 and Five as 4.
	/// </summary>
	One,
	Two,
	Three,
	Four,
	Five
}

[System.Serializable]
public enum RoundPhase {
	Setup,
	Running,
	Finished
}
public enum TrailContentType {
	Pdf,
	Video,
	Audio,
	Image
}
public enum GlowType { Off, Cold, Average, Hot, Custom}

[System.Serializable]
public enum ServerRoomMetric {
        TCO, Agility,
        Power, Budget,
        CO2, DCU
}
