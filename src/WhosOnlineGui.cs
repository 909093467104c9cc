/*
 * Who's-online panel that tracks the users of the current room and lets the player pick one.
 * AddEvents waits for the SmartFox client, then subscribes to user count, enter and leave events.
 * OnDestroy, or SmartFox at quit, unsubscribes them. Count changes refresh the number and the user
 * table, entering users are announced briefly, and WhosOnlineWindow draws clickable names whose
 * pick becomes selectedUser, which ChatGUI uses for private messages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using SmartFoxClientAPI;
using SmartFoxClientAPI.Data;

/**
 * GUI panel for user list 
 *
 */

public class WhosOnlineGUI : MonoBehaviour {

    private int numUsers = 0;
    /// <summary>
    /// The whole table is replaced on each count change. It is null until the first one, so the
    /// list starts empty.
    /// </summary>
    private Hashtable users;
    private Vector2 scrollPosition;
    private User lastLoggedIn;
    private float lastLoggedInTime;
    /// <summary>
    /// Seconds an entering user's name stays shown: with 1.0 and an entry at t = 10, it shows until
    /// Time.time reaches 11.
    /// </summary>
    public float showLastLoggedIn = 1.0f;
	
	public User selectedUser;
	
#region WindowLayout
    public Rect windowRect;
	public Texture windowTexture;
#endregion

    void Start () {
        StartCoroutine(AddEvents());
    }

    IEnumerator AddEvents() {
        // Check that SmartFoxClient 
        while (!SmartFox.Instance.Initialized) {
            Debug.Log("NO SMART FOX CLIENT CONNECTION");
            yield return new WaitForSeconds(1);
        }


        Debug.Log("WhosOnlineGUI Adding Events");

        SmartFoxClientAPI.SFSEvent.onUserCountChange += OnUserCountChange;
        SmartFoxClientAPI.SFSEvent.onUserEnterRoom += OnUserEnterRoom;
        SmartFoxClientAPI.SFSEvent.onUserLeaveRoom += OnUserLeaveRoom;
    }

    public void UnregisterSFSSceneCallbacks() {
        Debug.Log("UnRegistering Callbacks");

        // SFS Events
        SmartFoxClientAPI.SFSEvent.onUserCountChange -= OnUserCountChange;
        SmartFoxClientAPI.SFSEvent.onUserEnterRoom -= OnUserEnterRoom;
        SmartFoxClientAPI.SFSEvent.onUserLeaveRoom -= OnUserLeaveRoom;
    }

    void OnDestroy() {
        UnregisterSFSSceneCallbacks();
    }

    void OnUserCountChange(Room room) {
		// Only count changes for the current room update the panel, and the null checks skip
		// events that arrive before a room is joined.
		if (SmartFox.Instance && SmartFox.Instance.CurrentRoom != null && room.GetId() == SmartFox.Instance.CurrentRoom.GetId()) {
            numUsers = room.GetUserCount();
            users = room.GetUserList();
        }
    }

    void OnUserEnterRoom(int roomId, User user) {
        Debug.Log("OnUserEnterRoom id: " + roomId);
        if (roomId == SmartFox.Instance.CurrentRoom.GetId()) {
            lastLoggedIn = user;
            lastLoggedInTime = Time.time;
        }
    }

    void OnUserLeaveRoom(int roomId, int userId, String userName) {
        Debug.Log("OnUserLeaveRoom id: " + roomId);
		
		// If the user we were talking to has left room, no longer selected
		if(selectedUser != null && roomId == SmartFox.Instance.CurrentRoom.GetId() && userId == selectedUser.GetId()) {
			// Clears the selection when that user leaves the current room, so a private send
			// cannot target them.
			selectedUser = null;
		}
    }

    public void WhosOnlineWindow(int id) {
        int left_border = 1;
        int top_border = 1;
        int right_border = 50;
        int bottom_border = 50;
        // The texture starts one pixel up and left and reaches 50 pixels past the window on the
        // right and bottom.
        Rect rect = new Rect(-left_border, -top_border, windowRect.width + left_border + right_border, windowRect.height + top_border + bottom_border);
        GUI.Label(rect, windowTexture);

        GUILayout.Space(25);
        GUILayout.Label("  Use the Chat Panel to chat and collaborate with other online players around the world");
        GUILayout.Space(10);
        GUILayout.Label("  Number Users Online: " + numUsers);
		
        scrollPosition = GUILayout.BeginScrollView(scrollPosition, 
                               GUILayout.Width(windowRect.width - 10),
                               GUILayout.Height(windowRect.height - 60));
        if (users != null && users.Count > 0) {
            foreach (User user in users.Values) {
                // Dont show current user in the who's online list
                if(user.GetName().Equals(SmartFox.Instance.LoginName)) continue;
				// The player's own name was skipped above by comparing it with LoginName. The
				// chosen user gets " x" after the name.
				String selectedMark = "";	
				if(selectedUser == user) {
					selectedMark = " x";
				}
				// The "label" style draws each name as plain text that still acts as a button.
				if(GUIManager.Instance.LayoutButton("  " + user.GetName() + selectedMark, "label")) {
					selectedUser = user;
				}
			}
        }
        GUILayout.EndScrollView();

        // If someone has just logged in display their name in this window
        if (lastLoggedIn != null && Time.time < lastLoggedInTime + showLastLoggedIn) {
            GUILayout.Label(lastLoggedIn.GetName() + " has just logged in");
		}
    }
}
