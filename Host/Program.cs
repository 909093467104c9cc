using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Starts the game at a scene and plays it by commands, one a line; after each command it
	/// prints the screen (the controls drawn in the last frame, numbered) and the new log lines.
	/// </summary>
	public class Session
	{
		private int logShown;
		/// <summary>The other players on the chat server, by name: their user ids.</summary>
		private readonly Dictionary<string, int> players = new Dictionary<string, int>();

		public Session(string scene = "splash")
		{
			Engine.Reset();
			SmartFoxClientAPI.Server.Reset(Path.Combine(Scenes.DataFolder, "Multiplayer", "UserTips.xml"));
			Engine.Scenes.Clear();
			Application.dataPath = Scenes.DataFolder;
			Scenes.Register();
			Engine.Start(scene);
			Run(1);
		}

		/// <summary>Runs frames; a frame that loaded a scene is followed by one more, so the new scene shows.</summary>
		public void Run(int frames)
		{
			for (int i = 0; i < frames && !Engine.HasQuit; i++)
				for (int n = 0; Engine.Frame() && n < 5 && !Engine.HasQuit; n++) { }
		}

		public List<string> Screen { get { return GUI.Screen.Select((c, i) => "#" + i + " " + c).ToList(); } }

		/// <summary>The log lines not yet shown.</summary>
		public List<string> NewLog()
		{
			List<string> lines = Engine.Log.Skip(logShown).ToList();
			logShown = Engine.Log.Count;
			return lines;
		}

		public static GameObject Find(string name)
		{
			return GameObject.Find(name) ?? throw new ArgumentException("No object named " + name);
		}

		private int Control(string which)
		{
			if (which.StartsWith("#") && int.TryParse(which.Substring(1), out int n) && n < GUI.Screen.Count) return n;
			// A label takes no click (a tooltip reads like the control it names): labels come last.
			int index = GUI.Screen.FindIndex(c => c.Text == which && !c.Disabled && c.Kind != "Label");
			if (index < 0) index = GUI.Screen.FindIndex(c => c.Text == which && c.Kind != "Label");
			if (index < 0) index = GUI.Screen.FindIndex(c => c.Text != null && c.Text.StartsWith(which) && c.Kind != "Label");
			if (index < 0) index = HoverFor(which);
			if (index < 0) index = GUI.Screen.FindIndex(c => c.Text != null && c.Text.StartsWith(which));
			if (index < 0) throw new ArgumentException("No control " + which + " on the screen");
			return index;
		}

		/// <summary>
		/// Finds an unlabelled control by its tooltip, as a player does: hovers each control that has
		/// one until the tooltip shown reads the label.
		/// </summary>
		private int HoverFor(string label)
		{
			// A control is known by its tooltip: the screen may change between the frames run here.
			List<string> candidates = GUI.Screen.Where(c => !string.IsNullOrEmpty(c.Tooltip) && c.ScreenRect.HasValue).Select(c => c.Tooltip).ToList();
			foreach (string tip in candidates)
			{
				int i = GUI.Screen.FindIndex(c => c.Tooltip == tip && c.ScreenRect.HasValue);
				if (i < 0) continue;
				GUI.Point(i);
				Run(1);
				if (GUI.Screen.Any(c => c.Text == label && c.Kind == "Label")) return GUI.Screen.FindIndex(c => c.Tooltip == tip && c.ScreenRect.HasValue);
			}
			return -1;
		}

		/// <summary>Carries out one command; returns what it prints.</summary>
		public string Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string command = words[0], rest = words.Length > 1 ? words[1] : "";
			var output = new List<string>();
			try
			{
				switch (command)
				{
					case "press": GUI.Press(Control(rest)); Run(1); break;
					case "type":
						string[] parts = rest.Split(new[] { ' ' }, 2);
						GUI.TypeInto(Control(parts[0]), parts.Length > 1 ? parts[1] : "");
						Run(1);
						break;
					case "click":
					case "point":
						if (rest.StartsWith("#")) GUI.Point(Control(rest));
						else
						{
							// An optional X Y after the name puts the mouse there (screen pixels from the bottom left).
							string[] at = rest.Split(' ');
							bool placed = ScreenNumbers(at, 2, out float[] xy);
							Input.mousePosition = placed ? new Vector3(xy[0], xy[1], 0) : Centre;
							Physics.Pointed = Find(placed ? string.Join(" ", at.Take(at.Length - 2)) : rest);
						}
						if (command == "click") Input.PressMouse(0);
						Run(1);
						break;
					case "drag":
						// Presses the mouse on the first object, moves it onto the second and lets go there;
						// or, given X1 Y1 X2 Y2 after the object, presses it at X1 Y1 and moves to X2 Y2 over five frames.
						string[] ends = rest.Split(' ');
						bool moves = ScreenNumbers(ends, 4, out float[] ps) && ends.Length == 5;
						GameObject from = Find(ends[0]), onto = moves ? from : Find(ends[ends.Length - 1]);
						Input.mousePosition = moves ? new Vector3(ps[0], ps[1], 0) : Centre;
						Physics.Pointed = from;
						Input.HoldMouse(0);
						Run(1);
						Physics.Pointed = onto;
						for (int step = 1; step <= (moves ? 5 : 1); step++)
						{
							if (moves) Input.mousePosition = new Vector3(ps[0] + (ps[2] - ps[0]) * step / 5, ps[1] + (ps[3] - ps[1]) * step / 5, 0);
							Run(1);
						}
						Input.ReleaseMouse(0);
						Run(1);
						break;
					case "key":
						if (rest.Length == 1) Input.Type(rest);
						if (Enum.TryParse(rest, true, out KeyCode key)) Input.PressKey(key);
						Run(1);
						break;
					case "user":
						// Another player logs in and joins the room the scene's player is in; the stand-in's Room
						// has no public call for its name, so it is read by reflection.
						if (SmartFox.Instance == null || SmartFox.Instance.CurrentRoom == null) throw new ArgumentException("The player is in no chat room");
						var roomName = typeof(SmartFoxClientAPI.Data.Room).GetField("name", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
						players[rest] = SmartFoxClientAPI.Server.AddUser(rest, (string)roomName.GetValue(SmartFox.Instance.CurrentRoom));
						Run(1);
						break;
					case "say":
					case "tell":
						// A public message from another player, or a private one from them to the scene's player.
						string[] said = rest.Split(new[] { ' ' }, 2);
						if (!players.ContainsKey(said[0])) throw new ArgumentException("No player " + said[0]);
						SmartFoxClientAPI.Server.Send(players[said[0]], said.Length > 1 ? said[1] : "", command == "tell" ? SmartFox.Instance.Connection.myUserId : -1);
						Run(1);
						break;
					case "wait": Run((int)Math.Round(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) / Engine.FrameTime)); break;
					case "show": output.AddRange(Show(Find(rest))); break;
					case "objects": output.AddRange(Engine.Objects().Select(o => o.name).Distinct()); break;
					case "quit": Application.Quit(); Run(1); break;
					case "": break;
					default: output.Add("Unknown command: " + command); break;
				}
			}
			catch (ArgumentException e) { output.Add(e.Message); }
			if (command != "show" && command != "objects") output.AddRange(Screen);
			output.AddRange(NewLog().Select(l => "log: " + l));
			return string.Join(Environment.NewLine, output);
		}

		private static Vector3 Centre { get { return new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0); } }

		/// <summary>True when a name comes before the last count words and they are all numbers (screen pixels), read into values.</summary>
		private static bool ScreenNumbers(string[] words, int count, out float[] values)
		{
			values = words.Skip(words.Length - count).Select(w => float.TryParse(w, System.Globalization.NumberStyles.Float,
				System.Globalization.CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
			return words.Length > count && !values.Any(float.IsNaN);
		}

		private static IEnumerable<string> Show(GameObject go)
		{
			yield return go.name + (go.activeInHierarchy ? " active" : " inactive") + " at " + go.transform.position + " tag " + go.tag;
			foreach (Component c in go.GetComponents<Component>())
			{
				string state = c is Behaviour b && !b.enabled ? " (disabled)" : "";
				if (c is Renderer r) state += " colour " + r.sharedMaterial.color + (r.sharedMaterial.HasProperty("_Progress") ? " progress " + r.sharedMaterial.GetFloat("_Progress") : "") + (r.enabled ? "" : " (off)");
				if (c is TextMesh t) state += " text \"" + t.text + "\"";
				if (c is Transform tr) state += " rotation " + tr.eulerAngles;
				if (c is Animation a && a.clip != null) state += " clip " + a.clip.name;
				if (c is AudioSource au && au.isPlaying) state += " playing " + au.clip.name + " pitch " + au.pitch.ToString("0.00");
				if (c is Camera cam) state += " view " + cam.rect + " fov " + cam.fov;
				yield return "  " + c.GetType().Name + state;
			}
		}

		public static void Main(string[] args)
		{
			var session = new Session(args.Length > 0 ? args[0] : "splash");
			Console.WriteLine(string.Join(Environment.NewLine, session.Screen.Concat(session.NewLog().Select(l => "log: " + l))));
			string line;
			while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
			{
				Console.WriteLine("> " + line);
				Console.WriteLine(session.Execute(line));
			}
			if (!Engine.HasQuit) Console.WriteLine(session.Execute("quit"));
		}
	}
}
