/*
 * Provides the GUI for the smarter-building mission. BuildingAnalysisGUI shows a toggle button for
 * the building analysis view and fills a window with the revenue gained and power saved since the
 * mission's initial values, plus an on/off button for each building asset.
 * SmartBuildingCabinetAnalysisGUI lists the selected cabinet's uncollected services, each with its
 * texture and a collect button, or lets an empty cabinet be turned off. SmarterBuildingGUIManager
 * adds to the base manager's view changes and draws the building analysis window while that view
 * is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game;

public class BuildingAnalysisGUI : MonoBehaviour
{
  public Rect analysisWindowRect;

  private void OnGUI()
  {
    Vector3 pos = Vector3.zero;
    Quaternion rot = Quaternion.identity;
    Vector3 scale = new Vector3(Screen.width/1024.0f, Screen.height/768.0f, 1.0f);
    GUI.matrix = Matrix4x4.TRS(pos, rot, scale);

    bool paused = MissionStatus.Instance.IsPaused;
    // The toggle is hidden while paused or during the Setup phase.
    bool inProgress = MissionStatus.Instance.RoundPhase != RoundPhase.Setup;
    if (!paused && inProgress) {
      // Both buttons share one rectangle, and only the one matching the current view is drawn.
      Rect buttonRect = new Rect(412, 20, 200, 30);
      // Open/Close Analysis
      if (GUIManager.Instance.CurrentView == GameView.BuildingAnalysisView) {
        if (GUI.Button (buttonRect, "Close Building Analysis View")) {
          GUIManager.Instance.ChangeView(GameView.ExploreView);
        }
      }
      if (GUIManager.Instance.CurrentView != GameView.BuildingAnalysisView) {
        if (GUI.Button (buttonRect, "Open Building Analysis View")) {
          GUIManager.Instance.ChangeView(GameView.BuildingAnalysisView);
        }
      }
    }
  }

  public void AnalysisWindow(int winId)
  {
    int xOffset = 20;

    GUIStyle customLabelStyle = new GUIStyle();
    customLabelStyle.normal.textColor = Color.black;

    Rect windowRect = new Rect(xOffset, 30, analysisWindowRect.width - 2*xOffset, analysisWindowRect.height);
    GUILayout.BeginArea (windowRect);

    // The revenue difference is current minus initial, so a positive value is a gain.
    double additionalRevenue = (MissionStatus.Instance as SmarterBuildingMissionStatus).Building.Revenue()
                             - (MissionStatus.Instance as SmarterBuildingMissionStatus).InitialBuildingRevenue;

    // The power difference is initial minus current, so it is positive when the building draws
    // less than at the start, e.g. 12 initially and 9.5 now gives 2.5, which is passed on as 2500.
    double powerSaving = (MissionStatus.Instance as SmarterBuildingMissionStatus).InitialBuildingPower
                       - (MissionStatus.Instance as SmarterBuildingMissionStatus).Building.PowerConsumption();

    GUILayout.Label(string.Format("Revenue: {0}", Formatter.FormatCurrency(additionalRevenue)), customLabelStyle);
    GUILayout.Label(string.Format("Power Saving: {0}", Formatter.FormatWattage(powerSaving * 1000d)), customLabelStyle);
    GUILayout.Space(20);

    foreach(BuildingAsset basset in (MissionStatus.Instance as SmarterBuildingMissionStatus).Building.Assets) {
      GUILayout.BeginHorizontal();
      GUILayout.Label(basset.Id, customLabelStyle);
      GUILayout.FlexibleSpace();
      // The && short-circuits, so each asset gets one button that matches its state: Turn Off when
      // active, Turn On when not.
      if(basset.Active && GUIManager.Instance.LayoutButton("Turn Off")) {
        (MissionStatus.Instance as SmarterBuildingMissionStatus).TurnOffBuildingAsset(basset);
      } else if(!basset.Active && GUIManager.Instance.LayoutButton("Turn On")) {
        (MissionStatus.Instance as SmarterBuildingMissionStatus).TurnOnBuildingAsset(basset);
      }
      GUILayout.EndHorizontal();
    }

    GUILayout.EndArea();
  }
}

public class SmartBuildingCabinetAnalysisGUI : CabinetAnalysisGUI
{
  public Texture serviceA, serviceB, serviceC, serviceD, serviceE, serviceF, serviceG;
  /// <summary>
  /// The map is filled in Awake, linking service ids A to G to the matching inspector textures.
  /// </summary>
  private Dictionary<string,Texture> serviceTextures = new Dictionary<string,Texture>();

  public Dictionary<string, Texture> ServiceTextures { get { return serviceTextures; } }

  void Awake()
  {
    serviceTextures["A"] = serviceA;
    serviceTextures["B"] = serviceB;
    serviceTextures["C"] = serviceC;
    serviceTextures["D"] = serviceD;
    serviceTextures["E"] = serviceE;
    serviceTextures["F"] = serviceF;
    serviceTextures["G"] = serviceG;
  }

  public override void AnalysisWindow(int winId)
  {
    int xOffset = 20;

    // Nothing is drawn until StartAnalysis has found a CabinetInfo that has a cabinet.
    if (cabinetInfo && cabinetInfo.Cabinet != null) {
      Rect windowRect = new Rect(xOffset, 30, analysisWindowRect.width - 2*xOffset, (analysisWindowRect.height/2));
      GUILayout.BeginArea (windowRect);

      GUILayout.EndArea();

      // The service list takes the lower half of the window, starting half the window's height
      // below y = 30.
      windowRect = new Rect(xOffset, 30 + (analysisWindowRect.height/2), analysisWindowRect.width - 2*xOffset, (analysisWindowRect.height/2));
      GUILayout.BeginArea (windowRect);

      if(cabinetInfo.Cabinet.Apps.Count > 0) {
        foreach (App service in cabinetInfo.Cabinet.Apps){
          // Services already collected are left out of the list.
          if(!service.Collected) {
            GUILayout.BeginHorizontal ();
            GUI.contentColor = Color.black;
            GUILayout.Label (string.Format("Service {0}",service.Id), GUILayout.Width((analysisWindowRect.width - 2*xOffset)/3));
            GUI.contentColor = Color.white;

            // A service id other than A to G makes the Dictionary indexer throw
            // KeyNotFoundException.
            GUILayout.Label(serviceTextures[service.Id]);

            GUILayout.FlexibleSpace ();
            // The Collect button is only drawn when CanCollect allows it; after a collection the
            // HUD flashes the Laptop button.
            if((MissionStatus.Instance as SmarterBuildingMissionStatus).CanCollect(service.Id) && GUILayout.Button ("Collect")) {
              (MissionStatus.Instance as SmarterBuildingMissionStatus).CollectService(service);
              (FindObjectOfType(typeof(HUDScript)) as HUDScript).FlashButton (new string[]{"Laptop"});
            }
            GUILayout.EndHorizontal ();
          }
        }
      } else {
        // A cabinet with no apps offers only the turn-off action, which also returns to the
        // explore view.
        if(GUILayout.Button("Turn Off Cabinet")) {
          (MissionStatus.Instance as SmarterBuildingMissionStatus).TurnOffCabinet(cabinetInfo);
          GUIManager.Instance.ChangeView(GameView.ExploreView);
        }
      }

      GUILayout.EndArea();
    }
  }

  public override void EndAnalysis ()
  {
    // Clearing cabinetInfo makes AnalysisWindow draw nothing until the next StartAnalysis.
    cabinetInfo = null;
    OverviewAnalysisGUI.Instance.UpdateHighlights();
  }

  public override void StartAnalysis()
  {
    // cabinetInfo is only replaced when toClone is set; otherwise the previous value stays.
    if(toClone) {
      cabinetInfo = toClone.GetComponent<CabinetInfo>();
    }
  }
}

public class SmarterBuildingGUIManager : GUIManager
{
  bool showBuildingAnalysis;
  BuildingAnalysisGUI buildingAnalysis;
  SmarterBuildingHUD hud;

  MapNavigation map;

  protected override void ChangeIntoView (GameView changeTo)
  {
    // The base class handles the view change first, and these cases only add to it.
    base.ChangeIntoView (changeTo);
    switch (changeTo)
    {
      case GameView.BeginRound:
        hud.FlashButton(new string[] { "Play" });
        break;
      case GameView.Overview:
        showOverviewAnalysis = true;
        // The coroutine enables map navigation one frame later rather than during this call.
        StartCoroutine(EnableMapNavigation());
        break;
      case GameView.BuildingAnalysisView:
        showLaptop = true;
        showBuildingAnalysis = true;
        laptopCamera.enabled = true;
        break;
    }
  }

  IEnumerator EnableMapNavigation()
  {
    // Yielding null delays the rest of the coroutine to the next frame.
    yield return null;
    print("enabling map navigation");
    map.enabled = true;
  }

  protected override void ChangeOutOfView (GameView changeTo)
  {
    base.ChangeOutOfView (changeTo);

    // The switch is on currentView, the view still in effect when this is called, not on changeTo.
    switch (currentView)
    {
      case GameView.BuildingAnalysisView:
        showLaptop = false;
        showBuildingAnalysis = false;
        laptopCamera.enabled = false;
        break;
    }
  }

  protected override void OnGUI ()
  {
    base.OnGUI ();
    if (showBuildingAnalysis && buildingAnalysis)
    {
      // The post-increment gives this window the current winId and advances it for any later
      // window.
      GUI.Window(winId++, buildingAnalysis.analysisWindowRect, buildingAnalysis.AnalysisWindow, "");
    }
  }

  protected override void Start ()
  {
    base.Start ();
    hud = FindObjectOfType(typeof(SmarterBuildingHUD)) as SmarterBuildingHUD;
    // All three are looked up once; OnGUI checks buildingAnalysis before use.
    buildingAnalysis = FindObjectOfType(typeof(BuildingAnalysisGUI)) as BuildingAnalysisGUI;
    map = FindObjectOfType(typeof(MapNavigation)) as MapNavigation;
  }
}
