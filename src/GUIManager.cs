/*
 * Base class for the in-game GUI singleton. It tracks the active GameView. ChangeView leaves a
 * view by clearing that view's show flags and cameras in ChangeOutOfView, then sets up the new
 * view in ChangeIntoView, then either switches the overview camera or turns player movement on or
 * off, and finally records the previous and current view. OnGUI reads the show flags every frame
 * and draws a 1024x768 layout scaled to the screen: the windows of the GUI components found in
 * Start, a timed progress message and a queued error dialog. The Button and LayoutButton wrappers
 * clear the left-mouse click recorded in Update whenever a GUI button fires, so
 * GetMouseButtonClicked does not report that same click to world code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A subclass can extend the virtual view hooks, Start and OnGUI. An override of Start has to call
/// this one, because this one fills in the component references, cameras and errorMessages that the
/// rest of the class uses.
/// </summary>
public abstract class GUIManager : MonoBehaviour {
	
  protected Camera overviewCamera = null;
  protected Camera fpCamera = null;
  protected Camera laptopCamera = null;
  protected GameMusic music = null;

  protected ChatGUI chat = null;
  protected WhosOnlineGUI whosOnline = null;

  /// <summary>
  /// These show flags are set by the view transition methods and read by OnGUI, here or in a
  /// subclass.
  /// </summary>
  protected bool showChat = false;
  protected bool showWhosOnline = false;
  protected bool showTimeUp = false;
  protected bool showLevelComplete = false;
  protected bool showBeginRound = false;
  protected bool showLoading = false;
  protected bool showOptions = false;
  protected bool showPopup = false;
  protected bool showTwitterView = false;
  private CabinetAnalysisGUI cabinetAnalysis = null;
  private bool showServerAnalysis = false;

  private OverviewAnalysisGUI overviewAnalysis = null;
  protected bool showOverviewAnalysis = false;

  protected Laptop laptop = null;
  protected bool showLaptop = false;

  protected bool showStartNextPhase = false;
  
  protected bool showInstructions = false;

  public Font messageFont;

  protected GameObject player;

  public Texture levelCompleteTexture;
  public Texture timeUpTexture;
  public Texture allLevelsCompleteTexture;

  public Texture twitterBackground;
  public Texture scorecardBackground;

  public Texture closeButtonTexture;
  
  public Texture progressMessageBackground;

  protected List<string> errorMessages;
  private Rect errorDialogRect;

  /// <summary>
  /// The id for the next GUI.Window. OnGUI resets it to 0 on each call, so each window's id depends
  /// on which windows before it are shown that frame.
  /// </summary>
  protected int winId;

  protected string twitterName = "";

  /// <summary>
  /// Set in Awake to the first GUIManager that wakes. Every later one destroys its own game object.
  /// </summary>
  private static GUIManager instance;

  public static GUIManager Instance
  {
    get
    {
      return instance;
    }
  }  
  
  /// <summary>
  /// The view that was current before the most recent ChangeView. Both this and currentView start
  /// as Loading.
  /// </summary>
  private GameView previousView = GameView.Loading;
  public GameView PreviousView
  {
  	get
  	{
  		return previousView;
  	}
  }
  
  protected GameView currentView = GameView.Loading;
  public GameView CurrentView
  {
  	get
  	{
  		return currentView;
  	}  	
  }
  
  /// <summary>
  /// Null means no progress message is drawn. The setter sets it, and the DeleteProgressMessage
  /// coroutine clears it 10 seconds later.
  /// </summary>
  private string progressMessage;
  public string ProgressMessage
  {
  	set
  	{
  		progressMessage = value;
  		GUIAudio.Instance.PlayMessageClip();
  		
  		// Stopping the coroutine by its string name cancels the earlier countdown, so each new
  		// message gets a full 10 seconds. A message set at t=0 and another at t=6 keeps the second
  		// one on screen until t=16.
  		StopCoroutine("DeleteProgressMessage");
  		StartCoroutine("DeleteProgressMessage");
  	}
  }
  
  private IEnumerator DeleteProgressMessage()
  {
  	yield return new WaitForSeconds(10);
  	progressMessage = null;
  }
  
  protected GUIManager()
  {
	
  }
  
  /// <summary>
  /// Only ExploreView lets the player move. Every other view disables movement, unless the change
  /// goes into or out of Overview.
  /// </summary>
  private bool IsMovementAllowed(GameView view)
  {
  	switch(view)
  	{
  	case GameView.ExploreView:
      return true;
 	 default:
      return false;	
  	}
  }
  
  /// <summary>
  /// Undoes whatever the current view turned on. The target view matters only when leaving
  /// OpsScreenView.
  /// </summary>
  protected virtual void ChangeOutOfView(GameView changeTo)
  {
    switch(currentView)
    {
    case GameView.ChatView:
      showChat = false;
      showWhosOnline = false;      
      break;
    case GameView.ExploreView:
      showChat = false;
      showWhosOnline = false;      
      break;
    case GameView.CabinetAnalysisView:
      showServerAnalysis = false;
      cabinetAnalysis.EndAnalysis();
      showLaptop = false;
      laptopCamera.enabled = false;
      break;
    case GameView.NotebookView:
      NotebookGUI.Instance.enabled = false;
      break;
    case GameView.LaptopView:
      showLaptop = false;
      if (laptopCamera)
      {
	      laptopCamera.enabled = false;
	  }
      break;
    case GameView.OpsScreenView:
      // Going from the ops screen to Paused leaves the overview camera disabled. Any other target
      // turns it back on.
      if (changeTo!=GameView.Paused)
      {
	      overviewCamera.enabled = true;
	  }
      break;
    case GameView.PopupView:
      showPopup = false;
      break;
    case GameView.RoundFinishedLevelComplete:
    case GameView.RoundFinishedTimeUp:
      showTimeUp = false;
      showLevelComplete = false;
      break;    
    case GameView.NextRound:
      showStartNextPhase = false;
      break;
    case GameView.BeginRound:
      showBeginRound = false;
      break;
    case GameView.TwitterView:
      showTwitterView = false;
      break;
    case GameView.Overview:  
      showOverviewAnalysis = false;
      break;    
    case GameView.Paused:
      showOptions = false;
      break;
    case GameView.InstructionsView:
      showInstructions = false;
      break;      
    case GameView.Loading:
    	showLoading = false;
    	break;
	}    
  }
  
  /// <summary>
  /// Turns on what the target view needs. Some cases, such as CabinetAnalysisView and Overview,
  /// also hide chat and who's-online.
  /// </summary>
  protected virtual void ChangeIntoView(GameView changeTo)
  {  
  	Debug.Log("Change into view: " + changeTo);
    switch(changeTo)
    {
    case GameView.ChatView:
      showChat = true;
      showWhosOnline = true;
      break;
    case GameView.ExploreView:
      showChat = false;
      showWhosOnline = false;
      break;
    case GameView.CabinetAnalysisView:
      showServerAnalysis = true;
      showChat = false;
      showWhosOnline = false;      
			showLaptop = true;      
      laptopCamera.enabled = true;
			cabinetAnalysis.StartAnalysis();
      break;
    case GameView.NotebookView:
      NotebookGUI.Instance.enabled = true;
      break;
    case GameView.LaptopView:
    	Debug.Log("Switch to laptop view");
			showLaptop = true;
      if (laptopCamera)
      {
		   laptopCamera.enabled = true;
		   }
      break;
    case GameView.OpsScreenView:
      overviewCamera.enabled = false;      
      break;
    case GameView.TwitterView:
      showTwitterView = true;
      break;      
    case GameView.Overview:
      showServerAnalysis = false;
      showChat = false;
      showWhosOnline = false;            
      break;
    case GameView.RoundFinishedTimeUp:
      showTimeUp = true;
      break;
    case GameView.RoundFinishedLevelComplete:
      showLevelComplete = true;
      break;
    case GameView.NextRound:
      showStartNextPhase = true;
      break;
    case GameView.BeginRound:
      showBeginRound = true;
      break;
    case GameView.Paused:
      break;
    case GameView.InstructionsView:
      showInstructions = true;
      break;      
    case GameView.Loading:
    	showLoading = true;
    	break;
    case GameView.PopupView:
    	showPopup = true;
    	break;
    }    
  }
  
  /// <summary>
  /// The order matters. The leave step runs before the enter step so that the new view's flags are
  /// not cleared by the old view's cleanup, and currentView is updated last so both hooks still see
  /// the old view.
  /// </summary>
  public virtual void ChangeView(GameView changeTo)
  {
    ChangeOutOfView(changeTo);
    ChangeIntoView(changeTo);
    
    // True only when exactly one of the old and new views is Overview. In that case the camera is
    // switched and no movement message is sent. For example, ExploreView to Overview switches the
    // camera, while ExploreView to ChatView sends DisableMovement.
    if ((changeTo == GameView.Overview) != (currentView == GameView.Overview))
    {
    	// Switch between isometric and external camera	
    	if (CameraSwitcher.Instance)
    	{
    		CameraSwitcher.Instance.SwitchToOverview(changeTo == GameView.Overview);
    	}
    }
    else if (IsMovementAllowed(changeTo))
    {
    	// The message goes to the object found by the "Player" tag in Awake.
    	player.SendMessage("EnableMovement");
    }
    else
    {
      player.SendMessage("DisableMovement");
    }
    previousView = currentView;
    currentView = changeTo;      
  }

  /// <summary>
  /// Because ChangeView records the view it leaves, calling this twice in a row returns to the view
  /// where it started.
  /// </summary>
  public void RevertToPreviousView()
  {
    ChangeView(previousView);
  }

  void Awake()
  {	
    // When another GUIManager is already the instance, this one removes its own game object. The
    // return keeps it from looking up the player.
    if(instance && instance != this)
    {
      Destroy(gameObject);
      return;
    }
    else if(!instance)
    {
      instance = this;
    }

    player = GameObject.FindWithTag("Player");
  }

  protected virtual void Start()
  {
    chat = (ChatGUI) FindObjectOfType(typeof(ChatGUI));
    whosOnline = (WhosOnlineGUI) FindObjectOfType(typeof(WhosOnlineGUI));
    cabinetAnalysis = (CabinetAnalysisGUI) FindObjectOfType(typeof(CabinetAnalysisGUI));
    overviewAnalysis = (OverviewAnalysisGUI) FindObjectOfType(typeof(OverviewAnalysisGUI));
    laptop = (Laptop) FindObjectOfType(typeof(Laptop));
    
    // Both cameras are looked up by object name, so the scene needs objects named "IsometricView5"
    // and "LaptopCamera". The laptop camera starts off and is turned on only by the laptop and
    // cabinet-analysis views.
    overviewCamera = GameObject.Find("IsometricView5").GetComponent<Camera>();
    laptopCamera = GameObject.Find("LaptopCamera").GetComponent<Camera>();
    laptopCamera.enabled = false;
    
    // errorMessages is created here, so DisplayError and ErrorDialogActive need Start to have run.
    errorMessages = new List<string>();

    music = (GameMusic) FindObjectOfType(typeof(GameMusic));

    if (!overviewCamera)
    {
      Debug.LogError("Missing Camera");
    }
  }

  /// <summary>
  /// Centres the texture in the 1024x768 reference space using integer division. A 400x200 texture
  /// gets a rect at x=(1024-400)/2=312 and y=(768-200)/2=284.
  /// </summary>
  private bool CentreTextureButton(Texture texture)
  {
    return Instance.Button(new Rect((1024 - texture.width) /2, (768 - texture.height) /2, texture.width, texture.height), texture, new GUIStyle());
  }

  public void DisplayError(string error)
  {
    errorMessages.Add(error);
  }

  /// <summary>
  /// Lists every queued message, each after a blank line. OK clears them all at once, which hides
  /// the dialog on the next OnGUI.
  /// </summary>
  private void ErrorDialogWindowFunction(int windowId)
  {
    foreach(string message in errorMessages)
    {
      GUILayout.Label("");
      GUILayout.Label(message);      
    }
    GUILayout.Label("");

    if (Instance.LayoutButton("OK"))
    {
      errorMessages.Clear();
    }
  }

  public bool ErrorDialogActive()
  {
    return errorMessages.Count > 0;
  }
 
  /// <summary>
  /// Indexes 0 to 3 are mouse buttons, filled once per frame by Update.
  /// </summary>
  private bool[] mouseButtonClicked = new bool[4]; /* Somehow the Input.GetMouseButtonDown function erroneously returns
                                                         true when it shouldn't. Since Unity 3.5.3 */
  private int[] ticksSinceReturnedMouseClick = new int[4];

  /// <summary>
  /// Records which buttons went down this frame and advances every button's tick count.
  /// </summary>
  private void Update()
  {
    for (int i = 0; i < mouseButtonClicked.Length ; i++)
    {
      mouseButtonClicked[i] = Input.GetMouseButtonDown(i);
      ticksSinceReturnedMouseClick[i]++;
    }
  }  
  
  /// <summary>
  /// Reports a press only when more than one Update has passed since the last reported click or GUI
  /// button click for that button. After a GUI button clears button 0, the next Update raises its
  /// count to 1, so that frame reports false. Presses are reported again from the following Update
  /// onward. A reported click is consumed, so a second caller in the same frame gets false.
  /// </summary>
  public bool GetMouseButtonClicked(int button)
  {
    if (mouseButtonClicked[button] && ticksSinceReturnedMouseClick[button] > 1)
    {
      mouseButtonClicked[button] = false;
      ticksSinceReturnedMouseClick[button] = 0;
      return true;
    }
    else
    {
      return false;
    }
  }
  
  /// <summary>
  /// Every Button and LayoutButton overload draws the Unity button and, when it fires, clears and
  /// resets the left-mouse state, so the click that pressed the button is not also seen through
  /// GetMouseButtonClicked.
  /// </summary>
  public bool Button(Rect position, string content)
  {
    bool result = GUI.Button(position, content);
    if (result == true)
    {
      this.mouseButtonClicked[0] = false;
      this.ticksSinceReturnedMouseClick[0] = 0;
    }
    return result;
    
  }
  public bool Button(Rect position, Texture content)
  {
    bool result = GUI.Button(position, content);
    if (result == true)
    {
      this.mouseButtonClicked[0] = false;
      this.ticksSinceReturnedMouseClick[0] = 0;
    }
    return result; 
  }  
  public bool Button(Rect position, GUIContent content)
  {
    bool result = GUI.Button(position, content);
    if (result == true)
    {
      this.mouseButtonClicked[0] = false;
      this.ticksSinceReturnedMouseClick[0] = 0;
    }
    return result;
  }  
  public bool Button(Rect position, string content, GUIStyle style)
  {
    bool result = GUI.Button(position, content, style);
    if (result == true)
    {
      this.mouseButtonClicked[0] = false;
      this.ticksSinceReturnedMouseClick[0] = 0;
    }
    return result;    
  }
  public bool Button(Rect position, Texture content, GUIStyle style)
  {
    bool result = GUI.Button(position, content, style);
    if (result == true)
    {
      this.mouseButtonClicked[0] = false;
      this.ticksSinceReturnedMouseClick[0] = 0;
    }
    return result; 
  }
  public bool Button(Rect position, GUIContent content, GUIStyle style)
  {
    bool result = GUI.Button(position, content, style);
    if (result == true)
    {
      this.mouseButtonClicked[0] = false;
      this.ticksSinceReturnedMouseClick[0] = 0;
    }
    return result;
  }  

  /// <summary>
  /// These are the GUILayout versions, for use inside window functions and layout areas, with the
  /// same click-consuming step.
  /// </summary>
  public bool LayoutButton(string content, params GUILayoutOption[] options)
  {
    bool result = GUILayout.Button(content, options);
    if (result == true)
    {
      this.mouseButtonClicked[0] = false;
      this.ticksSinceReturnedMouseClick[0] = 0;
    }
    return result;
  }
  
  public bool LayoutButton(Texture content, params GUILayoutOption[] options)
  {
    bool result = GUILayout.Button(content, options);
    if (result == true)
    {
      this.mouseButtonClicked[0] = false;
      this.ticksSinceReturnedMouseClick[0] = 0;
    }
    return result; 
  }
  
  public bool LayoutButton(GUIContent content, params GUILayoutOption[] options)
  {
    bool result = GUILayout.Button(content, options);
    if (result == true)
    {
      this.mouseButtonClicked[0] = false;
      this.ticksSinceReturnedMouseClick[0] = 0;
    }
    return result;
  }
  
  public bool LayoutButton(string content, GUIStyle style, params GUILayoutOption[] options)
  {
    bool result = GUILayout.Button(content, style, options);
    if (result == true)
    {
      this.mouseButtonClicked[0] = false;
      this.ticksSinceReturnedMouseClick[0] = 0;
    }
    return result;    
  }
  public bool LayoutButton(Texture content, GUIStyle style, params GUILayoutOption[] options)
  {
    bool result = GUILayout.Button(content, style, options);
    if (result == true)
    {
      this.mouseButtonClicked[0] = false;
      this.ticksSinceReturnedMouseClick[0] = 0;
    }
    return result; 
  }
  public bool LayoutButton(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
  {
    bool result = GUILayout.Button(content, style, options);
    if (result == true)
    {
      this.mouseButtonClicked[0] = false;
      this.ticksSinceReturnedMouseClick[0] = 0;
    }
    return result;
  }  
 
  
  /// <summary>
  /// Draws what the manager's own state shows: the laptop, chat, who's-online, cabinet-analysis,
  /// overview-analysis and twitter views, the progress message, the loading view and the error
  /// dialog.
  /// </summary>
  protected virtual void OnGUI()
  {
    // Scales the 1024x768 reference layout to the screen. On a 2048x1536 screen both axes scale by
    // 2, so every rect below is written in reference units.
    GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / 1024.0f, Screen.height / 768.0f, 1));
    winId = 0;

    // The laptop and chat components are told each frame whether their window is open, even while
    // they are hidden.
    if (laptop)
    {
      laptop.windowOpen = showLaptop;
    }
    if (chat)
    {
      chat.windowOpen = showChat;
    }
    if (showLaptop && laptop)
    {
      // Windows are drawn in this order and get ids 0, 1, 2 and so on for the ones shown, with the
      // error dialog last.
      GUI.Window(winId++, laptop.windowRect, laptop.LaptopWindow, "");
    }
    if (showServerAnalysis && cabinetAnalysis)
    {
      GUI.Window(winId++, cabinetAnalysis.analysisWindowRect, cabinetAnalysis.AnalysisWindow, "");
    }
    if (showOverviewAnalysis && overviewAnalysis)
    {
      GUI.Window(winId++, overviewAnalysis.windowRectangle, overviewAnalysis.windowFunction, "");
    }
    if (showChat && chat)
    {
      GUI.Window(winId++, chat.windowRect, chat.ChatWindow, "");
    }
    if (showWhosOnline && whosOnline)
    {
      GUI.Window(winId++, whosOnline.windowRect, whosOnline.WhosOnlineWindow, "");
    }

    GUIStyle style = new GUIStyle();
    style.font = messageFont;
    style.normal.textColor = Color.white;
    style.alignment = TextAnchor.MiddleCenter;
    style.wordWrap = true;

    // While loading, only the loading text is drawn and any progress message stays hidden until
    // loading ends.
    if (showLoading)
    {
      GUI.Label(new Rect(0, 0, 1024, 768), "Loading...", style);
    }
    else if (progressMessage != null)
    {
      // Centred horizontally and placed 120 units above the bottom edge. A 600x100 background sits
      // at x=212, y=548.
      Rect messageRect = new Rect((1024 - progressMessageBackground.width) / 2, 768 - progressMessageBackground.height - 120, progressMessageBackground.width, progressMessageBackground.height);
      GUI.Label(messageRect, progressMessageBackground);
      GUI.Label(messageRect, progressMessage, style);
    }

    if (showTwitterView)
    {
      // The login area is centred the same way as CentreTextureButton, using the background
      // texture's size.
      GUILayout.BeginArea(new Rect((1024 - twitterBackground.width) / 2, (768 - twitterBackground.height) / 2, twitterBackground.width, twitterBackground.height), twitterBackground);
      GUILayout.Label("Twitter name:");
      twitterName = GUILayout.TextField(twitterName);
      GUILayout.Label("Password:");
      // Both text fields write straight into ApplicationSettings on every frame the view is shown.
      // The user name is copied from twitterName after the area closes.
      ApplicationSettings.TwitterPassword = GUILayout.TextField(ApplicationSettings.TwitterPassword);
      GUILayout.EndArea();
      ApplicationSettings.TwitterUserName = twitterName;
    }

    if (ErrorDialogActive())
    {
      // A 400x200 dialog centred in the reference space, since 312*2+400=1024 and 284*2+200=768.
      errorDialogRect = new Rect(312, 284, 400, 200);
      GUI.Window(winId++, errorDialogRect, ErrorDialogWindowFunction, "");
    }
  }
}
