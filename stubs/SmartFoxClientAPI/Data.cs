// Stands in for the SmartFox client API and chat server, written from its callers: the users,
// rooms and extension replies that the client hands to the scripts.
using System.Collections;
using System.Collections.Generic;

namespace SmartFoxClientAPI.Data
{
	public class User
	{
		private readonly int id;
		private readonly string name;

		public User(int id, string name)
		{
			this.id = id;
			this.name = name;
		}

		public int GetId() { return id; }
		public string GetName() { return name; }
	}

	public class Room
	{
		private readonly int id;
		internal readonly string name;
		internal readonly List<User> users = new List<User>();

		internal Room(int id, string name)
		{
			this.id = id;
			this.name = name;
		}

		public int GetId() { return id; }
		public int GetUserCount() { return users.Count; }

		/// <summary>The users in the room now, keyed by user id.</summary>
		public Hashtable GetUserList()
		{
			Hashtable list = new Hashtable();
			foreach (User user in users)
			{
				list[user.GetId()] = user;
			}
			return list;
		}
	}

	/// <summary>An extension reply: named values kept in the order they were put.</summary>
	public class SFSObject
	{
		private readonly List<string> keys = new List<string>();
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		internal void Put(string key, object value)
		{
			if (!values.ContainsKey(key))
			{
				keys.Add(key);
			}
			values[key] = value;
		}

		public object Get(string key)
		{
			object value;
			values.TryGetValue(key, out value);
			return value;
		}

		public string GetString(string key)
		{
			object value = Get(key);
			return value == null ? null : value.ToString();
		}

		public SFSObject GetObj(string key) { return Get(key) as SFSObject; }
		public int Size() { return keys.Count; }
		public ICollection Keys() { return keys.ToArray(); }
	}
}
