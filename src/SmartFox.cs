/*
 * Shared SmartFox client for the whole app. The first instance's Awake creates the client in queue
 * mode, subscribes the connection, login and room handlers and connects; later copies destroy
 * their parent object. Queued server events reach every subscribed handler, including the panels'
 * handlers, when FixedUpdate calls ProcessEventQueue. The handlers form a chain: a successful
 * connection logs in, the room list triggers AutoJoin, and the joined room becomes CurrentRoom,
 * which count changes then refresh. A coroutine pings the server while connected, and
 * OnApplicationQuit tears everything down in order.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using SmartFoxClientAPI;
using SmartFoxClientAPI.Data;

public class SmartFox : MonoBehaviour {
    private SmartFoxClient smartFox;
    private static SmartFox instance;
    private bool connected;
    private string ip = "chatserver.example";
    private int port = 9340;
	
	// Used for dev instance
	String devIp = "192.168.2.251";
	int devPort = 9339;
	
	/// <summary>
	/// Seconds between the pings PingSmartFox sends once connected.
	/// </summary>
	float pingTime = 60.0f;
	
	public bool debug = true;
    public string zone = "ibmVSIM";
    public string room = "serverRoom";

    private bool loggedIn;

    private Room currentRoom;

    private String loginName;

    private bool haveRoomList;

	void Awake () {
		// Any later SmartFox destroys its parent GameObject, so it needs a parent, and returns
		// before it can create a second client.
		if(instance && instance != this) {
			Debug.Log("Destroying SmartFox");
			Destroy(transform.parent.gameObject);
			return;
		}
		if(!instance) {
			instance = this;
		}
		
        // Initialized stays false until the client exists, so this block runs once for the kept
        // instance.
        if (!Initialized)
        {
            // create smart fox client
            smartFox = new SmartFoxClient(debug);


            // It is necessary to call the update in your own thread
            smartFox.runInQueueMode = true;

            /* register callbacks */
            // connection events
            SmartFoxClientAPI.SFSEvent.onConnection += OnConnection;
            SmartFoxClientAPI.SFSEvent.onConnectionLost += OnConnectionLost;
            // debug
            if (debug)
            {
                SmartFoxClientAPI.SFSEvent.onDebugMessage += OnDebugMessage;
            }

            // Auth events
            SmartFoxClientAPI.SFSEvent.onLogin += OnLogin;

            SmartFoxClientAPI.SFSEvent.onRoomListUpdate += OnRoomListUpdate;
            SmartFoxClientAPI.SFSEvent.onJoinRoom += OnJoinRoom;
            SmartFoxClientAPI.SFSEvent.onUserCountChange += OnUserCountChange;

            // connect to Smart Fox
            if (Application.isEditor)
            {
                // The editor connects to the development host and port, and builds connect to the
                // main ones.
                smartFox.Connect(devIp, devPort);
            }
            else
            {
                smartFox.Connect(ip, port);
            }
            
            // Start coroutine that pings smartfox
            StartCoroutine("PingSmartFox");

            // This keeps the game running while unfocused, so FixedUpdate keeps delivering events
            // and the ping keeps going.
            Application.runInBackground = true;
        }
    }
	
	/// <summary>
	/// Polls once a second until connected, then sends a ping extension message every pingTime
	/// seconds. The loop ends once connected turns false.
	/// </summary>
	IEnumerator PingSmartFox() {
		while(!connected) {
			yield return new WaitForSeconds(1);
		}
		Debug.Log("PingSmartFox started");
		while(connected) {
            yield return new WaitForSeconds(pingTime);
            smartFox.SendXtMessage("ping", "ping", null);
			Debug.Log("Pinging server");
        }
	}

    public static SmartFox Instance {
        get {
            return instance;
        }
    }

    public Room CurrentRoom {
        get {
            return currentRoom;
        }
    }

    public bool HaveRoomList {
        get {
            return haveRoomList;
        }
    }
    
    void FixedUpdate() {
        if (smartFox != null) {
            // Delivers the queued server events, so the SFSEvent handlers run from FixedUpdate.
            smartFox.ProcessEventQueue();
        }
    }

    /// <summary>
    /// Removes the handlers Awake added. The debug handler is removed only when debug is set,
    /// matching Awake.
    /// </summary>
    public void UnregisterSFSSceneCallbacks() {
        Debug.Log("UnRegistering Callbacks");

        // SFS Events
        SmartFoxClientAPI.SFSEvent.onConnection -= OnConnection;
        SmartFoxClientAPI.SFSEvent.onConnectionLost -= OnConnectionLost;
        // debug
        if (debug)
        {
            SmartFoxClientAPI.SFSEvent.onDebugMessage -= OnDebugMessage;
        }


        SmartFoxClientAPI.SFSEvent.onLogin -= OnLogin;

        SmartFoxClientAPI.SFSEvent.onRoomListUpdate -= OnRoomListUpdate;
        SmartFoxClientAPI.SFSEvent.onJoinRoom -= OnJoinRoom;
        SmartFoxClientAPI.SFSEvent.onUserCountChange -= OnUserCountChange;
	}

    private void OnLogin(bool success, string name, string error)
    {
        Debug.Log("On Login callback got: " + success + " : " + error + " : " + name);
        if (success)
        {
            Debug.Log("Logged in as " + name);
            loggedIn = true;
            loginName = name;
        }
    }

    private void OnConnection(bool success, string error)
    {
        Debug.Log("On Connection callback got: " + success + " (error : <" + error + ">)");
        if (!success)
        {
            Debug.Log("Cannot Connect to smart fox server at " + ip);
        }
        else
        {
            connected = true;
            // Logs into the zone with an empty user name and password.
            smartFox.Login(zone, "", "");
        }
    }

    private void OnConnectionLost()
    {
        // Clearing connected also ends the PingSmartFox loop after its current wait.
        connected = false;
        loggedIn = false;
        Debug.Log("Connection lost / no connection to server");
    }

    // Called when logged in when to join a room
    private void OnRoomListUpdate(Hashtable roomList)
    {
        Debug.Log("OnRoomListUpdate");

        haveRoomList = true;
        // Joins the server's default room, and the result arrives in OnJoinRoom.
        smartFox.AutoJoin();
    }

    // Callback for when user joins a room
    private void OnJoinRoom(Room room) {
        Debug.Log("OnJoinRoom");
        currentRoom = room;
    }

    private void OnUserCountChange(Room room) {
        Debug.Log("SmartFox On User Count Change");
        // A count change that arrives before any room is joined is not for the current room.
        if (currentRoom != null && room.GetId() == currentRoom.GetId()) {
            // Stores the Room from the event, so CurrentRoom reflects the latest user count.
            currentRoom = room;
        }
    }
	
	private void OnDebugMessage(string message)
	{
		Debug.Log("[SFS DEBUG] " + message + " Time: " + Time.time);
	}

    public bool Initialized {
        get {
            // True once the client object exists, before any connection succeeds.
            return smartFox != null;
        }
    }

    public SmartFoxClient Connection {
        get {
            return smartFox;
        }
    }

    public bool Connected {
        get {
            return connected;
        }
    }

    public bool LoggedIn {
        get {
            return loggedIn;
        }
    }

    public String LoginName {
        get {
            return loginName;
        }
    }

	void OnApplicationQuit() {
		Debug.Log("In OnApplicationQuit");
        if (smartFox != null )
        {
			// The panels' handlers come off first, then this object's handlers. The ping then
			// stops and the client disconnects, and clearing instance leaves Instance null.
			WhosOnlineGUI whosOnlineGUI = (WhosOnlineGUI) FindObjectOfType(typeof(WhosOnlineGUI));
			if(whosOnlineGUI) {
				whosOnlineGUI.UnregisterSFSSceneCallbacks();
			}
			
			ChatGUI chatGUI = (ChatGUI) FindObjectOfType(typeof(ChatGUI));
			if(chatGUI) {
				chatGUI.UnregisterSFSSceneCallbacks();
			}

            UnregisterSFSSceneCallbacks();
			
			StopCoroutine("PingSmartFox");
	
			Debug.Log("OnApplicationQuit Disconecting SmartFox");
            smartFox.Disconnect();
			connected = false;
            smartFox = null;
			instance = null;
        }
	}
}
