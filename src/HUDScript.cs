/*
 * Draws a game HUD with Unity's immediate-mode OnGUI on a 1024x768 virtual canvas that is scaled
 * to the real screen. Each pass lays out a side dock of metric gauges, a bottom dock of view
 * buttons, a timer and a map frame. The buttons switch views through GUIManager or pause and start
 * the mission through MissionStatus. Every clickable lozenge stores its tooltip in a dictionary
 * under a running control index and passes that index as the GUIContent tooltip; after all
 * controls are drawn, GUI.tooltip is used to find and draw the hovered entry. FlashButton starts
 * coroutines that flip shared flags, and OnGUI reads those flags to blink the play and laptop
 * buttons or hide metric gauges.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Casts MissionStatus.Instance to ServerRoomMissionStatus throughout, so it needs that mission
/// type, plus the GUIManager, CameraSwitcher and GUIAudio singletons, to be present in the scene.
/// </summary>
public class HUDScript : MonoBehaviour {
    /// <summary>
    /// Seconds between blink toggles for the button overlays and the metric gauges.
    /// </summary>
    protected float flashTime = 0.5f;
    public   Texture redLightTexture;
    public   Texture amberLightTexture;
    public   Texture greenLightTexture;
    public   Texture timerTexture;
    public   Texture sideDockTexture;
    public   Texture bottomDockTexture;
    public   Texture mapFrameTexture;
    public   Texture sadTexture;
    public   Texture middlingTexture;
    public   Texture happyTexture;
    public   Texture tooltipTexture;
    public   Texture wideTooltipTexture;
    public   Texture poweredByG2G3Texture;
    /// <summary>
    /// One GUIStyle is shared by every label and button here, and its alignment is changed as
    /// drawing goes on, so each draw sees whatever alignment the previous step left.
    /// </summary>
    public   GUIStyle style;
    public   Texture flashingStartTexture;
    public   Texture flashingLaptopTexture;
            
    /// <summary>
    /// Found once in Awake; OnGUI reads TimeLeft for the gauge and, in the private cloud round,
    /// starts its state machine from the laptop button.
    /// </summary>
    protected MissionTimer timer;
    protected enum TooltipLocation { Right, Left, Above, Below }
    protected enum TooltipWidth { Normal, Wide }
    /// <summary>
    /// Holds what is needed to draw one tooltip after all controls exist: the rectangle of the
    /// owning control, the text, the side to place it on and the background width.
    /// </summary>
    protected struct Tooltip {
        public Rect ParentLocation;
        public string Text;
        public TooltipLocation Location;
        public TooltipWidth Width;

        /// <summary>
        /// Defaults to the 300-wide background.
        /// </summary>
        public Tooltip(Rect parentLocation, string text, TooltipLocation location)
        {
            this.ParentLocation = parentLocation;
            this.Text = text;
            this.Location = location;
            this.Width = TooltipWidth.Normal;
        }

        public Tooltip(Rect parentLocation, string text, TooltipLocation location, TooltipWidth width)
        {
            this.ParentLocation = parentLocation;
            this.Text = text;
            this.Location = location;
            this.Width = width;
        }
      
    };
    
    /// <summary>
    /// Keys are control indices as strings, the same strings handed to GUIContent as tooltips, so
    /// GUI.tooltip maps straight back to an entry; entries are overwritten on each pass as the
    /// indices restart from zero.
    /// </summary>
    protected Dictionary<string, Tooltip> controlIndexToToolTip;
    /// <summary>
    /// Reset to zero at the start of OnGUI and increased by each Lozenge call, so a key names
    /// whichever lozenge was drawn at that position on this pass; drawing a lozenge conditionally
    /// shifts the keys of the ones after it.
    /// </summary>
    protected int controlIndex;

    /// <summary>
    /// flashStartButton keeps the blink coroutine looping, and clearing it stops the loop;
    /// flashStartVisible is the on/off phase that OnGUI draws.
    /// </summary>
    protected bool flashStartButton = false;
    protected bool flashStartVisible = false;

    /// <summary>
    /// Same pair for the laptop button; clicking the laptop clears flashLaptopButton.
    /// </summary>
    protected bool flashLaptopButton = false;
    protected bool flashLaptopVisible = false;

    /// <summary>
    /// Indexed 0 TCO, 1 Agility, 2 Power, 3 Budget, 4 CO2, 5 DCU, matching the metricId order in
    /// OnGUI; a true entry makes OnGUI skip that gauge entirely for the current blink phase.
    /// </summary>
    protected bool[] flashLozengeValues;
    /// <summary>
    /// True while a FlashLozenge coroutine for that index is running, so FlashButton does not start
    /// a second one.
    /// </summary>
    protected bool[] flashLozengeValuesOn;
    
    /// <summary>
    /// Set on every OnGUI pass to the bottom dock rectangle; until the first pass it is an empty
    /// Rect, so InIgnoreRect returns false.
    /// </summary>
    protected Rect ignoreRect;
    
    public bool InIgnoreRect(Vector3 mousePosition) {
        // GUI coordinates run top-down on a 1024x768 virtual canvas while Input.mousePosition runs
        // bottom-up in screen pixels, so the position is scaled to the canvas and y is flipped; on
        // a 1024x768 screen, mouse y 100 becomes 668.
        mousePosition.x = mousePosition.x * 1024 / Screen.width;
        mousePosition.y = 768 - mousePosition.y * 768 / Screen.height;
        if (ignoreRect.Contains(mousePosition)) {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// The arrays hold one slot per metric gauge; OnGUI reads timer without a null check, so a
    /// MissionTimer must exist when the HUD draws.
    /// </summary>
    private void Awake() {
        timer = (MissionTimer)FindObjectOfType(typeof(MissionTimer));
        controlIndexToToolTip = new Dictionary<string, Tooltip>();
        flashLozengeValues = new bool[6];
        flashLozengeValuesOn = new bool[6];

        for(int i = 0; i < flashLozengeValues.Length; i++){
            flashLozengeValues[i] = false;
        }

    }

    /// <summary>
    /// Draws a texture as a non-clickable label in the shared style; used for the dock backgrounds
    /// and the blinking overlays.
    /// </summary>
    protected void Texture(Rect location, Texture texture) {
        GUI.Label(location, texture, style);
    }

    /// <summary>
    /// Draws a clickable area with a legend across its lower part and returns the GUIManager button
    /// result, which OnGUI treats as a click. The tooltip is registered before the index is
    /// increased, so the key matches the string given to the button. The legend is a composite
    /// format string filled from arguments, so literal braces in it must be doubled. Example legend
    /// area for a 68x90 rect: x+5, y+63, 58 wide, 17 high.
    /// </summary>
    protected bool Lozenge(
        Rect location, 
        Texture texture, 
        string tooltip,
        TooltipLocation toolTipLocation,
        string legend,
        bool wideTooltip,
        params object[] arguments)
    {
        string controlString = controlIndex.ToString();
        TooltipWidth width = TooltipWidth.Normal;
        if (wideTooltip) {
            width = TooltipWidth.Wide;
        }
        controlIndexToToolTip[controlString] = new Tooltip(location, tooltip, toolTipLocation, width);
        controlIndex++;
        
        bool ret;
        // Without a texture the button gets empty content, so the control shows no image of its
        // own and only the style draws.
        if (texture != null) {
            ret = GUIManager.Instance.Button(location, new GUIContent(texture, controlString), style);
        } else {
            ret = GUIManager.Instance.Button(location, new GUIContent("", controlString), style);
            
        }
        
        float margin = 5.0f;

        // These GUI colour settings persist for every control drawn later in the same pass; the
        // tooltip block sets them again itself.
        GUI.contentColor = Color.white;
        GUI.color = Color.white;
        Color backgroundColor = new Color(0, 0, 0, 0);
        GUI.backgroundColor = backgroundColor;
        style.alignment = TextAnchor.UpperCenter;

        Rect labelLocation = new Rect(
            location.xMin + margin,
            location.yMin + location.height * 7 / 10,
            location.width - 2.0f * margin,
            location.height - 2.0f * margin - location.height * 7 / 10);

        GUI.Label(labelLocation, string.Format(legend, arguments), style);
            
        return ret;
    }
    
    /// <summary>
    /// Uses the 300-wide tooltip.
    /// </summary>
    protected bool Lozenge(
        Rect location, 
        Texture texture, 
        string tooltip,
        TooltipLocation toolTipLocation,
        string legend,
        params object[] arguments)
    {
        return Lozenge(location, texture, tooltip, toolTipLocation, legend, false, arguments);
    }

    /// <summary>
    /// Places the tooltip above and passes no legend.
    /// </summary>
    protected bool Lozenge(Rect location, Texture texture, string tooltip)
    {
        return Lozenge(location, texture, tooltip, TooltipLocation.Above);
    }

    /// <summary>
    /// Resolves to the params overload with an empty legend and no arguments.
    /// </summary>
    protected bool Lozenge(Rect location, Texture texture, string tooltip, TooltipLocation toolTipLocation)
    {
        return Lozenge(location, texture, tooltip, toolTipLocation, "");
    }

    /// <summary>
    /// Draws only the legend, in the same lower band Lozenge uses. It registers no tooltip and does
    /// not move controlIndex, so the keys of later lozenges are unchanged. OnGUI uses it for the
    /// "--" placeholder of a metric that is not shown.
    /// </summary>
    protected void TextLozenge(
        Rect location, 
        Texture texture,
        string legend,
        params object[] arguments)
    {
        float margin = 5.0f;

        GUI.contentColor = Color.white;
        GUI.color = Color.white;
        Color backgroundColor = new Color(0, 0, 0, 0);
        GUI.backgroundColor = backgroundColor;
        style.alignment = TextAnchor.UpperCenter;

        Rect labelLocation = new Rect(
            location.xMin + margin,
            location.yMin + location.height * 7 / 10,
            location.width - 2.0f * margin,
            location.height - 2.0f * margin - location.height * 7 / 10);

        GUI.Label(labelLocation, string.Format(legend, arguments), style);
    }

    protected bool TargetedLozenge(
        Rect location, 
        Texture texture,
        float current,
        float initial,
        float target,
        string tooltip,
        TooltipLocation tooltipLocation, 
        string legend,
        params object[] arguments)
    {
        bool ret = Lozenge(location, texture, tooltip, tooltipLocation, legend, arguments);
        Texture light;

        // The light shows progress from initial toward target as a fraction of the full distance.
        // With initial 0 and target 300, a value of 200 or more is green, 99 or more is amber, and
        // anything lower is red. Both sides are multiplied by the signed distance, so this works for
        // targets above or below initial and a move away from the target stays red. If target
        // equals initial, every value is green.
        float distance = target - initial;
        if((current - initial) * distance >= 0.66f * distance * distance) {
            light = greenLightTexture;
        } else if((current - initial) * distance >= 0.33f * distance * distance) {
            light = amberLightTexture;
        } else {
            light = redLightTexture;
        }

        // The light is half the button width, and it is centred on the right edge: for a 68-wide
        // gauge it is 34x34 and runs from xMax-17 to xMax+17, starting 45 percent of the way down.
        float lightSize = location.width / 2.0f;
        Rect lightLocation = new Rect(
            location.xMax - lightSize / 2.0f,  // 1/2 on right side of button
            location.yMin + location.height * 45 / 100,
            lightSize,
            lightSize);

        // Drawn without the shared style, so the default skin applies.
        GUI.Label(lightLocation, light);
        return ret;
    }
    
    /// <summary>
    /// Maps the round to 1, 2 or 3 for the "Level" label; any other round value also shows 1.
    /// </summary>
    private int LevelNumber() {
        switch(((ServerRoomMissionStatus)MissionStatus.Instance).round) {
            case ServerRoomLevel.Consolidation:
                return 1;
            case ServerRoomLevel.Virtualization:
                return 2;
            case ServerRoomLevel.PrivateCloud:
                return 3;
        }
        
        return 1;
    }
    
    /// <summary>
    /// Runs for every GUI event, so the whole layout, the clicks and the tooltip lookup are
    /// repeated on each call within a frame.
    /// </summary>
    protected virtual void OnGUI() {
        Vector3 translation = Vector3.zero;
        Quaternion rotation = Quaternion.identity;
        // All rectangles below are written for 1024x768, and this matrix stretches them to the
        // screen; on 2048x1536 both scales are 2.
        Vector3 scaling = new Vector3(Screen.width / 1024.0f, Screen.height / 768.0f, 1);
        GUI.matrix = Matrix4x4.TRS(translation, rotation, scaling);

        bool paused = MissionStatus.Instance.IsPaused;
        // Any phase other than Setup counts as started; most buttons below act only when started
        // and not paused.
        bool isInitialized = MissionStatus.Instance.RoundPhase != RoundPhase.Setup;

        controlIndex = 0;
        
        float timerWidth = 75;
        float timerHeight = 100;
        int iconSize = 55;
        int iconHeight = 50;
        int goalWidth = 96;
        int goalHeight = 96;
        
        // Setting xMin or yMin keeps the far edge fixed, so the frame grows 4 left, 8 right, 3 up
        // and 6 down: (712, 610.5, 307, 153.5) becomes (708, 607.5, 319, 162.5).
        Rect mapLocation = new Rect(712, 610.5f, 307, 153.5f);
        mapLocation.xMin -= 4;
        mapLocation.yMin -= 3;
        mapLocation.width += 8;
        mapLocation.height += 6;
        
        Rect mapGoalsLocation = new Rect(-20, 14, 233, 722);
        // Anchors the texture at its pixel size to the bottom-left corner of the canvas.
        Rect poweredByLocation = new Rect(0, 768 - poweredByG2G3Texture.height, poweredByG2G3Texture.width, poweredByG2G3Texture.height);
        
        int bottomDockWidth = 455;
        int bottomDockHeight = 128;
        
        // Centres the dock in the gap between the side dock and the map: the side dock ends at 213
        // and the map starts at 708, so x = 213 + (495 - 455) / 2 = 233, and y = 648 lets 8 pixels
        // hang below the canvas.
        Rect bottomDockLocation = new Rect(mapGoalsLocation.xMax + (mapLocation.xMin -  mapGoalsLocation.xMax - bottomDockWidth) / 2, 768 - bottomDockHeight + 8, bottomDockWidth, bottomDockHeight);
        ignoreRect = bottomDockLocation; // HUD is going to be somewhat non-standard and this rect will be used to prevent clicks in blank areas in the main loop
        
        Rect timerLocation = new Rect(
            995 - timerWidth,
            14, 
            timerWidth, 
            timerHeight);
        
        Rect helpLocation = new Rect(
            bottomDockLocation.xMin + 34, 
            bottomDockLocation.yMin + 34, 
            iconSize, 
            iconHeight);
        Rect chatLocation = new Rect(
            bottomDockLocation.xMin + 103, 
            bottomDockLocation.yMin + 34, 
            iconSize, 
            iconHeight);
        Rect twitterLocation = new Rect(
            bottomDockLocation.xMin + 173, 
            bottomDockLocation.yMin + 34, 
            iconSize, 
            iconHeight);
        Rect laptopLocation = new Rect(
            bottomDockLocation.xMin + 113 + 130, 
            bottomDockLocation.yMin + 34, 
            iconSize, 
            iconHeight);
        Rect toggleLocation = new Rect(
                bottomDockLocation.xMin + 360,
                bottomDockLocation.yMin + 20,                
                76,
                76);
        // Play and Pause share a column inside the dock, with Pause 52 below Play.
        Rect playLocation = new Rect(
            bottomDockLocation.xMin + 309,
            bottomDockLocation.yMin + 18, 
            35, 
            30);
        Rect pauseLocation = new Rect(
            bottomDockLocation.xMin + 309,
            bottomDockLocation.yMin + 18 + 52, 
            35, 
            30);
        
        // The six gauge slots stack 100 apart from y 29 at x 26, in the order that metricId and
        // FlashButton use.
        Rect tcoLocation = new Rect(
            mapGoalsLocation.xMin + 46, 
            mapGoalsLocation.yMin + 15, 
            68, 
            90);
        Rect agilityLocation = new Rect(
            mapGoalsLocation.xMin + 46, 
            mapGoalsLocation.yMin + 15 + 100, 
            68, 
            90);
        Rect powerLocation = new Rect(
            mapGoalsLocation.xMin + 46, 
            mapGoalsLocation.yMin + 15 + 200, 
            68, 
            90);
        Rect budgetLocation = new Rect(
            mapGoalsLocation.xMin + 46, 
            mapGoalsLocation.yMin + 15 + 300, 
            68, 
            90);
        Rect co2Location = new Rect(
            mapGoalsLocation.xMin + 46, 
            mapGoalsLocation.yMin + 15 + 400, 
            68, 
            90);
        Rect dcuLocation = new Rect(
            mapGoalsLocation.xMin + 46, 
            mapGoalsLocation.yMin + 15 + 500, 
            68, 
            90);
        Rect levelLocation = new Rect(
            mapGoalsLocation.xMin + 135, mapGoalsLocation.yMin + 660, 90, 25);
        // The -80 and +80 cancel out, giving (10, 634, 96, 96).
        Rect goalLocation = new Rect(mapGoalsLocation.xMin + 30, mapGoalsLocation.yMin + 620 - 80 + 80, goalWidth, goalHeight);
        
        // Backgrounds are drawn first, so every control drawn later appears on top of them.
        Texture(mapGoalsLocation, sideDockTexture);
        Texture(bottomDockLocation, bottomDockTexture);
        Texture(poweredByLocation, poweredByG2G3Texture);
        // map
        if(CameraSwitcher.Instance.overviewCamera.gameObject.active)  // if map view active
        {
            // The map frame lozenge only carries a wide tooltip over the overview camera; it is
            // left out on the ops screen and before the round begins.
            if (GUIManager.Instance.CurrentView != GameView.OpsScreenView && GUIManager.Instance.CurrentView != GameView.PreBeginRound) {
                Lozenge(mapLocation, mapFrameTexture, "Click to navigate quickly to a location in the Data Center", TooltipLocation.Left, "", true);
            }
        }
        
        // Gathers every click that should make a sound, so one click clip plays at the end however
        // many buttons reacted.
        bool play = false;


        // gauge
        Lozenge(
            timerLocation, 
            timerTexture, 
            "Remaining time",
            TooltipLocation.Left,
            timer.TimeLeft);   

        // One button toggles views: from the overview it returns to the explore view, and
        // otherwise it opens the overview, which the private cloud round does not allow. It plays
        // the transition clip instead of the click.
        if (CameraSwitcher.Instance.IsInOverview()) {
            
            if (Lozenge(toggleLocation, null, "Normal view", TooltipLocation.Above, "")) {
                if (isInitialized && !paused) {
                    GUIAudio.Instance.PlayTransitionClip();
                    GUIManager.Instance.ChangeView(GameView.ExploreView);
                }
            }
        } else {
            string toolText = "Analysis view";
            if(((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.Consolidation) {
                toolText = "Utilization Report";
            }
            
            if (Lozenge(toggleLocation, null, toolText, TooltipLocation.Above, "")) {
                if (isInitialized && !paused && ((ServerRoomMissionStatus)MissionStatus.Instance).round != ServerRoomLevel.PrivateCloud) {
                    GUIAudio.Instance.PlayTransitionClip();
                    GUIManager.Instance.ChangeView(GameView.Overview);
                }
            }
        }
 
        // help
        if (Lozenge(helpLocation, null, "Help", TooltipLocation.Above, "")) {
            // Help toggles the instructions; in the private cloud round with enabled demand
            // profiles, closing them goes back to the laptop view instead of the explore view. The
            // Unity object check on Instance also covers a destroyed object.
            if (isInitialized && !paused) {
                if(((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.PrivateCloud && DemandProfiles.Instance && DemandProfiles.Instance.enabled) {
                    if (GUIManager.Instance.CurrentView == GameView.InstructionsView) {
                        GUIManager.Instance.ChangeView(GameView.LaptopView);
                    } else {                        
                        GUIManager.Instance.ChangeView(GameView.InstructionsView);
                    }
                } else if (GUIManager.Instance.CurrentView == GameView.InstructionsView) {                    
                    GUIManager.Instance.ChangeView(GameView.ExploreView);
                } else {
                    GUIManager.Instance.ChangeView(GameView.InstructionsView);
                }
                play = true;
            }
        }
        
        // laptop
        if (Lozenge(laptopLocation, null, "Laptop", TooltipLocation.Above, "")) {
            if (isInitialized && !paused) {
                // Stops the laptop blink; the coroutine sees the cleared flag after its current
                // wait and then hides the overlay.
                flashLaptopButton = false;

                if (((ServerRoomMissionStatus)MissionStatus.Instance).round != ServerRoomLevel.PrivateCloud) {

                    // Any of the three laptop screens counts as open, so a click closes to the
                    // explore view; otherwise the laptop opens, and in the virtualization round
                    // the grid is laid out and shown at once.
                    if (GUIManager.Instance.CurrentView == GameView.LaptopView || GUIManager.Instance.CurrentView == GameView.GridView || GUIManager.Instance.CurrentView == GameView.CabinetAnalysisView) {
                        GUIManager.Instance.ChangeView(GameView.ExploreView);
                    } else {                        
                        GUIManager.Instance.ChangeView(GameView.ExploreView);
                        GUIManager.Instance.ChangeView(GameView.LaptopView);

                        if (((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.Virtualization) {
                            GridLayout gridLayout = (GridLayout)FindObjectOfType(typeof(GridLayout));
                            gridLayout.LayoutGrid(); // create the grid on the laptop screen
                            GUIManager.Instance.ChangeView(GameView.GridView);
                        }
                    }
                } else {
                    
                    // The private cloud round has no laptop screen of its own; the button starts
                    // the timer if it has no state yet and activates the ops screen.
                    if(timer.StateMachine.CurrentState == null) {
                        timer.StateMachine.ChangeState(new TimerRunningState());
                    }
                    
                    OpsScreenActivator ops = (OpsScreenActivator)FindObjectOfType(typeof(OpsScreenActivator));
                    ops.Activate();
                }
                
                play = true;
            }
        }
        
        // twitter  // (private cloud round doesnt allow for twitter)
        if (((ServerRoomMissionStatus)MissionStatus.Instance).round != ServerRoomLevel.PrivateCloud || GUIManager.Instance.CurrentView != GameView.LaptopView) {
            // The button is not drawn at all in the private cloud round while the laptop view is
            // open, which also shifts the control indices of the lozenges drawn after it.
            if (Lozenge(twitterLocation, null, "Twitter", TooltipLocation.Above, "")) {
                if (isInitialized && !paused) {
                    if (GUIManager.Instance.CurrentView == GameView.TwitterView) {                    
                        GUIManager.Instance.ChangeView(GameView.ExploreView);
                    } else {
                        GUIManager.Instance.ChangeView(GameView.TwitterView);
                    }
                    play = true;
                }
            }
        }

        // chat
        if (Lozenge(chatLocation, null, "Chat", TooltipLocation.Above, "")) {
            // In the private cloud round with the laptop view open a click changes nothing, though
            // the click sound still plays.
            if (isInitialized && !paused) {
                if(((ServerRoomMissionStatus)MissionStatus.Instance).round != ServerRoomLevel.PrivateCloud || GUIManager.Instance.CurrentView != GameView.LaptopView) {
                    if (GUIManager.Instance.CurrentView == GameView.ChatView) {                    
                        GUIManager.Instance.ChangeView(GameView.ExploreView);
                    } else {
                        GUIManager.Instance.ChangeView(GameView.ChatView);
                    }
                }
                play = true;
            }
        }

        if (Lozenge(playLocation, null, "Play", TooltipLocation.Above, "")) {
            // Pause() is called here to resume and below to pause; only the paused check picks
            // which one happens. Before the round starts, Play either runs the StartHereBlock
            // coroutine on this component or ends the setup phase.
            if (paused && isInitialized) {
                MissionStatus.Instance.Pause();
            } else if(!isInitialized) {
                if(((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.Consolidation && FindObjectOfType(typeof(StartHereBlock))) {
                    StartCoroutine(((StartHereBlock)FindObjectOfType(typeof(StartHereBlock))).StartLevel());
                } else {
                    MissionStatus.Instance.EndPhase(true);
                }
            }
            // Any Play click stops the start button blink, even one that triggers no action.
            flashStartButton = false;
            play = true;
        }
        if (Lozenge(pauseLocation, null, "Pause", TooltipLocation.Above, "")) {
            if (!paused && isInitialized) {
                MissionStatus.Instance.Pause();
            }
            play = true;
        }
        if (play) {
            GUIAudio.Instance.PlayButtonClick();
        }

        // Targets are read once per pass and used for both the lights and the tooltips.
        float tcoTarget = ((ServerRoomMissionStatus)MissionStatus.Instance).TargetTCO();
        float powerTarget = ((ServerRoomMissionStatus)MissionStatus.Instance).TargetPower();
        float co2Target = ((ServerRoomMissionStatus)MissionStatus.Instance).TargetCO2();
        float dcuTarget = ((ServerRoomMissionStatus)MissionStatus.Instance).TargetDCU();
        
        int metricId = 0;
        // Shows savings, InitialTCO minus the current TCO, measured from 0 toward the target:
        // initial 1,000,000, current 800,000 and target 300,000 give 200,000, and 200,000 x
        // 300,000 = 6e10 is at least 0.66 x 9e10 = 5.94e10, so the light is green. The formatted
        // currency is passed as the legend format string.
        if(((ServerRoomMissionStatus)MissionStatus.Instance).ShowMetric(ServerRoomMetric.TCO) && !flashLozengeValues[metricId]) {
            TargetedLozenge(
                tcoLocation,
                null,
                ((ServerRoomMissionStatus)MissionStatus.Instance).InitialTCO - (float) ((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.TCO,
                0.0f,
                tcoTarget,
                String.Format("TCO savings (target: {0})", Formatter.FormatCurrency(tcoTarget)),    
                TooltipLocation.Right,
                Formatter.FormatCurrency(((ServerRoomMissionStatus)MissionStatus.Instance).InitialTCO - (float) ((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.TCO)
            );
        } else if(!flashLozengeValues[metricId]){
            TextLozenge(tcoLocation, null, "--");
        }

        metricId++;

        if(!flashLozengeValues[metricId]) {

            // Always shown, and the light uses a fixed range from 1 to 5, separate from the
            // TargetAgility value in the tooltip: agility 3 gives 8 against 10.56 and 5.28, so
            // amber; agility 4 gives 12, so green.
            int businessAgility = ((ServerRoomMissionStatus)MissionStatus.Instance).GetAgility();
            
            TargetedLozenge(
                agilityLocation,
                null,
                businessAgility,
                1.0f,
                5.0f,
                String.Format("Business Agility (target {0})", ((ServerRoomMissionStatus)MissionStatus.Instance).TargetAgility()),   
                TooltipLocation.Right,
                "{0}", businessAgility);
        }
        
        metricId++;

        // Starts from 2160 toward a target that can be lower, so the signed distance is used:
        // target 1560 and current 1900 give 156,000, between 118,800 and 237,600, so amber. Both
        // displayed values are multiplied by 1000 before FormatWattage.
        if(((ServerRoomMissionStatus)MissionStatus.Instance).ShowMetric(ServerRoomMetric.Power) && !flashLozengeValues[metricId]) {
            TargetedLozenge(
                powerLocation, 
                null,
                (float) ((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.PowerConsumption,
                2160.0f,
                powerTarget,
                String.Format("Power Consumption (target {0})", Formatter.FormatWattage(powerTarget * 1000f)),    
                TooltipLocation.Right,
                Formatter.FormatWattage(1000 * ((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.PowerConsumption));
        } else if(!flashLozengeValues[metricId]) {
            TextLozenge(powerLocation, null, "--");
        }
        
        metricId++;

        // Budget has no target, so it is a plain lozenge without a light.
        if(((ServerRoomMissionStatus)MissionStatus.Instance).ShowMetric(ServerRoomMetric.Budget) && !flashLozengeValues[metricId]) {
            Lozenge(
                budgetLocation, 
                null,
                "Remaining Budget",
                TooltipLocation.Right,
                Formatter.FormatCurrency(((ServerRoomMissionStatus)MissionStatus.Instance).GameState.BusinessState.BudgetLeft));
        } else if(!flashLozengeValues[metricId]) {
            TextLozenge(budgetLocation, null, "--");
        }

        metricId++;

        // CO2 is power scaled by 2808/2160, so a power of 2160 maps exactly to the CO2 starting
        // point of 2808; the legend rounds the value to a whole number.
        if(((ServerRoomMissionStatus)MissionStatus.Instance).ShowMetric(ServerRoomMetric.CO2) && !flashLozengeValues[metricId]) {
            TargetedLozenge(
                co2Location, 
                null,
                ((float) ((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.PowerConsumption) * 2808.0f/2160f,
                2808.0f,
                co2Target,    
                String.Format("CO2 Emissions (target {0})", co2Target),    
                TooltipLocation.Right,
                "{0:0} lb", ((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.PowerConsumption * 2808.0/2160.0);
        } else if(!flashLozengeValues[metricId]) {
            TextLozenge(co2Location, null, "--");
        }

        metricId++;

        // Counts cabinets from a starting point of 100 toward dcuTarget.
        if(((ServerRoomMissionStatus)MissionStatus.Instance).ShowMetric(ServerRoomMetric.DCU) && !flashLozengeValues[metricId]) {
            TargetedLozenge(
                dcuLocation,
                null,
                (float) ((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.Cabinets.Count,
                100.0f,
                dcuTarget,
                String.Format("Operational Cabinets (target {0})", dcuTarget),
                TooltipLocation.Right,
                ((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.Cabinets.Count.ToString());
        } else if(!flashLozengeValues[metricId]) {
            TextLozenge(dcuLocation, null, "--");
        }

        // level
        GUI.Label(levelLocation, string.Format("Level {0}", LevelNumber()), style);
        
        // Overlays are drawn after the buttons so they sit on top, offset up and left of the
        // button and sized from the texture minus a small margin.
        if (flashStartVisible) {
            Rect flashingStartButtonLocation = new Rect(playLocation.x - 18, (playLocation.y - 14), flashingStartTexture.width - 11, flashingStartTexture.height - 11);
            Texture(flashingStartButtonLocation, flashingStartTexture);
        } 
        
        if (flashLaptopVisible) {
            Rect flashingLaptopButtonlocation = new Rect(laptopLocation.x - 12, (laptopLocation.y - 8), flashingLaptopTexture.width - 12, flashingLaptopTexture.height - 12);
            Texture(flashingLaptopButtonlocation, flashingLaptopTexture);
        } 

        // goal
        Lozenge(goalLocation, GetEmotion(GetStage()), string.Format("Level Score: {0}", ((ServerRoomMissionStatus)MissionStatus.Instance).LevelScore), TooltipLocation.Right, "", false);

        // Handled last so the dictionary already holds this pass's entries; GUI.tooltip is the
        // index string of the hovered control. Example, Right placement for the agility gauge at
        // (26, 129, 68, 90): the box is at x 94, y (129 + 219 - 30) / 2 = 159, size 300x30.
        if (!String.IsNullOrEmpty(GUI.tooltip)) {
            GUI.depth = 0;
            Tooltip tt = this.controlIndexToToolTip[GUI.tooltip] ;
            
            int width = 300;
            if (tt.Width == TooltipWidth.Wide) {
                width = 500;
            }
                        
            int height = 30;
            
            Rect tooltipLoc;
            
            switch (tt.Location) {
                case TooltipLocation.Right: tooltipLoc = new Rect(tt.ParentLocation.xMax, (tt.ParentLocation.yMin + tt.ParentLocation.yMax - height) / 2, width, height); break;
                case TooltipLocation.Left: tooltipLoc = new Rect(tt.ParentLocation.xMin - width, (tt.ParentLocation.yMin + tt.ParentLocation.yMax - height) / 2, width, height); break;
                case TooltipLocation.Above: tooltipLoc = new Rect((tt.ParentLocation.xMin + tt.ParentLocation.xMax - width) / 2, tt.ParentLocation.yMin - height, width, height); break;
                case TooltipLocation.Below: default: tooltipLoc = new Rect((tt.ParentLocation.xMin + tt.ParentLocation.xMax - width) / 2, tt.ParentLocation.yMax, width, height); break;    
            }
            
            // The background texture is drawn first and the black centred text over it in the same
            // rectangle; colours go back to white afterwards, and the MiddleCenter alignment stays
            // on the shared style into the next pass until a Lozenge resets it.
            style.alignment = TextAnchor.UpperLeft;
            GUI.contentColor = Color.white;
            GUI.backgroundColor = Color.white;
            if(tt.Width == TooltipWidth.Wide) {
                GUI.Label(tooltipLoc, wideTooltipTexture, style);
            } else {
                GUI.Label(tooltipLoc, tooltipTexture, style);
            }
            
            GUI.depth = -1;
            
            style.alignment = TextAnchor.MiddleCenter;
            GUI.contentColor = Color.black;
            GUI.backgroundColor = Color.white;
            GUI.Label(tooltipLoc, tt.Text, style);
            
            GUI.contentColor = Color.white;
            GUI.backgroundColor = Color.white;
        }
    }
    
    /// <summary>
    /// Toggles the overlay every flashTime seconds until Play clears flashStartButton, then leaves
    /// it hidden; because the flag is checked after each wait, it may toggle once more before
    /// stopping.
    /// </summary>
    private IEnumerator FlashPlayButton() {
        flashStartButton = true;
        while (flashStartButton) {
            yield return new WaitForSeconds(flashTime);
            flashStartVisible = !flashStartVisible;
        }
        
        flashStartVisible = false;
    }

    private IEnumerator FlashLaptopButton() {
        flashLaptopButton = true;
        while (flashLaptopButton) {
            yield return new WaitForSeconds(flashTime);
            flashLaptopVisible = !flashLaptopVisible;
        }
        
        flashLaptopVisible = false;
    }

    /// <summary>
    /// Names are matched exactly, and unknown names are ignored. StartCoroutine runs the coroutine
    /// up to its first yield, which sets the running flag at once, so repeating a name in one call
    /// or while it is already blinking starts nothing new. Metric names map to the gauge indices in
    /// flashLozengeValues.
    /// </summary>
    public void FlashButton(params string [] buttons)
    {
        foreach (string button in buttons) {
            switch(button) {
                case "Laptop":
                if(!flashLaptopButton) {
                    StartCoroutine(FlashLaptopButton());
                }
                break;
                
                case "Play":
                if(!flashStartButton) {
                    StartCoroutine(FlashPlayButton());
                }
                break;
                    
                case "TCO": 
                if(!flashLozengeValuesOn[0]) {
                    StartCoroutine(FlashLozenge(0));
                }
                break;
                
                case "Agility":
                if(!flashLozengeValuesOn[1]) {
                    StartCoroutine(FlashLozenge(1));
                }
                break;
                
                case "Power":
                if(!flashLozengeValuesOn[2]) {
                    StartCoroutine(FlashLozenge(2));
                }
                break;
                
                case "Budget":
                if(!flashLozengeValuesOn[3]) {
                    StartCoroutine(FlashLozenge(3));
                }
                break;
                
                case "CO2":
                if(!flashLozengeValuesOn[4]) {
                    StartCoroutine(FlashLozenge(4));
                }
                break;
                
                case "DCU":
                if(!flashLozengeValuesOn[5]) {
                    StartCoroutine(FlashLozenge(5));
                }
                break;
            }
        }
    }

    /// <summary>
    /// Hides, shows and hides the gauge, one flashTime each (1.5 seconds at 0.5), then forces it
    /// visible and clears the running flag.
    /// </summary>
    private IEnumerator FlashLozenge(int flashId) {
        flashLozengeValuesOn[flashId] = true;
        for(int i = 0; i < 3; i++) {
            flashLozengeValues[flashId] = !flashLozengeValues[flashId];
            yield return new WaitForSeconds(flashTime);
        }
        flashLozengeValues[flashId] = false;
        flashLozengeValuesOn[flashId] = false;
    }

    /// <summary>
    /// In the first two rounds fewer cabinets give a higher stage, and in the private cloud round
    /// more deployments do: 70 cabinets in consolidation give 2, and 30 in virtualization also give
    /// 2 because the test is strictly less than. Without demand profiles, or in any other round,
    /// the stage stays 1.
    /// </summary>
    protected virtual int GetStage()
    {
        int stage = 1;
        switch(((ServerRoomMissionStatus)MissionStatus.Instance).round) {
            case ServerRoomLevel.Consolidation:
            if(((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.Cabinets.Count < 60) {
                stage = 3;
            } else if(((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.Cabinets.Count < 85) {
                stage = 2;
            } else {
                stage = 1;
            }
            break;
            case ServerRoomLevel.Virtualization:
            if(((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.Cabinets.Count < 30) {
                stage = 3;
            } else if(((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.Cabinets.Count < 45) {
                stage = 2;
            } else {
                stage = 1;
            }
            break;
            case ServerRoomLevel.PrivateCloud:
            
            if(DemandProfiles.Instance) {
                if(DemandProfiles.Instance.Deployed > 40) {
                    stage = 3;
                } else if(DemandProfiles.Instance.Deployed > 20) {
                    stage = 2;
                } else {
                    stage = 1;
                }
            }
            break;
        }

        return stage;
    }

    /// <summary>
    /// Stage 1 is sad, 2 is middling, and 3 or any other value is happy; OnGUI uses the result as
    /// the image of the score lozenge.
    /// </summary>
    protected Texture GetEmotion(int stage)
    {
        switch(stage) {
        case 1:
            return sadTexture;
        case 2:
            return middlingTexture;
        default:
        case 3:
            return happyTexture; 
        }
          
    }
}
