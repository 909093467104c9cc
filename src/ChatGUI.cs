/*
 * Chat panel that collects public, private and admin messages from SmartFox events and draws them,
 * with send controls, in ChatWindow. Start launches AddEvents, which waits for the shared SmartFox
 * client, creates the message list and subscribes the three handlers; OnDestroy or SmartFox's quit
 * handling removes them. Each handler wraps the text in a Message, appends it under a lock and
 * scrolls to the bottom. A private send targets the user picked in the WhosOnlineGUI on the same
 * GameObject, and OnGUI only draws the close button that returns to the explore view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using SmartFoxClientAPI;
using SmartFoxClientAPI.Data;

/**
 * Simple chat GUI panel
 *
 */

public class ChatGUI : MonoBehaviour {
	
	public Texture closeButtonTexture;
	public Rect closeButtonRectangle;
	
	public bool windowOpen;
	private String newMessage;
	private ArrayList messages;
	private object messagesLocker;
	private WhosOnlineGUI whosOnline;
    private Vector2 scrollPosition;
	
    // Different types of messages
	enum MessageType {Public, Private, Admin};
	
	// Message structure
	struct Message {
		public string text;
		public User sender;
		public MessageType type;
	};
	
    // the window rectangle
    public Rect windowRect;
	public Texture windowTexture;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(AddEvents());

		// This is null when no WhosOnlineGUI is on this GameObject, and ChatWindow then hides the
		// private send button.
		whosOnline = (WhosOnlineGUI) GetComponent(typeof(WhosOnlineGUI));
	}
	
	void OnGUI () {
		// Compensate for iPad or other large display resolution
        Vector3 pos = Vector3.zero;
        Quaternion rot = Quaternion.identity;
		// Layout is authored for 1024x768. On a 2048x1536 screen the scale is (2, 2, 1), so every
		// rect is drawn twice as large.
		Vector3 scale = new Vector3(Screen.width / 1024f, Screen.height / 768f, 1f);
		GUI.matrix = Matrix4x4.TRS(pos, rot, scale);
		
		if (windowOpen) {
			// force back on top (no autodepth sorting else picking may fail)
			GUI.depth = 0;
			// Handle close
			if(GUIManager.Instance.Button(closeButtonRectangle, closeButtonTexture, new GUIStyle())) {
				// Go back to exploring
				GUIManager.Instance.ChangeView(GameView.ExploreView);
				
				GUIAudio.Instance.PlayButtonClick();
			}
		}
	}
		
	IEnumerator AddEvents() {
		// Check that SmartFoxClient 
		while(!SmartFox.Instance.Initialized) {
			Debug.Log("NO SMART FOX CLIENT CONNECTION");
			yield return new WaitForSeconds(1);
		}	
		
		// This runs once Initialized is true, which means only that the client object exists, not
		// that it is connected or in a room.
		Debug.Log("ChatGUI Adding Events");

        messages = ArrayList.Synchronized(new ArrayList());
        messagesLocker = new object();
		
		// SFS Events
		SmartFoxClientAPI.SFSEvent.onPublicMessage += OnPublicMessage;
		SmartFoxClientAPI.SFSEvent.onPrivateMessage += OnPrivateMessage;
		SmartFoxClientAPI.SFSEvent.onAdminMessage += OnAdminMessage;		
	}
	
	/// <summary>
	/// Removes the public, private and admin handlers added in AddEvents.
	/// </summary>
	public void UnregisterSFSSceneCallbacks() {
		Debug.Log("UnRegistering Callbacks");
		
		// SFS Events
		SmartFoxClientAPI.SFSEvent.onPublicMessage -= OnPublicMessage;
		SmartFoxClientAPI.SFSEvent.onPrivateMessage -= OnPrivateMessage;
		SmartFoxClientAPI.SFSEvent.onAdminMessage -= OnAdminMessage;
	}
	
	// The handlers are static events, so a scene change must take them off with this object.
	void OnDestroy() {
		UnregisterSFSSceneCallbacks();
	}
	
    void OnAdminMessage(String message) {
        Message msg = new Message();
        msg.text = message;
        // Admin messages get a User with id -1 and name "Admin", so ChatWindow can print a sender
        // name as for any other message.
        msg.sender = new User(-1, "Admin");
        msg.type = MessageType.Admin;
        lock (messagesLocker) {
            messages.Add(msg); 
        }
        // The next BeginScrollView clamps an infinite y to the bottom, so the newest message is
        // shown.
        scrollPosition.y = Mathf.Infinity;   
    }
    
	void OnPrivateMessage(String message, User sender, int roomId, int userId) {
		
		Debug.Log("msg " +  message + " sender " + sender + " roomId " + roomId + " userId " + userId);

		// The event may carry no User, so the id is looked up in the current room. If the sender
		// is still unknown, the message is dropped with a log line.
		if(sender == null) {
			sender = FindUserInRoom(userId);
		}

		if(sender == null) {
			Debug.Log("Not able to find sender of private message");
		} else {
	        Message msg = new Message();
	        msg.text = message;
	        msg.sender = sender;
	        msg.type = MessageType.Private;
	        lock (messagesLocker) {
	            messages.Add(msg);
	        }
	        scrollPosition.y = Mathf.Infinity;
	        Debug.Log("PRIVATE MSG: User " + sender.GetName() + " said: " + message);
        }
    }
	
	User FindUserInRoom(int userId) {
		Debug.Log("Looking for userid: " + userId);
		User result = null;
		
		// This scans the current room's user table in order and returns null when no user has the
		// id.
		foreach (User user in SmartFox.Instance.CurrentRoom.GetUserList().Values) {
			if(user.GetId() == userId) {
				result = user;
				break;
			}
		}
		
		return result;
	}
    
    /// <summary>
    /// Only messages whose roomId matches the current room are kept; one for room 5 while in room 3
    /// is dropped.
    /// </summary>
    void OnPublicMessage(String message, User sender, int roomId) {
    	// is this message for our current room?
        if (roomId == SmartFox.Instance.CurrentRoom.GetId()) {
	        Message msg = new Message();
	        msg.text = message;
	        msg.sender = sender;
	        msg.type = MessageType.Public;
	        lock (messagesLocker) {
	            messages.Add(msg);
	        }
	        scrollPosition.y = Mathf.Infinity;
	        Debug.Log("PUBLIC MSG: User " + sender.GetName() + " said: " + message);
        }
    }
    
    public void ChatWindow(int id) {	
		int left_border = 1;
		int top_border = 1;
		int right_border = 1;
		int bottom_border = 1;
		// The background starts one pixel up and left and is two pixels wider and taller, so the
		// texture covers the window's edges.
		Rect rect = new Rect(-left_border, -top_border, windowRect.width + left_border + right_border, windowRect.height + top_border + bottom_border);
		GUI.Label(rect, windowTexture);
		
        // The list leaves 10 pixels of width and 70 of height for the text field and buttons below
        // it.
        scrollPosition = GUILayout.BeginScrollView(scrollPosition, 
                               GUILayout.Width(windowRect.width - 10),
                               GUILayout.Height(windowRect.height - 70));
        
        GUILayout.Label("");
		
        // Walks a copy, so a message added on the network thread during the draw cannot change the
        // list being walked.
        foreach (Message message in messages.ToArray()) {
			
			GUILayout.BeginHorizontal();
            String sender;   
		
            // Own messages read "You", and private ones get " (Private)" appended, giving for
            // example "You (Private)".
            if (message.sender.GetId() == SmartFox.Instance.Connection.myUserId) {
                sender = "You";
            } else {
                sender = message.sender.GetName();
            }
			if (message.type == MessageType.Private) {
                sender += " (Private)";
            }
            GUILayout.Label(" " + sender + ":", GUILayout.Width(120));
            GUILayout.Label(message.text);
            GUILayout.EndHorizontal();
        }
        GUILayout.EndScrollView();
        
        newMessage = GUILayout.TextField(newMessage, GUILayout.MaxWidth(windowRect.width - 10));
        GUI.SetNextControlName("");
        GUILayout.BeginHorizontal();
		
		bool playClickSound = false;
        // LayoutButton is called before the text check, so the button is laid out on every pass;
        // an empty field only blocks the send.
        if ((GUIManager.Instance.LayoutButton("Send Public")) && !String.IsNullOrEmpty(newMessage)) {
			SendPublicMessage();
			playClickSound = true;
		}
		
		// Only allow private messages if the WhosOnline window is showing 
		// and the user has selected a user to whom to send a private message
		bool sendPrivateMessageEnabled = whosOnline != null && whosOnline.enabled;
		if (sendPrivateMessageEnabled) {
			if (GUIManager.Instance.LayoutButton("Send Private") && !String.IsNullOrEmpty(newMessage) && whosOnline.selectedUser != null) {
				SendPrivateMessage();
				playClickSound = true;
			}
		} else {
			GUILayout.FlexibleSpace();
		}
        
        GUILayout.EndHorizontal();
		
		if(playClickSound) {
			GUIAudio.Instance.PlayButtonClick();
		}
		
    }
    
    /// <summary>
    /// Sends to the current room only while connected, but clears the field either way, so text
    /// typed while offline is discarded.
    /// </summary>
    void SendPublicMessage() {
		if (SmartFox.Instance.Connection.IsConnected())
		{
			SmartFox.Instance.Connection.SendPublicMessage(newMessage, SmartFox.Instance.CurrentRoom.GetId());
		}
	    newMessage = "";
	}
	
	/// <summary>
	/// Like SendPublicMessage, this clears the field even when not connected. The target is the
	/// user selected in the who's-online list.
	/// </summary>
	void SendPrivateMessage() {
		if (SmartFox.Instance.Connection.IsConnected())
		{
			int userId = whosOnline.selectedUser.GetId();
			Debug.Log("SendPrivateMessage msg: " + newMessage + ", userid: " + userId);
			SmartFox.Instance.Connection.SendPrivateMessage(newMessage, userId);
		}   
		
	    // Reset
		newMessage = "";
	}
}
