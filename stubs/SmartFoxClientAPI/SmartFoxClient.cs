// Stands in for the SmartFox client API and chat server, written from its callers: the client
// that talks to the in-process server stand-in (no sockets), and the events it raises. In queue
// mode events wait until ProcessEventQueue; otherwise they are raised at once.
using System;
using System.Collections;
using System.Collections.Generic;
using SmartFoxClientAPI.Data;

namespace SmartFoxClientAPI
{
	public class SmartFoxClient
	{
		public bool runInQueueMode;
		public int myUserId = -1;

		private bool connected;
		private User user;
		private readonly Queue<Action> events = new Queue<Action>();

		public SmartFoxClient(bool debug)
		{
		}

		/// <summary>Any host and port: the server is in this process, so connecting always succeeds.</summary>
		public void Connect(string ip, int port)
		{
			if (connected)
			{
				return;
			}
			connected = true;
			Post(() => SFSEvent.RaiseConnection(true, ""));
		}

		public bool IsConnected() { return connected; }

		public void Disconnect()
		{
			if (!connected)
			{
				return;
			}
			connected = false;
			if (user != null)
			{
				Server.RemoveUser(user.GetId());
				user = null;
				myUserId = -1;
			}
			Post(SFSEvent.RaiseConnectionLost);
		}

		/// <summary>Logs into the one zone, whatever its name; an empty name gets a guest name.</summary>
		public void Login(string zone, string name, string password)
		{
			if (!connected || user != null)
			{
				return;
			}
			string error;
			User loggedIn = Server.Login(this, name, out error);
			if (loggedIn == null)
			{
				Post(() => SFSEvent.RaiseLogin(false, name, error));
				return;
			}
			user = loggedIn;
			myUserId = user.GetId();
			Hashtable roomList = Server.RoomList();
			Post(() => SFSEvent.RaiseLogin(true, loggedIn.GetName(), ""));
			Post(() => SFSEvent.RaiseRoomListUpdate(roomList));
		}

		/// <summary>Joins the zone's default room, unless the user is already in a room.</summary>
		public void AutoJoin()
		{
			if (user != null)
			{
				Server.AutoJoin(user);
			}
		}

		public void JoinRoom(string roomName)
		{
			if (user != null)
			{
				Server.Join(user, roomName);
			}
		}

		public void SendPublicMessage(string message, int roomId)
		{
			if (user != null)
			{
				Server.PublicMessage(user, message, roomId);
			}
		}

		public void SendPrivateMessage(string message, int recipientId)
		{
			if (user != null)
			{
				Server.PrivateMessage(user, message, recipientId);
			}
		}

		public void SendXtMessage(string extension, string command, Hashtable parameters)
		{
			if (user != null)
			{
				Server.Extension(user, extension, command, parameters);
			}
		}

		/// <summary>Raises the events queued before this call; those they cause wait for the next call.</summary>
		public void ProcessEventQueue()
		{
			int count = events.Count;
			for (int i = 0; i < count && events.Count > 0; i++)
			{
				events.Dequeue()();
			}
		}

		internal void Post(Action raise)
		{
			if (runInQueueMode)
			{
				events.Enqueue(raise);
			}
			else
			{
				raise();
			}
		}
	}

	public static class SFSEvent
	{
		public delegate void ConnectionHandler(bool success, string error);
		public delegate void ConnectionLostHandler();
		public delegate void MessageHandler(string message);
		public delegate void LoginHandler(bool success, string name, string error);
		public delegate void RoomListUpdateHandler(Hashtable roomList);
		public delegate void RoomHandler(Room room);
		public delegate void PublicMessageHandler(string message, User sender, int roomId);
		public delegate void PrivateMessageHandler(string message, User sender, int roomId, int userId);
		public delegate void UserEnterRoomHandler(int roomId, User user);
		public delegate void UserLeaveRoomHandler(int roomId, int userId, string userName);
		public delegate void ExtensionResponseHandler(object data, string type);

		public static event ConnectionHandler onConnection;
		public static event ConnectionLostHandler onConnectionLost;
		// No debug or admin message is ever sent by the server stand-in.
#pragma warning disable CS0414
		public static event MessageHandler onDebugMessage;
#pragma warning restore CS0414
		public static event LoginHandler onLogin;
		public static event RoomListUpdateHandler onRoomListUpdate;
		public static event RoomHandler onJoinRoom;
		public static event RoomHandler onUserCountChange;
		public static event PublicMessageHandler onPublicMessage;
		public static event PrivateMessageHandler onPrivateMessage;
#pragma warning disable CS0414
		public static event MessageHandler onAdminMessage;
#pragma warning restore CS0414
		public static event UserEnterRoomHandler onUserEnterRoom;
		public static event UserLeaveRoomHandler onUserLeaveRoom;
		public static event ExtensionResponseHandler onExtensionResponse;

		internal static void RaiseConnection(bool success, string error) { onConnection?.Invoke(success, error); }
		internal static void RaiseConnectionLost() { onConnectionLost?.Invoke(); }
		internal static void RaiseLogin(bool success, string name, string error) { onLogin?.Invoke(success, name, error); }
		internal static void RaiseRoomListUpdate(Hashtable roomList) { onRoomListUpdate?.Invoke(roomList); }
		internal static void RaiseJoinRoom(Room room) { onJoinRoom?.Invoke(room); }
		internal static void RaiseUserCountChange(Room room) { onUserCountChange?.Invoke(room); }
		internal static void RaisePublicMessage(string message, User sender, int roomId) { onPublicMessage?.Invoke(message, sender, roomId); }
		internal static void RaisePrivateMessage(string message, User sender, int roomId, int userId) { onPrivateMessage?.Invoke(message, sender, roomId, userId); }
		internal static void RaiseUserEnterRoom(int roomId, User user) { onUserEnterRoom?.Invoke(roomId, user); }
		internal static void RaiseUserLeaveRoom(int roomId, int userId, string userName) { onUserLeaveRoom?.Invoke(roomId, userId, userName); }
		internal static void RaiseExtensionResponse(object data, string type) { onExtensionResponse?.Invoke(data, type); }

		/// <summary>Drops every handler, so a new run starts with none.</summary>
		internal static void Clear()
		{
			onConnection = null; onConnectionLost = null; onDebugMessage = null; onLogin = null;
			onRoomListUpdate = null; onJoinRoom = null; onUserCountChange = null; onPublicMessage = null;
			onPrivateMessage = null; onAdminMessage = null; onUserEnterRoom = null; onUserLeaveRoom = null;
			onExtensionResponse = null;
		}
	}
}
