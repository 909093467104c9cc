/*
 * Draws and switches the GUI of the server room level across its Consolidation, Virtualization and
 * PrivateCloud rounds. Start looks up the cameras and demand profiles that only some rounds have,
 * and caches the HUD. The ChangeView, ChangeIntoView and ChangeOutOfView overrides turn those
 * cameras, the laptop and the map navigation on or off as the view changes. Each of these
 * overrides calls its base method first. OnGUI redraws every frame from the inherited show flags,
 * currentView and instructionsPage: the scorecard or options panel, a pause strip, the begin-round
 * and instructions panels, and a top banner.
 */
using UnityEngine;

//manages GUI of datacenter level
public class DatacenterGUIManager : GUIManager {
    /// <summary>
    /// Only the PrivateCloud round assigns this camera. It is switched on in LaptopView and off
    /// when leaving LaptopView or OpsScreenView.
    /// </summary>
    private Camera graphCamera;

    private Camera gridCamera;

    private Camera analysisCamera;

    /// <summary>
    /// Set only on the Consolidation round, and only if a StartViewCam object exists. When it is
    /// null, the PreBeginRound camera swaps in ChangeIntoView and ChangeOutOfView are skipped.
    /// </summary>
    private Camera startViewCamera;

    /// <summary>
    /// On PrivateCloud this and demandProfiles are filled by the same FindObjectOfType lookup. This
    /// one is disabled when leaving the ops screen, and demandProfiles feeds the scorecard rows.
    /// </summary>
    private DemandProfiles profiles;
    
    private HUDScript hud;
    private DemandProfiles demandProfiles;
    private MapNavigation map;

    private int instructionsPage;

    /// <summary>
    /// Drives the top banner in OnGUI. It is raised on entering PreBeginRound and cleared on
    /// leaving it.
    /// </summary>
    private bool showPreBeginRoundMessage;

    /// <summary>
    /// Write-only, so other code can show or hide the banner without a view change.
    /// </summary>
    public bool ShowPreBeginRoundMessage {
        set {
            showPreBeginRoundMessage = value;
        }
    }
    
    /// <summary>
    /// Looks up per-round objects once. The round decides which cameras exist, so each later method
    /// relies on the fields this fills.
    /// </summary>
    protected override void Start() {
        // Found on every round, but only used by EnableMapNavigation when entering Overview.
        map = (MapNavigation)FindObjectOfType(typeof(MapNavigation));

        base.Start();
        
        // In the Consolidation branch both cameras are optional, and a missing StartViewCam just
        // leaves startViewCamera null.
        if(((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.Consolidation) {
        	GameObject camObj = GameObject.Find("AnalysisCamera");
        	
    		if(camObj) {
    		   	analysisCamera = camObj.GetComponent<Camera>();
    		}
        	
        	GameObject startCamObj = GameObject.Find("StartViewCam");
        	
    		if(startCamObj) {
    			Debug.Log("got start view cameraobject");
    			
		       	startViewCamera = startCamObj.GetComponent<Camera>();
		       	
			   	Debug.Log("got start view camera " + startViewCamera);
		    }
		}
		else if(((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.Virtualization) {
			//hook up grid camera
		    gridCamera = GameObject.Find("GridCamera").GetComponent<Camera>();
		    
		    //disable grid camera by default
		    EnableGridCamera(false);
		}
		else if(((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.PrivateCloud) {
		    // Unlike Consolidation, the Virtualization and PrivateCloud branches call GetComponent
		    // straight on GameObject.Find. The GridCamera or GraphCamera object must therefore
		    // exist in those scenes, or Start throws a NullReferenceException.
		    profiles = (DemandProfiles)FindObjectOfType(typeof(DemandProfiles));
		    
			graphCamera = GameObject.Find("GraphCamera").GetComponent<Camera>();
			
			demandProfiles = (DemandProfiles)FindObjectOfType(typeof(DemandProfiles));
		}
        
        // The HUD must sit on the same GameObject, because BeginRound calls hud.FlashButton on it.
        hud = gameObject.GetComponent<HUDScript>();

		// Only the analysis camera is reported, and only on Consolidation. A missing start view
		// camera is tolerated silently.
		if(((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.Consolidation && !analysisCamera) {
			Debug.LogError("Missing Camera");
		}
    }
 

    /// <summary>
    /// Once the round's phase is Finished, any request other than the scorecard, laptop or
    /// next-round view is turned into RoundFinishedLevelComplete. This keeps the player on the
    /// results.
    /// </summary>
    public override void ChangeView(GameView changeTo) {
        // stop the user from moving away from scorecard if the round is over
        if(MissionStatus.Instance.RoundPhase == RoundPhase.Finished &&
                changeTo != GameView.RoundFinishedLevelComplete &&
                changeTo != GameView.LaptopView &&
                changeTo != GameView.NextRound) {
            changeTo = GameView.RoundFinishedLevelComplete;
        }

        base.ChangeView(changeTo);
    }

    /// <summary>
    /// base.ChangeIntoView runs before the round-specific camera and flag changes below.
    /// </summary>
    protected override void ChangeIntoView(GameView changeTo) {
        base.ChangeIntoView(changeTo);
        switch(changeTo) {
        // The start view camera replaces the overview camera while the pre-round banner is shown.
        // ChangeOutOfView restores them in the opposite order.
        case GameView.PreBeginRound:
        	if(startViewCamera) {
	        	startViewCamera.enabled = true;
	        	overviewCamera.enabled = false;
        	}
        	
        	showPreBeginRoundMessage = true;
	        break;
		case GameView.BeginRound:
			// Draws the player's eye to the Play button that starts the round.
			hud.FlashButton("Play");
			break;
        // The laptop shows the grid camera on Virtualization and the graph camera on PrivateCloud.
        // Consolidation gets neither here.
        case GameView.LaptopView:
            if(((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.Virtualization) {                
                EnableGridCamera(true);
            }
            else if(((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.PrivateCloud) {
                graphCamera.enabled = true;
            }
            break;
        case GameView.Overview:
            // PrivateCloud gets neither the overview analysis nor map navigation.
            if(((ServerRoomMissionStatus)MissionStatus.Instance).round != ServerRoomLevel.PrivateCloud) {
                showOverviewAnalysis = true;
                
                // Map navigation is switched on by a coroutine, so it starts on the frame after
                // this view change rather than during it.
                StartCoroutine(EnableMapNavigation());
            }
            break;
        case GameView.InstructionsView:
            // Opening the instructions pauses the demand simulation on PrivateCloud, but only
            // while it is running.
            if(((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.PrivateCloud &&
                    DemandProfiles.Instance &&
                    DemandProfiles.Instance.enabled) {
                DemandProfiles.Instance.Pause();
            }
            instructionsPage = 0;
            break;
        // The grid view shows its camera inside the laptop, so the laptop flag and camera are
        // switched on together. Leaving GridView turns all three off again.
        case GameView.GridView:
            EnableGridCamera(true);
            showLaptop = true;
            laptopCamera.enabled = true;
            break;
		case GameView.OptionsView:
			break;
        case GameView.PopupView:
            break;
        }
    }
    
    /// <summary>
    /// Yielding 0 resumes on the next frame, and only then enables the MapNavigation found in
    /// Start.
    /// </summary>
    System.Collections.IEnumerator EnableMapNavigation() {
    	
    	yield return 0;
    	
		print("enabling map navigation");
		map.enabled = true;
	}
    
    /// <summary>
    /// The switch tests currentView, the view being left, while changeTo is the destination. The
    /// LaptopView and OpsScreenView cases use it to keep state across a pause.
    /// </summary>
    protected override void ChangeOutOfView(GameView changeTo) {
        base.ChangeOutOfView(changeTo);
        switch(currentView) {
        // Undoes the PreBeginRound swap so that the overview camera is live again.
        case GameView.PreBeginRound:
        	if(startViewCamera) {
	        	startViewCamera.enabled = false;
	        	overviewCamera.enabled = true;
        	}        	
        	showPreBeginRoundMessage = false;
	        break;
        // The grid camera is turned off on every round. EnableGridCamera does nothing when no grid
        // camera was found.
        case GameView.LaptopView:
            EnableGridCamera(false);
            
            if(((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.PrivateCloud) {
                // On PrivateCloud, pausing or opening instructions from the laptop keeps the
                // laptop drawn. Any other destination shuts the graph camera and the demand
                // profiles down.
                switch(changeTo) {
                case GameView.Paused:
                case GameView.InstructionsView:
                    showLaptop = true;
                    
                    if(laptopCamera) {
                        laptopCamera.enabled = true;
                    }
                    
                    break;
                default:
                    graphCamera.enabled = false;
                    DemandProfiles.Instance.enabled = false;
                    
                    break;
                }
            }
            
            break;
        // Pausing keeps the ops screen's graph and profiles running, and any other exit disables
        // both.
        case GameView.OpsScreenView:
            if(changeTo != GameView.Paused) {
                graphCamera.enabled = false;
                profiles.enabled = false;
            }
            
            break;
        case GameView.GridView:
            EnableGridCamera(false);
            showLaptop = false;
            laptopCamera.enabled = false;
            break;
        // Pauses the demand profiles on the way out of instructions as well, so the simulation is
        // not running when the next view opens.
        case GameView.InstructionsView:
            if(((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.PrivateCloud &&
                    DemandProfiles.Instance &&
                    DemandProfiles.Instance.enabled) {
                DemandProfiles.Instance.Pause();
            }
            break;
        case GameView.OptionsView:
            break;
        case GameView.PopupView:
            break;
        }
    }

    /// <summary>
    /// Immediate-mode GUI: every panel is laid out again on each OnGUI call. Each BeginArea,
    /// BeginHorizontal and BeginVertical must be matched by its End call within the same branch, or
    /// Unity's layout errors out.
    /// </summary>
    protected override void OnGUI() {
        base.OnGUI();
        
        // Collects clicks from several buttons so that one click sound plays at the end. Buttons
        // that do not set it make no sound here, and the player-size buttons play their own click.
        bool buttonPressed = false;

        // The scorecard appears on time up, level complete, or pause. It is not shown when pausing
        // on PrivateCloud while the demand profiles are enabled; the smaller strip further down is
        // drawn instead.
        if(showTimeUp || showLevelComplete ||
                (currentView == GameView.Paused &&
                 (((ServerRoomMissionStatus)MissionStatus.Instance).round != ServerRoomLevel.PrivateCloud ||
                  !DemandProfiles.Instance ||
                  !DemandProfiles.Instance.enabled))) {

            // Depth 0 draws this panel in front of GUI drawn at higher depths.
            GUI.depth = 0;

            //center scorecard
            Rect scorecardPosition = new Rect((1024 - scorecardBackground.width) / 2, (768 - scorecardBackground.height) / 2, scorecardBackground.width, scorecardBackground.height);
            // The card is centred on a 1024x768 layout. For example, a 624x468 background gives x
            // = (1024 - 624) / 2 = 200 and y = (768 - 468) / 2 = 150.
            GUILayout.BeginArea(scorecardPosition, scorecardBackground);

            //interior are of scorecard
            Rect interior = new Rect(50, 50, scorecardBackground.width - 100, scorecardBackground.height - 100);
            // The interior is inset 50 pixels on each side of the background, relative to the
            // outer area.
            GUILayout.BeginArea(interior);
            
            GUILayout.BeginHorizontal();

            GUILayout.FlexibleSpace();

            // Only one title is shown, chosen in this order: level complete first, then time up,
            // then options, then paused.
            if(showLevelComplete) {
                GUILayout.Label("Level Complete!");
            } else if(showTimeUp) {
                GUILayout.Label("Time Up!");
            } else if(showOptions) {
                GUILayout.Label("Options");
            } else {
                GUILayout.Label("PAUSED!");
            }

            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();

            GUILayout.BeginHorizontal();
            // The options panel is two columns: labels on the left, and the matching controls on
            // the right in the same order.
            if(showOptions) {
                GUILayout.FlexibleSpace();
                GUILayout.BeginVertical(GUILayout.Width(200));
                GUILayout.Label("Music:");
                // The volume runs from 0 to 1 and is shown as tenths rounded up to two digits. For
                // example, 0.55 gives 5.5, which becomes 6 and shows as "06", and 1.0 shows as
                // "10".
                GUILayout.Label("Volume: " + Mathf.CeilToInt(AudioListener.volume * 10).ToString("00"));
                GUILayout.Label("Quality: " + QualitySettings.currentLevel);

                // Web player builds cannot toggle full screen here, so the fourth row becomes a
                // player-size control instead.
                if(Application.platform != RuntimePlatform.OSXWebPlayer &&
                   Application.platform != RuntimePlatform.WindowsWebPlayer) {
                    GUILayout.Label("Full Screen:");
                } else {
                    GUILayout.Label("Player Size:");
                }

                GUILayout.EndVertical();

                GUILayout.BeginVertical();
                string buttonLabel = "Off";
                if(music && music.MusicOn()) {
                    buttonLabel = "On";
                }
                if(GUILayout.Button(buttonLabel)) {
                    if(music) {
                        music.ToggleMusic();
                    }

                    buttonPressed = true;
                }

                GUILayout.BeginHorizontal();
                // RepeatButton reports true on each frame it is held, so the volume moves 0.01 per
                // frame and is clamped to 0..1.
                if(GUILayout.RepeatButton("-")) {
                    AudioListener.volume = Mathf.Clamp01(AudioListener.volume - 0.01f);
                }
                if(GUILayout.RepeatButton("+")) {
                    AudioListener.volume = Mathf.Clamp01(AudioListener.volume + 0.01f);
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                // Quality changes step one level per click.
                if(GUILayout.Button("-")) {
                    buttonPressed = true;
                    QualitySettings.DecreaseLevel();
                }
                if(GUILayout.Button("+")) {
                    buttonPressed = true;
                    QualitySettings.IncreaseLevel();
                }
                GUILayout.EndHorizontal();

                if(Application.platform != RuntimePlatform.OSXWebPlayer &&
                   Application.platform != RuntimePlatform.WindowsWebPlayer) {
                    string fullScreenLabel = "Turn On";
                    if(Screen.fullScreen) {
                        fullScreenLabel = "Exit";
                    }

                    // Flips the current full-screen state, and the label shows which way the next
                    // click goes.
                    if(GUILayout.Button(fullScreenLabel)) {
                        Screen.fullScreen = !Screen.fullScreen;
                    }
                } else {
                    GUILayout.BeginHorizontal();
                    if(GUILayout.Button("-")) {
                        GUIAudio.Instance.PlayButtonClick();

                        // Asks the hosting page to resize the player to 90% of its current size,
                        // clamped to 600..1024 by 400..768. For example, 800x600 becomes 720x540,
                        // and the plus button below sends 880x660 for the same size.
                        Application.ExternalCall("shrinkPlayerSize", Mathf.Clamp(Screen.width * 0.9f, 600, 1024), Mathf.Clamp(Screen.height * 0.9f, 400, 768));
                    }
                    if(GUILayout.Button("+")) {
                        GUIAudio.Instance.PlayButtonClick();

                        Application.ExternalCall("shrinkPlayerSize", Mathf.Clamp(Screen.width * 1.1f, 600, 1024), Mathf.Clamp(Screen.height * 1.1f, 400, 768));
                    }
                    GUILayout.EndHorizontal();
                }

                GUILayout.EndVertical();

                GUILayout.FlexibleSpace();
            } else {
                // The scorecard is three parallel columns (names, targets, your values) whose rows
                // line up only by order. Each branch must emit the same number of labels, which is
                // why hidden metrics still print "--".
                GUILayout.BeginVertical();
                GUILayout.Label("SCORECARD");

                // Consolidation and Virtualization list six metric rows. PrivateCloud lists three
                // demand-profile rows, or none if no DemandProfiles was found in Start.
                if(((ServerRoomMissionStatus)MissionStatus.Instance).round != ServerRoomLevel.PrivateCloud) {
                    GUILayout.Label("TCO Reduction:");
    
                    GUILayout.Label("Business Agility:");
    
                    GUILayout.Label("Power Consumption:");
    
                    GUILayout.Label("Remaining Budget:");

                    GUILayout.Label("CO2 Emissions");

                    GUILayout.Label("Operational Cabinets:");
                }
                else if(demandProfiles) {
                    GUILayout.Label("Business Revenue:");
    
                    GUILayout.Label("Investment:");
    
                    GUILayout.Label("Services Deployed:");
                }
                
                GUILayout.Label("Level Score:");
                GUILayout.EndVertical();

                GUILayout.BeginVertical();
                GUILayout.Label("Target Score");

                if(((ServerRoomMissionStatus)MissionStatus.Instance).round != ServerRoomLevel.PrivateCloud) {
                    // ShowMetric decides per metric whether the real value or a "--" placeholder
                    // fills the row.
                    if(((ServerRoomMissionStatus)MissionStatus.Instance).ShowMetric(ServerRoomMetric.TCO)) {
                        GUILayout.Label(Formatter.FormatCurrency(((ServerRoomMissionStatus)MissionStatus.Instance).TargetTCO()));
                    } else {
                        GUILayout.Label("--");
                    }

                    // Agility is always shown, with no ShowMetric check.
                    GUILayout.Label(((ServerRoomMissionStatus)MissionStatus.Instance).TargetAgility().ToString());

                    if(((ServerRoomMissionStatus)MissionStatus.Instance).ShowMetric(ServerRoomMetric.Power)) {
                        GUILayout.Label(Formatter.FormatWattage(((ServerRoomMissionStatus)MissionStatus.Instance).TargetPower() * 1000));
                    } else {
                        GUILayout.Label("--");
                    }

                    //no obvious target to use here - allow any positive budget
                    GUILayout.Label("--");

                    if(((ServerRoomMissionStatus)MissionStatus.Instance).ShowMetric(ServerRoomMetric.CO2)) {
                        GUILayout.Label(((ServerRoomMissionStatus)MissionStatus.Instance).TargetCO2() + " lb");
                    } else {
                        GUILayout.Label("--");
                    }

                    if(((ServerRoomMissionStatus)MissionStatus.Instance).ShowMetric(ServerRoomMetric.DCU)) {
                        GUILayout.Label(((ServerRoomMissionStatus)MissionStatus.Instance).TargetDCU().ToString());
                    } else {
                        GUILayout.Label("--");
                    }
                }
                else if(demandProfiles) {
                    //revenue
                    GUILayout.Label(Formatter.FormatCurrency(demandProfiles.OptimalRevenue));
                    //investment
                    GUILayout.Label(Formatter.FormatCurrency(demandProfiles.OptimalSpend));
                    //deployed
                    GUILayout.Label(demandProfiles.OptimalDeployed.ToString());
                }
                
                GUILayout.EndVertical();

                GUILayout.BeginVertical();
                GUILayout.Label("Your Score");

                if(((ServerRoomMissionStatus)MissionStatus.Instance).round != ServerRoomLevel.PrivateCloud) {
                    if(((ServerRoomMissionStatus)MissionStatus.Instance).ShowMetric(ServerRoomMetric.TCO)) {
                        // Shows the reduction rather than the current cost. For example, an
                        // initial TCO of 500000 and a network TCO of 420000 display 80000.
                        GUILayout.Label(Formatter.FormatCurrency(((ServerRoomMissionStatus)MissionStatus.Instance).InitialTCO - ((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.TCO));
                    } else {
                        GUILayout.Label("--");
                    }

                    GUILayout.Label(((ServerRoomMissionStatus)MissionStatus.Instance).GetAgility().ToString());

                    if(((ServerRoomMissionStatus)MissionStatus.Instance).ShowMetric(ServerRoomMetric.Power)) {
                        // Both the target and the actual power are multiplied by 1000 before
                        // FormatWattage, so the two columns stay on the same scale.
                        GUILayout.Label(Formatter.FormatWattage(((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.PowerConsumption * 1000));
                    } else {
                        GUILayout.Label("--");
                    }

                    if(((ServerRoomMissionStatus)MissionStatus.Instance).ShowMetric(ServerRoomMetric.Budget)) {
                        GUILayout.Label(Formatter.FormatCurrency(((ServerRoomMissionStatus)MissionStatus.Instance).GameState.BusinessState.BudgetLeft));
                    } else {
                        GUILayout.Label("--");
                    }

                    //(co2) lb =(kWh) kW/h ÷ 2160 cycles at 12KV + 696 cycles at 26kV = 2808. 2808/ (lb CO2)
                    if(((ServerRoomMissionStatus)MissionStatus.Instance).ShowMetric(ServerRoomMetric.CO2)) {
                        // Multiplication comes before division, so a power consumption of 10 gives
                        // 28080 / 2160 = 13 lb.
                        GUILayout.Label(((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.PowerConsumption * 2808 / 2160 + " lb");
                    } else {
                        GUILayout.Label("--");
                    }
                    
                    if(((ServerRoomMissionStatus)MissionStatus.Instance).ShowMetric(ServerRoomMetric.DCU)) {
                        // The DCU figure is the number of cabinets currently in the network.
                        int dcu = ((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.Cabinets.Count;
                        GUILayout.Label(dcu.ToString());
                    } else {
                        GUILayout.Label("--");
                    }
                }
                else if(demandProfiles) {
                    //revenue
                    GUILayout.Label(Formatter.FormatCurrency(demandProfiles.Revenue));
                    //investment
                    GUILayout.Label(Formatter.FormatCurrency(demandProfiles.TotalSpend));
                    //deployed
                    GUILayout.Label(demandProfiles.Deployed.ToString());
                }
                
                // The level score closes the name column and the "Your Score" column.
                GUILayout.Label(((ServerRoomMissionStatus)MissionStatus.Instance).LevelScore.ToString());

                GUILayout.EndVertical();

                // Elapsed time is only listed on the time-up and level-complete cards, not when
                // paused.
                if(currentView != GameView.Paused) {
                    GUILayout.BeginVertical();
                    GUILayout.Label("Time Taken");
                    // The inner cast truncates the remaining time. For example, missionTime 300
                    // and ElapsedTime 125.6 leave 174.4, which becomes 174, so 300 - 174 = 126
                    // seconds is shown.
                    GUILayout.Label(Formatter.FormatTime((int)(MissionStatus.Instance.Timer.missionTime - (int)(MissionStatus.Instance.Timer.missionTime - MissionStatus.Instance.Timer.ElapsedTime))));
                    GUILayout.EndVertical();
                }
            }
            GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();

            string buttonText = "Options";
            if(showOptions) {
                buttonText = "Scorecard";
            }

            // Switching between options and scorecard is only offered while paused.
            if(currentView == GameView.Paused) {
                if(GUILayout.Button(buttonText)) {
                    showOptions = !showOptions;
                    buttonPressed = true;
                }
            }

            // Restart is offered on every version of the card, including after time up.
            if(GUILayout.Button("Restart Level")) {
                ((ServerRoomMissionStatus)MissionStatus.Instance).RestartRound();
            }

            if(((ServerRoomMissionStatus)MissionStatus.Instance).round != ServerRoomLevel.PrivateCloud) {
                // The level's result is saved only when a DataCenterLevelResults instance exists,
                // and the next level loads either way.
                if(GUILayout.Button("Next Level")) {
                    // the level's result is kept for the results at the mission's end
                    if(DataCenterLevelResults.Instance) {
                        DataCenterLevelResults.Instance.SaveLevelResult(((ServerRoomMissionStatus)MissionStatus.Instance).round);
                    }
                    ((ServerRoomMissionStatus)MissionStatus.Instance).LoadNextLevel();
                }
            }
            
			// On PrivateCloud this shows the mission results. On the other rounds it returns to
			// the hub without saving a level result.
			if(GUILayout.Button("End Mission")) {
                // the last level's scorecard ends the mission with its results
                if(((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.PrivateCloud) {
                    StartCoroutine(LoadResults());
                } else {
                    MissionStatus.Instance.ReturnToHub();
                }
            }
            
            // Continue calls the same Pause method as the close button below.
            if(currentView == GameView.Paused) {
                if(GUILayout.Button("Continue")) {
                    MissionStatus.Instance.Pause();
                    buttonPressed = true;
                }
            }
            
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            GUILayout.EndArea();//end interior

            GUILayout.EndArea();

            if(currentView == GameView.Paused) {
                // 512 is half of 1024, so this places a 50-pixel button 60 pixels left of the
                // card's right edge and 10 pixels below its top. For example, a card 624 wide ends
                // at 824, and the button starts at 764.
                Rect closePosition = new Rect(512 + scorecardBackground.width / 2 - 60, (768 - scorecardBackground.height) / 2 + 10, 50, 50);
                if(Button(closePosition, closeButtonTexture, new GUIStyle())) {
                    buttonPressed = true;
                    MissionStatus.Instance.Pause();
                }
            }
        }

        //show level message panel
        if(currentView == GameView.Paused &&
            ((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.PrivateCloud &&
            DemandProfiles.Instance && DemandProfiles.Instance.enabled) {

            // A 400-pixel strip centred horizontally (312 + 200 = 512) near the bottom. It
            // replaces the scorecard while the PrivateCloud demand simulation is paused.
            Rect progressPosition = new Rect(312, 600, 400, 30);
            GUILayout.BeginArea(progressPosition);

            GUILayout.BeginHorizontal();

            GUILayout.FlexibleSpace();
            if(GUILayout.Button("Restart Level")) {
                ((ServerRoomMissionStatus)MissionStatus.Instance).RestartRound();
            }

            if(((ServerRoomMissionStatus)MissionStatus.Instance).round != ServerRoomLevel.PrivateCloud) {
                if(GUILayout.Button("Next Level")) {
                    ((ServerRoomMissionStatus)MissionStatus.Instance).LoadNextLevel();
                }
            }
            
			if(GUILayout.Button("End Mission")) {
                MissionStatus.Instance.ReturnToHub();
            }
            
            if(currentView == GameView.Paused) {
                if(GUILayout.Button("Continue")) {
                    MissionStatus.Instance.Pause();
                    buttonPressed = true;
                }
            }
            GUILayout.FlexibleSpace();

            GUILayout.EndHorizontal();

            GUILayout.EndArea();
        }

        // The begin-round card lists the mission instructions one numbered line per row.
        if(showBeginRound) {
            //center scorecard
            Rect scorecardPosition = new Rect((1024 - scorecardBackground.width) / 2, (768 - scorecardBackground.height) / 2, scorecardBackground.width, scorecardBackground.height);
            GUILayout.BeginArea(scorecardPosition, scorecardBackground);

            //interior are of scorecard
            Rect interior = new Rect(50, 50, scorecardBackground.width - 100, scorecardBackground.height - 100);
            GUILayout.BeginArea(interior);
            
            GUILayout.FlexibleSpace();

            int line = 0;
            // Each newline in Instructions() starts a numbered item, numbered from 1 by the line
            // counter.
            string[] lines = MissionStatus.Instance.Instructions().Split('\n');
            for(int ndx=0, size=lines.Length;ndx<size;ndx++) {
                string instruction = lines[ndx];
                line++;
                
                if(((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.PrivateCloud) {
                    string output = instruction.Replace("NL", "\n");

                    // On PrivateCloud, a literal "NL" inside an item becomes a line break. Items 1
                    // to 3 appear on page 0 and items 4 onward on any later page, so a three-item
                    // list leaves the second page empty.
                    if(instructionsPage == 0 && line < 4 || instructionsPage > 0 && line >= 4) {
                        GUILayout.BeginHorizontal();
                        GUILayout.Label(line + ".", GUILayout.Width(18.0f));
                        GUILayout.Label(output);
                        GUILayout.EndHorizontal();
                    }
                } else {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label(line + ".", GUILayout.Width(18.0f));
                    GUILayout.Label(instruction);
                    GUILayout.EndHorizontal();
                }
            }

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            // The start prompt replaces the Next Page button once the last page is reached. On
            // other rounds there is only one page.
            if(((ServerRoomMissionStatus)MissionStatus.Instance).round != ServerRoomLevel.PrivateCloud || instructionsPage > 0) {
                GUILayout.Label("Press the PLAY BUTTON to Start");
            }
            else {
 
                if(GUILayout.Button("Next Page")) {
                    instructionsPage++;
                }               
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();


            GUILayout.FlexibleSpace();

            GUILayout.EndArea();//end interior

            GUILayout.EndArea();
        }

        // The instructions panel repeats the begin-round listing, adding a way back to
        // ExploreView.
        if(showInstructions) {
            GUI.depth = 0;

            //center scorecard
            Rect scorecardPosition = new Rect((1024 - scorecardBackground.width) / 2, (768 - scorecardBackground.height) / 2, scorecardBackground.width, scorecardBackground.height+40);
            // The outer area is 40 pixels taller than the background, while the interior keeps the
            // same inset.
            GUILayout.BeginArea(scorecardPosition, scorecardBackground);

            //interior are of scorecard
            Rect interior = new Rect(50, 50, scorecardBackground.width - 100, scorecardBackground.height - 100);
            GUILayout.BeginArea(interior);
            
            GUILayout.FlexibleSpace();

            int line = 0;
            string[] lines = MissionStatus.Instance.Instructions().Split('\n');
            for(int ndx=0, size=lines.Length;ndx<size;ndx++) {
                string instruction = lines[ndx];
                line++;
                
                if(((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.PrivateCloud) {
                    string output = instruction.Replace("NL", "\n");

                    if(instructionsPage == 0 && line < 4 || instructionsPage > 0 && line >= 4) {
                        GUILayout.BeginHorizontal();
                        GUILayout.Label(line + ".", GUILayout.Width(18.0f));
                        GUILayout.Label(output);
                        GUILayout.EndHorizontal();
                    }
                } else {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label(line + ".", GUILayout.Width(18.0f));
                    GUILayout.Label(instruction);
                    GUILayout.EndHorizontal();
                }
            }

            // Continue and the close button both leave for ExploreView, and leaving
            // InstructionsView pauses the PrivateCloud demand profiles.
            if(((ServerRoomMissionStatus)MissionStatus.Instance).round != ServerRoomLevel.PrivateCloud || instructionsPage > 0) {
                GUILayout.BeginHorizontal();
                GUILayout.Label("Good Luck");
                GUILayout.FlexibleSpace();
                if(GUILayout.Button("Continue")) {
                    ChangeView(GameView.ExploreView);
                    buttonPressed = true;
                }
                GUILayout.EndHorizontal();
            }
            else {
                GUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();
                if(GUILayout.Button("Next Page")) {
                    instructionsPage++;
                }
                GUILayout.EndHorizontal();
            }
            
            GUILayout.FlexibleSpace();

            GUILayout.EndArea();//end interior

            GUILayout.EndArea();

            // Same position as the pause card's close button, derived from the background size.
            Rect closePosition = new Rect(512 + scorecardBackground.width / 2 - 60, (768 - scorecardBackground.height) / 2 + 10, 50, 50);
            if(Button(closePosition, closeButtonTexture, new GUIStyle())) {
                ChangeView(GameView.ExploreView);
                buttonPressed = true;
            }
        }

        // The banner's style is rebuilt on every OnGUI call with the inherited messageFont and
        // black centred text.
        if(showPreBeginRoundMessage) {
            GUIStyle style = new GUIStyle();
            style.font = messageFont;
            style.normal.textColor = Color.black;
            style.alignment = TextAnchor.MiddleCenter;
            
        
            // A 500-pixel-wide banner centred at the top: 262 + 250 = 512.
            Rect progressPosition = new Rect(262, 2, 500, 40);
            GUILayout.BeginArea(progressPosition);

            GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label("Click on the Glowing Room to enter the Data Center", style);
            
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.FlexibleSpace();

            GUILayout.EndArea();
        }

        // Plays at most one click per frame, however many flagged buttons were pressed.
        if(buttonPressed) {
            GUIAudio.Instance.PlayButtonClick();
        }
    }
    
    /// <summary>
    /// Coroutine run from End Mission on PrivateCloud. It switches to the loading view, saves the
    /// last level's result, waits for the results scene if streaming, then loads it.
    /// </summary>
    System.Collections.IEnumerator LoadResults() {
        ChangeView(GameView.Loading);
        
        string nextScreen = "DataCenterResults";
        // The save must come before the Destroy below, because it reads the round from
        // MissionStatus.Instance.
        if(DataCenterLevelResults.Instance) {
            DataCenterLevelResults.Instance.SaveLevelResult(((ServerRoomMissionStatus)MissionStatus.Instance).round);
        }

        // Web players stream scenes, so the coroutine yields one frame at a time until
        // DataCenterResults can be loaded. Other platforms go straight on.
        if(Application.platform == RuntimePlatform.OSXWebPlayer ||
           Application.platform == RuntimePlatform.WindowsWebPlayer) {
            while(!Application.CanStreamedLevelBeLoaded(nextScreen)) {
                yield return 0;
            }
        }
        
        // The mission status object is destroyed before the results scene is loaded.
        Destroy(MissionStatus.Instance.gameObject);
        
        Application.LoadLevel(nextScreen);
    }
    
    /// <summary>
    /// Start assigns gridCamera only on the Virtualization round, so on every other round this call
    /// does nothing.
    /// </summary>
    private void EnableGridCamera(bool enable) {
        if(gridCamera != null) {
            gridCamera.enabled = enable;
        }
    }
}
