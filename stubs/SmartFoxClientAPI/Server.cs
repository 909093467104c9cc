// Stands in for the SmartFox client API and chat server, written from its callers: a plain
// in-process chat server with one zone, its rooms and users, public and private messages, and
// the "userTips" extension kept in memory (its store read from a file at Reset). Tests reach it
// through Reset, AddUser, RemoveUser and Send; the host's user, say and tell commands through
// AddUser and Send.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using SmartFoxClientAPI.Data;

namespace SmartFoxClientAPI
{
	public static class Server
	{
		// The zone's rooms; the first is the one AutoJoin uses. Other names are made when joined.
		private static readonly string[] zoneRooms = { "Hub", "DataCenter", "GardenOfLearning", "SmarterBuilding" };
		private static readonly List<Room> rooms = new List<Room>();
		private static readonly Dictionary<int, User> users = new Dictionary<int, User>();
		private static readonly Dictionary<int, SmartFoxClient> clients = new Dictionary<int, SmartFoxClient>();
		private static readonly Dictionary<string, List<SFSObject>> tips = new Dictionary<string, List<SFSObject>>();
		private static int nextUserId;

		static Server()
		{
			Reset();
		}

		/// <summary>
		/// Forgets every room, user, tip and event handler; the tips stored are then those of the
		/// file, when given and there: &lt;tips&gt;&lt;tip name="…" category="…"&gt;text&lt;/tip&gt;…&lt;/tips&gt;, oldest first.
		/// </summary>
		public static void Reset(string tipsFile = null)
		{
			rooms.Clear();
			users.Clear();
			clients.Clear();
			tips.Clear();
			nextUserId = 1;
			foreach (string name in zoneRooms)
			{
				RoomNamed(name);
			}
			SFSEvent.Clear();
			if (tipsFile == null || !File.Exists(tipsFile))
			{
				return;
			}
			XmlDocument doc = new XmlDocument();
			doc.Load(tipsFile);
			foreach (XmlElement tip in doc.DocumentElement.ChildNodes)
			{
				Hashtable parameters = new Hashtable();
				parameters["name"] = tip.GetAttribute("name");
				parameters["tip"] = tip.InnerText;
				parameters["category"] = tip.GetAttribute("category");
				Extension(null, "userTips", "addTip", parameters);
			}
		}

		/// <summary>Logs in another user (without a client) and puts them in the room; returns their id.</summary>
		public static int AddUser(string name, string roomName)
		{
			User user = new User(nextUserId++, name);
			users[user.GetId()] = user;
			Join(user, roomName);
			return user.GetId();
		}

		/// <summary>Takes a user out of their room and the zone.</summary>
		public static void RemoveUser(int userId)
		{
			User user;
			if (!users.TryGetValue(userId, out user))
			{
				return;
			}
			Room room = RoomOf(user);
			if (room != null)
			{
				Leave(user, room);
			}
			users.Remove(userId);
			clients.Remove(userId);
		}

		/// <summary>A user says something: to their room, or privately to another user when toUserId is given.</summary>
		public static void Send(int fromUserId, string message, int toUserId = -1)
		{
			User user;
			if (!users.TryGetValue(fromUserId, out user))
			{
				return;
			}
			if (toUserId < 0)
			{
				Room room = RoomOf(user);
				if (room != null)
				{
					PublicMessage(user, message, room.GetId());
				}
			}
			else
			{
				PrivateMessage(user, message, toUserId);
			}
		}

		internal static User Login(SmartFoxClient client, string name, out string error)
		{
			error = "";
			int id = nextUserId;
			if (string.IsNullOrEmpty(name))
			{
				name = "Guest" + id;
			}
			foreach (User other in users.Values)
			{
				if (other.GetName() == name)
				{
					error = "This name is already taken";
					return null;
				}
			}
			nextUserId++;
			User user = new User(id, name);
			users[id] = user;
			clients[id] = client;
			return user;
		}

		internal static Hashtable RoomList()
		{
			Hashtable list = new Hashtable();
			foreach (Room room in rooms)
			{
				list[room.GetId()] = room;
			}
			return list;
		}

		internal static void AutoJoin(User user)
		{
			if (RoomOf(user) == null)
			{
				Join(user, zoneRooms[0]);
			}
		}

		/// <summary>
		/// Moves the user into the room: the old room's users hear that they left, the user gets the
		/// room, the others in it hear that they entered, and everyone in it gets the new count.
		/// </summary>
		internal static void Join(User user, string roomName)
		{
			Room room = RoomNamed(roomName);
			Room old = RoomOf(user);
			if (old == room)
			{
				return;
			}
			if (old != null)
			{
				Leave(user, old);
			}
			room.users.Add(user);
			Post(user, () => SFSEvent.RaiseJoinRoom(room));
			foreach (User other in room.users)
			{
				if (other != user)
				{
					Post(other, () => SFSEvent.RaiseUserEnterRoom(room.GetId(), user));
				}
			}
			foreach (User other in room.users)
			{
				Post(other, () => SFSEvent.RaiseUserCountChange(room));
			}
		}

		internal static void PublicMessage(User user, string message, int roomId)
		{
			Room room = RoomOf(user);
			if (room == null || room.GetId() != roomId)
			{
				return;
			}
			foreach (User other in room.users)
			{
				Post(other, () => SFSEvent.RaisePublicMessage(message, user, roomId));
			}
		}

		/// <summary>Delivered to the recipient and to the sender; logged when the recipient has no client.</summary>
		internal static void PrivateMessage(User user, string message, int recipientId)
		{
			User recipient;
			if (!users.TryGetValue(recipientId, out recipient))
			{
				return;
			}
			Room room = RoomOf(user);
			int roomId = room == null ? -1 : room.GetId();
			Post(recipient, () => SFSEvent.RaisePrivateMessage(message, user, roomId, user.GetId()));
			if (!clients.ContainsKey(recipientId))
			{
				UnityEngine.Debug.Log(recipient.GetName() + " got a private message from " + user.GetName() + ": " + message);
			}
			if (recipient != user)
			{
				Post(user, () => SFSEvent.RaisePrivateMessage(message, user, roomId, user.GetId()));
			}
		}

		/// <summary>
		/// The "userTips" extension: addTip keeps a tip (name, tip, category); getTips answers the
		/// newest numberOfTips tips of a category as {_cmd: "tipsList", tips: {"0": tip, ...}}.
		/// </summary>
		internal static void Extension(User user, string extension, string command, Hashtable parameters)
		{
			if (extension != "userTips" || parameters == null)
			{
				return;
			}
			string category = Text(parameters, "category");
			List<SFSObject> list;
			if (!tips.TryGetValue(category, out list))
			{
				tips[category] = list = new List<SFSObject>();
			}
			if (command == "addTip")
			{
				SFSObject tip = new SFSObject();
				tip.Put("name", Text(parameters, "name"));
				tip.Put("tip", Text(parameters, "tip"));
				tip.Put("category", category);
				list.Add(tip);
			}
			else if (command == "getTips")
			{
				int count = parameters["numberOfTips"] == null ? list.Count : Convert.ToInt32(parameters["numberOfTips"]);
				SFSObject found = new SFSObject();
				for (int i = list.Count - 1; i >= 0 && found.Size() < count; i--)
				{
					found.Put(found.Size().ToString(), list[i]);
				}
				SFSObject response = new SFSObject();
				response.Put("_cmd", "tipsList");
				response.Put("tips", found);
				Post(user, () => SFSEvent.RaiseExtensionResponse(response, "xml"));
			}
		}

		private static void Leave(User user, Room room)
		{
			room.users.Remove(user);
			foreach (User other in room.users)
			{
				Post(other, () => SFSEvent.RaiseUserLeaveRoom(room.GetId(), user.GetId(), user.GetName()));
				Post(other, () => SFSEvent.RaiseUserCountChange(room));
			}
		}

		private static Room RoomNamed(string name)
		{
			Room room = rooms.Find(r => r.name == name);
			if (room == null)
			{
				room = new Room(rooms.Count + 1, name);
				rooms.Add(room);
			}
			return room;
		}

		private static Room RoomOf(User user)
		{
			return rooms.Find(r => r.users.Contains(user));
		}

		private static string Text(Hashtable parameters, string key)
		{
			object value = parameters[key];
			return value == null ? "" : value.ToString();
		}

		// Users added by AddUser have no client, so nothing reaches them (PrivateMessage logs theirs).
		private static void Post(User user, Action raise)
		{
			SmartFoxClient client;
			if (clients.TryGetValue(user.GetId(), out client))
			{
				client.Post(raise);
			}
		}
	}
}
